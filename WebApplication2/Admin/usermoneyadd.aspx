<%@ Page language="c#" Inherits="WebApplication2.Admin.usermoneyadd" AutoEventWireup="false" %>
<html>
<head><meta charset="utf-8"><title>入账/扣款</title></head>
<body>
<form runat="server">
<h3>入账/扣款</h3>
<asp:Panel id="Panel1" runat="server">
<table>
  <tr><td>用户名</td><td><asp:Label id="Label1" runat="server" /></td></tr>
  <tr><td>用户ID</td><td><asp:Label id="Label2" runat="server" /></td></tr>
  <tr><td>当前余额</td><td><asp:Label id="Label4" runat="server" /></td></tr>
  <tr><td>金额</td><td><asp:TextBox id="TextBox3" runat="server" />
    <asp:RangeValidator id="RangeValidator2" runat="server" ControlToValidate="TextBox3" Type="Double" MinimumValue="0" MaximumValue="100000000" ErrorMessage="金额应为正数">*</asp:RangeValidator></td></tr>
  <tr><td>操作</td><td><asp:DropDownList id="DropDownList1" runat="server">
    <asp:ListItem>入账</asp:ListItem><asp:ListItem>扣款</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>备注</td><td><asp:TextBox id="TextBox4" runat="server" /></td></tr>
</table>
<asp:ValidationSummary id="ValidationSummary1" runat="server" />
<asp:Button id="Button2" runat="server" Text="确定" />
</asp:Panel>
<asp:Label id="Label3" runat="server" Visible="false" Text="操作完成！" />
</form>
</body>
</html>
