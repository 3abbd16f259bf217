<%@ Page language="c#" Inherits="WebApplication2.Admin.ModifAdvCount" AutoEventWireup="false" %>
<html>
<head><meta charset="utf-8"><title>修改广告统计</title></head>
<body>
<form runat="server">
<h3>修改广告统计 <asp:Label id="Label1" runat="server" /></h3>
<table>
  <tr><td>点击数</td><td><asp:TextBox id="TextBox1" runat="server" /> <asp:RequiredFieldValidator id="RequiredFieldValidator1" runat="server" ControlToValidate="TextBox1" ErrorMessage="请输入点击数">*</asp:RequiredFieldValidator> <asp:RangeValidator id="RangeValidator1" runat="server" ControlToValidate="TextBox1" Type="Integer" MinimumValue="0" MaximumValue="100000000" ErrorMessage="点击数应为数值">*</asp:RangeValidator></td></tr>
  <tr><td>展示数</td><td><asp:TextBox id="TextBox2" runat="server" /> <asp:RequiredFieldValidator id="RequiredFieldValidator2" runat="server" ControlToValidate="TextBox2" ErrorMessage="请输入展示数">*</asp:RequiredFieldValidator> <asp:RangeValidator id="RangeValidator2" runat="server" ControlToValidate="TextBox2" Type="Integer" MinimumValue="0" MaximumValue="100000000" ErrorMessage="展示数应为数值">*</asp:RangeValidator></td></tr>
  <tr><td>金额</td><td><asp:TextBox id="TextBox3" runat="server" /> <asp:RequiredFieldValidator id="RequiredFieldValidator3" runat="server" ControlToValidate="TextBox3" ErrorMessage="请输入金额">*</asp:RequiredFieldValidator> <asp:RangeValidator id="RangeValidator3" runat="server" ControlToValidate="TextBox3" Type="Double" MinimumValue="0" MaximumValue="100000000" ErrorMessage="金额应为数值">*</asp:RangeValidator></td></tr>
  <tr><td>结算状态</td><td><asp:DropDownList id="DropDownList1" runat="server">
    <asp:ListItem Value="1">未结算</asp:ListItem><asp:ListItem Value="2">已结算</asp:ListItem></asp:DropDownList></td></tr>
</table>
<asp:ValidationSummary id="ValidationSummary1" runat="server" />
<asp:Button id="Button1" runat="server" Text="保存" /> <asp:Button id="Button2" runat="server" Text="返回" CausesValidation="false" />
</form>
</body>
</html>
