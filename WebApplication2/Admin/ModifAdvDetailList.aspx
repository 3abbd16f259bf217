<%@ Page language="c#" Inherits="WebApplication2.ModifAdvDetailList" AutoEventWireup="false" %>
<html>
<head><meta charset="utf-8"><title>修改广告明细</title></head>
<body>
<form runat="server">
<h3>修改广告明细</h3>
<table>
  <tr><td>广告ID</td><td><asp:Label id="Label4" runat="server" /></td></tr>
  <tr><td>广告主</td><td><asp:Label id="Label5" runat="server" /></td></tr>
  <tr><td>标题</td><td><asp:TextBox id="TextBox3" runat="server" /></td></tr>
  <tr><td>格式</td><td><asp:DropDownList id="DropDownList1" runat="server">
    <asp:ListItem Value="1">图片</asp:ListItem><asp:ListItem Value="2">Flash</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>宽度</td><td><asp:TextBox id="Textbox4" runat="server" /> <asp:RequiredFieldValidator id="RequiredFieldValidator1" runat="server" ControlToValidate="Textbox4" ErrorMessage="请输入宽度">*</asp:RequiredFieldValidator> <asp:RangeValidator id="RangeValidator1" runat="server" ControlToValidate="Textbox4" Type="Integer" MinimumValue="0" MaximumValue="100000000" ErrorMessage="宽度应为数值">*</asp:RangeValidator></td></tr>
  <tr><td>高度</td><td><asp:TextBox id="Textbox5" runat="server" /> <asp:RequiredFieldValidator id="RequiredFieldValidator2" runat="server" ControlToValidate="Textbox5" ErrorMessage="请输入高度">*</asp:RequiredFieldValidator> <asp:RangeValidator id="RangeValidator2" runat="server" ControlToValidate="Textbox5" Type="Integer" MinimumValue="0" MaximumValue="100000000" ErrorMessage="高度应为数值">*</asp:RangeValidator></td></tr>
  <tr><td>链接地址</td><td><asp:TextBox id="Textbox6" runat="server" /></td></tr>
  <tr><td>链接参数</td><td><asp:TextBox id="TextBox7" runat="server" /></td></tr>
  <tr><td>图片地址</td><td><asp:TextBox id="TextBox8" runat="server" /></td></tr>
  <tr><td>添加日期</td><td><input id="date" type="text" runat="server"></td></tr>
  <tr><td>已生成</td><td><asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal">
    <asp:ListItem Value="0">否</asp:ListItem><asp:ListItem Value="1">是</asp:ListItem></asp:RadioButtonList></td></tr>
  <tr><td>审核状态</td><td><asp:DropDownList id="DropDownList2" runat="server">
    <asp:ListItem Value="1">已审核</asp:ListItem><asp:ListItem Value="2">未通过</asp:ListItem><asp:ListItem Value="3">待审核</asp:ListItem></asp:DropDownList></td></tr>
</table>
<asp:ValidationSummary id="ValidationSummary1" runat="server" />
<asp:Button id="btnok" runat="server" Text="保存并生成广告" /> <asp:Button id="Button1" runat="server" Text="返回" CausesValidation="false" />
</form>
</body>
</html>
