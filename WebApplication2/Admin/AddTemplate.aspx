<%@ Page language="c#" Inherits="WebApplication2.Admin.AddTemplate" AutoEventWireup="false" ValidateRequest="false" %>
<html>
<head><meta charset="utf-8"><title>添加模板</title></head>
<body>
<form runat="server">
<h3>添加模板</h3>
<table>
  <tr><td>编号</td><td><asp:TextBox id="TextBox1" runat="server" />
    <asp:RequiredFieldValidator id="RequiredFieldValidator1" runat="server" ControlToValidate="TextBox1" ErrorMessage="请输入编号">*</asp:RequiredFieldValidator></td></tr>
  <tr><td>标题</td><td><asp:TextBox id="TextBox2" runat="server" />
    <asp:RequiredFieldValidator id="RequiredFieldValidator2" runat="server" ControlToValidate="TextBox2" ErrorMessage="请输入标题">*</asp:RequiredFieldValidator></td></tr>
  <tr><td>模板</td><td><asp:TextBox id="TextBox3" runat="server" TextMode="MultiLine" Rows="12" Columns="80" />
    <asp:RequiredFieldValidator id="RequiredFieldValidator3" runat="server" ControlToValidate="TextBox3" ErrorMessage="请输入模板">*</asp:RequiredFieldValidator></td></tr>
  <tr><td>备注</td><td><asp:TextBox id="TextBox4" runat="server" /></td></tr>
</table>
<asp:ValidationSummary id="ValidationSummary1" runat="server" />
<asp:Button id="Button1" runat="server" Text="添加" /> <asp:Button id="Button2" runat="server" Text="返回" CausesValidation="false" />
</form>
</body>
</html>
