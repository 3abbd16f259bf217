<%@ Page language="c#" Inherits="WebApplication2.Admin.JsTemplate" AutoEventWireup="false" %>
<html>
<head><meta charset="utf-8"><title>广告模板</title></head>
<body>
<form runat="server">
<h3>广告模板 <asp:ImageButton id="ImageButton3" runat="server" ImageUrl="../images/add.gif" AlternateText="添加模板" /></h3>
<asp:Label id="Label3" runat="server" Text="没有模板！" />
<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="false" DataKeyField="id">
  <Columns>
    <asp:BoundColumn DataField="bh" HeaderText="编号" />
    <asp:BoundColumn DataField="Title" HeaderText="标题" />
    <asp:BoundColumn DataField="Remarks" HeaderText="备注" />
    <asp:BoundColumn DataField="AddTime" HeaderText="日期" DataFormatString="{0:d}" />
    <asp:TemplateColumn HeaderText="操作">
      <ItemTemplate>
        <asp:Button id="editBtn" runat="server" CommandName="edit" Text="修改" />
        <asp:ImageButton id="ImageButton2" runat="server" CommandName="delete" ImageUrl="../images/delete.gif" AlternateText="删除" />
      </ItemTemplate>
    </asp:TemplateColumn>
  </Columns>
</asp:DataGrid>
<p>第<asp:Label id="Label1" runat="server" />页 共<asp:Label id="Label2" runat="server" />页 共<asp:Label id="Label4" runat="server" />条
<asp:LinkButton id="LinkButton1" runat="server" CommandArgument="frist">首页</asp:LinkButton>
<asp:LinkButton id="LinkButton2" runat="server" CommandArgument="pre">上一页</asp:LinkButton>
<asp:LinkButton id="LinkButton3" runat="server" CommandArgument="next">下一页</asp:LinkButton>
<asp:LinkButton id="LinkButton4" runat="server" CommandArgument="end">尾页</asp:LinkButton>
转到第<asp:DropDownList id="DropDownList1" runat="server" AutoPostBack="true" />页</p>
</form>
</body>
</html>
