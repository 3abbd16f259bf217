<%@ Page language="c#" Inherits="WebApplication2.Admin.ModifyWebUserDetail" AutoEventWireup="false" %>
<html>
<head><meta charset="utf-8"><title>修改网站主资料</title></head>
<body>
<form runat="server">
<h3>修改网站主资料</h3>
<table>
  <tr><td>用户名</td><td><asp:TextBox id="TextAccount" runat="server" />
    <asp:RequiredFieldValidator id="RequiredFieldValidator1" runat="server" ControlToValidate="TextAccount" ErrorMessage="请输入用户名">*</asp:RequiredFieldValidator></td>
    <td>密码</td><td><asp:TextBox id="TextPwd" runat="server" TextMode="Password" />（不修改请留空）</td></tr>
  <tr><td>姓名</td><td><asp:TextBox id="TextName" runat="server" />
    <asp:RequiredFieldValidator id="RequiredFieldValidator2" runat="server" ControlToValidate="TextName" ErrorMessage="请输入姓名">*</asp:RequiredFieldValidator></td>
    <td>用户类型</td><td><asp:RadioButtonList id="RBLUserType" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
      <asp:ListItem Value="1">个人</asp:ListItem><asp:ListItem Value="2">企业</asp:ListItem></asp:RadioButtonList></td></tr>
  <tr><td>电话</td><td><asp:TextBox id="TextTel" runat="server" />
    <asp:RequiredFieldValidator id="RequiredFieldValidator3" runat="server" ControlToValidate="TextTel" ErrorMessage="请输入电话">*</asp:RequiredFieldValidator></td>
    <td>Email</td><td><asp:TextBox id="TextEmail" runat="server" />
    <asp:RequiredFieldValidator id="RequiredFieldValidator5" runat="server" ControlToValidate="TextEmail" ErrorMessage="请输入Email">*</asp:RequiredFieldValidator></td></tr>
  <tr><td>QQ</td><td><asp:TextBox id="TextQQ" runat="server" /></td><td>邮编</td><td><asp:TextBox id="TextPostal" runat="server" /></td></tr>
  <tr><td>地址</td><td colspan="3"><asp:TextBox id="TextAddress" runat="server" /></td></tr>
  <tr><td>开户银行</td><td><asp:TextBox id="Textbank" runat="server" /></td><td>开户名</td><td><asp:TextBox id="Textbankname" runat="server" /></td></tr>
  <tr><td>银行卡号</td><td colspan="3"><asp:TextBox id="Textcard" runat="server" /></td></tr>
  <tr><td>注册日期</td><td><input id="regdate" type="text" runat="server"></td><td>注册IP</td><td><asp:TextBox id="TextIp" runat="server" /></td></tr>
  <tr><td>最后登录</td><td><input id="loaddate" type="text" runat="server"></td><td>最后登录IP</td><td><asp:TextBox id="TextFinallyIp" runat="server" /></td></tr>
  <tr><td>代理</td><td><asp:TextBox id="TextAgent" runat="server" /></td><td>状态</td><td><asp:Label id="Lbstate" runat="server" /></td></tr>
  <tr><td>余额</td><td colspan="3"><asp:TextBox id="Textmoney" runat="server" />
    <asp:RequiredFieldValidator id="RequiredFieldValidator4" runat="server" ControlToValidate="Textmoney" ErrorMessage="请输入余额">*</asp:RequiredFieldValidator>
    <asp:RangeValidator id="RangeValidator1" runat="server" ControlToValidate="Textmoney" Type="Double" MinimumValue="-100000000" MaximumValue="100000000" ErrorMessage="余额应为数值">*</asp:RangeValidator>
    <asp:ImageButton id="ImageButton1" runat="server" ImageUrl="../images/money.gif" AlternateText="入账/扣款" CausesValidation="false" /></td></tr>
  <tr><td>备注</td><td colspan="3"><asp:TextBox id="TextMemo" runat="server" /></td></tr>
</table>
<asp:ValidationSummary id="ValidationSummary1" runat="server" />
<asp:Button id="Button1" runat="server" Text="保存修改" />
</form>
</body>
</html>
