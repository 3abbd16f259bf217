<%@ Page language="c#" Inherits="WebApplication2.OnesAllAdv" AutoEventWireup="false" %>
<html>
<head><meta charset="utf-8"><title>广告明细</title></head>
<body>
<form runat="server">
<h3>广告明细（共<asp:Label id="Label1" runat="server" />条）</h3>
<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="false" DataKeyField="id">
  <Columns>
    <asp:BoundColumn DataField="id" HeaderText="ID" />
    <asp:BoundColumn DataField="AdvTitle" HeaderText="标题" />
    <asp:BoundColumn DataField="width" HeaderText="宽" />
    <asp:BoundColumn DataField="height" HeaderText="高" />
    <asp:BoundColumn DataField="url" HeaderText="链接" />
  </Columns>
</asp:DataGrid>
<asp:Button id="Button1" runat="server" Text="返回" />
</form>
</body>
</html>
