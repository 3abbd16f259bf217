<%@ Page language="c#" Inherits="WebApplication2.Admin.AdvDetailList" AutoEventWireup="false" %>
<html>
<head><meta charset="utf-8"><title>广告明细</title></head>
<body>
<form runat="server">
<h3>广告明细</h3>
<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="false" DataKeyField="id">
  <Columns>
    <asp:BoundColumn DataField="id" HeaderText="ID" />
    <asp:BoundColumn DataField="AdvListId" HeaderText="广告ID" />
    <asp:BoundColumn DataField="AdvTitle" HeaderText="标题" />
    <asp:BoundColumn DataField="Format" HeaderText="格式" />
    <asp:BoundColumn DataField="AcceptAppearance" HeaderText="审核" />
    <asp:BoundColumn DataField="IsMake" HeaderText="已生成" />
    <asp:HyperLinkColumn Text="修改" DataNavigateUrlField="id" DataNavigateUrlFormatString="ModifAdvDetailList.aspx?getid={0}" />
  </Columns>
</asp:DataGrid>
</form>
</body>
</html>
