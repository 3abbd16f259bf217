<%@ Page language="c#" Inherits="WebApplication2.Admin.Webregedadv" AutoEventWireup="false" %>
<html>
<head><meta charset="utf-8"><title>网站申请广告</title></head>
<body>
<form runat="server">
<h3>网站申请广告</h3>
<p>网站主 <asp:TextBox id="TextBox1" runat="server" />
状态 <asp:DropDownList id="DropDownList1" runat="server">
    <asp:ListItem Value="&gt;0">全部</asp:ListItem><asp:ListItem Value="=1">正常</asp:ListItem><asp:ListItem Value="=2">待审</asp:ListItem>
    <asp:ListItem Value="=3">禁止</asp:ListItem><asp:ListItem Value="=4">暂停</asp:ListItem><asp:ListItem Value="=5">停止</asp:ListItem>
  </asp:DropDownList>
<asp:Button id="Button1" runat="server" Text="查询" /></p>
<asp:Label id="Label3" runat="server" Text="没有找到符合条件的记录！" />
<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="false" DataKeyField="id">
  <Columns>
    <asp:BoundColumn DataField="WebUserName" HeaderText="网站主" />
    <asp:BoundColumn DataField="WebsiteId" HeaderText="网站ID" />
    <asp:BoundColumn DataField="AdvListId" HeaderText="广告ID" />
    <asp:BoundColumn DataField="RegData" HeaderText="申请日期" DataFormatString="{0:d}" />
    <asp:TemplateColumn HeaderText="状态"><ItemTemplate><%# advstate(DataBinder.Eval(Container.DataItem, "Appearance").ToString()) %></ItemTemplate></asp:TemplateColumn>
    <asp:TemplateColumn HeaderText="操作">
      <ItemTemplate>
        <asp:Button id="editBtn" runat="server" CommandName="edit" Text="修改" />
        <asp:ImageButton id="ImageButton2" runat="server" CommandName="delete" ImageUrl="../images/delete.gif" AlternateText="删除" />
      </ItemTemplate>
    </asp:TemplateColumn>
  </Columns>
</asp:DataGrid>
<p>第<asp:Label id="Label1" runat="server" />页 共<asp:Label id="Label2" runat="server" />页
<asp:LinkButton id="LinkButton1" runat="server" CommandArgument="frist">首页</asp:LinkButton>
<asp:LinkButton id="LinkButton2" runat="server" CommandArgument="pre">上一页</asp:LinkButton>
<asp:LinkButton id="LinkButton3" runat="server" CommandArgument="next">下一页</asp:LinkButton>
<asp:LinkButton id="LinkButton4" runat="server" CommandArgument="end">尾页</asp:LinkButton></p>
</form>
</body>
</html>
