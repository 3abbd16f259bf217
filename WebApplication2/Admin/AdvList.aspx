<%@ Page language="c#" Inherits="WebApplication2.Admin.AdvList" AutoEventWireup="false" %>
<html>
<head><meta charset="utf-8"><title>广告列表</title></head>
<body>
<form runat="server">
<h3>广告列表</h3>
<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="false" DataKeyField="id">
  <Columns>
    <asp:BoundColumn DataField="id" HeaderText="ID" />
    <asp:BoundColumn DataField="AdvTitle" HeaderText="广告标题" />
    <asp:BoundColumn DataField="AdvUserName" HeaderText="广告主" />
    <asp:BoundColumn DataField="Payperiod" HeaderText="付款周期" />
    <asp:BoundColumn DataField="AdvAppearance" HeaderText="状态" />
    <asp:HyperLinkColumn Text="修改" DataNavigateUrlField="id" DataNavigateUrlFormatString="ModifAdvList.aspx?id={0}" />
    <asp:HyperLinkColumn Text="明细" DataNavigateUrlField="id" DataNavigateUrlFormatString="OnesAllAdv.aspx?advid={0}" />
  </Columns>
</asp:DataGrid>
</form>
</body>
</html>
