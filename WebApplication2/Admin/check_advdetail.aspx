<%@ Page language="c#" Inherits="WebApplication2.Admin.check_advdetail" AutoEventWireup="false" %>
<html>
<head><meta charset="utf-8"><title>待审核广告明细</title></head>
<body>
<form runat="server">
<h3>待审核广告明细</h3>
<asp:DataGrid id="DataGrid1" runat="server" />
<p><a href="AdvDetailList.aspx">返回</a></p>
</form>
</body>
</html>
