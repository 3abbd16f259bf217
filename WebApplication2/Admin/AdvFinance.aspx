<%@ Page language="c#" Inherits="WebApplication2.Admin.AdvFinance" AutoEventWireup="false" %>
<html>
<head><meta charset="utf-8"><title>广告结算</title></head>
<body>
<form runat="server">
<h3>广告结算</h3>
<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="false" DataKeyField="id">
  <Columns>
    <asp:BoundColumn DataField="id" HeaderText="ID" />
    <asp:BoundColumn DataField="AdvTitle" HeaderText="广告标题" />
    <asp:BoundColumn DataField="AdvUserName" HeaderText="广告主" />
    <asp:BoundColumn DataField="TotalMoney" HeaderText="总金额" />
    <asp:HyperLinkColumn Text="结算" DataNavigateUrlField="id" DataNavigateUrlFormatString="AdvBalance.aspx?id={0}" />
  </Columns>
</asp:DataGrid>
</form>
</body>
</html>
