<%@ Page language="c#" Inherits="WebApplication2.Admin.SystemLog" AutoEventWireup="false" %>
<html>
<head><meta charset="utf-8"><title>登录日志</title></head>
<body>
<form runat="server">
<h3>登录日志</h3>
<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundColumn DataField="Affairs" HeaderText="类别" />
    <asp:TemplateColumn HeaderText="用户">
      <ItemTemplate><a href='<%# ss(DataBinder.Eval(Container.DataItem, "UserName").ToString(), DataBinder.Eval(Container.DataItem, "Affairs").ToString()) %>'><%# DataBinder.Eval(Container.DataItem, "UserName") %></a></ItemTemplate>
    </asp:TemplateColumn>
    <asp:BoundColumn DataField="AffairsType" HeaderText="操作" />
    <asp:BoundColumn DataField="DataAndTime" HeaderText="时间" />
    <asp:BoundColumn DataField="ip" HeaderText="IP" />
    <asp:BoundColumn DataField="Remarks" HeaderText="备注" />
    <asp:BoundColumn DataField="webPage" HeaderText="页面" />
  </Columns>
</asp:DataGrid>
<p>第<asp:Label id="Label1" runat="server" />页 共<asp:Label id="Label2" runat="server" />页 共<asp:Label id="Label3" runat="server" />条
<asp:LinkButton id="LinkButton1" runat="server" CommandArgument="frist">首页</asp:LinkButton>
<asp:LinkButton id="LinkButton2" runat="server" CommandArgument="pre">上一页</asp:LinkButton>
<asp:LinkButton id="LinkButton3" runat="server" CommandArgument="next">下一页</asp:LinkButton>
<asp:LinkButton id="LinkButton4" runat="server" CommandArgument="end">尾页</asp:LinkButton>
转到第<asp:DropDownList id="DropDownList1" runat="server" AutoPostBack="true" />页</p>
</form>
</body>
</html>
