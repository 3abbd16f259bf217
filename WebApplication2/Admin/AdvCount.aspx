<%@ Page language="c#" Inherits="WebApplication2.Admin.AdvCount" AutoEventWireup="false" %>
<html>
<head><meta charset="utf-8"><title>广告统计</title></head>
<body>
<form runat="server">
<h3>广告统计</h3>
<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="false" DataKeyField="id">
  <Columns>
    <asp:BoundColumn DataField="id" HeaderText="ID" />
    <asp:BoundColumn DataField="AdvListId" HeaderText="广告ID" />
    <asp:BoundColumn DataField="WebUserName" HeaderText="网站主" />
    <asp:BoundColumn DataField="Quantity" HeaderText="点击" />
    <asp:BoundColumn DataField="ShowQuantity" HeaderText="展示" />
    <asp:BoundColumn DataField="money" HeaderText="金额" />
    <asp:BoundColumn DataField="IsPayment" HeaderText="结算" />
    <asp:BoundColumn DataField="AddTime" HeaderText="日期" />
    <asp:HyperLinkColumn Text="修改" DataNavigateUrlField="id" DataNavigateUrlFormatString="ModifAdvCount.aspx?id={0}" />
  </Columns>
</asp:DataGrid>
</form>
</body>
</html>
