<%@ Page language="c#" Inherits="WebApplication2.ModifWebregedAdv" AutoEventWireup="false" %>
<html>
<head><meta charset="utf-8"><title>修改广告申请</title></head>
<body>
<form runat="server">
<h3>修改广告申请</h3>
<table>
  <tr><td>网站主</td><td><asp:Label id="Label1" runat="server" /></td></tr>
  <tr><td>网站ID</td><td><asp:TextBox id="TextBox1" runat="server" />
    <asp:RequiredFieldValidator id="RequiredFieldValidator1" runat="server" ControlToValidate="TextBox1" ErrorMessage="请输入网站ID">*</asp:RequiredFieldValidator>
    <asp:RangeValidator id="RangeValidator1" runat="server" ControlToValidate="TextBox1" Type="Integer" MinimumValue="1" MaximumValue="2000000000" ErrorMessage="网站ID应为整数">*</asp:RangeValidator></td></tr>
  <tr><td>广告ID</td><td><asp:TextBox id="TextBox2" runat="server" />
    <asp:RequiredFieldValidator id="RequiredFieldValidator2" runat="server" ControlToValidate="TextBox2" ErrorMessage="请输入广告ID">*</asp:RequiredFieldValidator>
    <asp:RangeValidator id="RangeValidator2" runat="server" ControlToValidate="TextBox2" Type="Integer" MinimumValue="1" MaximumValue="2000000000" ErrorMessage="广告ID应为整数">*</asp:RangeValidator></td></tr>
  <tr><td>参数</td><td><asp:TextBox id="TextBox3" runat="server" /></td></tr>
  <tr><td>申请日期</td><td><input id="date" type="text" runat="server"></td></tr>
  <tr><td>已生成</td><td><asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal">
    <asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:RadioButtonList></td></tr>
  <tr><td>状态</td><td><asp:DropDownList id="DropDownList1" runat="server">
    <asp:ListItem Value="1">正常</asp:ListItem><asp:ListItem Value="2">待审</asp:ListItem><asp:ListItem Value="3">禁止</asp:ListItem>
    <asp:ListItem Value="4">暂停</asp:ListItem><asp:ListItem Value="5">停止</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>备注</td><td><asp:TextBox id="TextBox5" runat="server" /></td></tr>
</table>
<asp:ValidationSummary id="ValidationSummary1" runat="server" />
<asp:Button id="Button1" runat="server" Text="保存" /> <asp:Button id="Button2" runat="server" Text="返回" CausesValidation="false" />
</form>
</body>
</html>
