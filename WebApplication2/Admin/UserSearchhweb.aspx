<%@ Page language="c#" Inherits="WebApplication2.Admin.UserSearchhweb" AutoEventWireup="false" %>
<html>
<head><meta charset="utf-8"><title>网站主管理</title></head>
<body>
<form runat="server">
<h3>网站主管理</h3>
<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="false" DataKeyField="id">
  <Columns>
    <asp:HyperLinkColumn DataTextField="UserName" DataNavigateUrlField="UserName" DataNavigateUrlFormatString="ModifyWebUserDetail.aspx?name={0}" HeaderText="用户名" />
    <asp:BoundColumn DataField="Name" HeaderText="姓名" />
    <asp:BoundColumn DataField="Money" HeaderText="余额" />
    <asp:BoundColumn DataField="Appearance" HeaderText="状态" />
  </Columns>
</asp:DataGrid>
</form>
</body>
</html>
