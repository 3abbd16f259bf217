<%@ Page language="c#" Inherits="WebApplication2.ModifWebList" AutoEventWireup="false" %>
<html>
<head><meta charset="utf-8"><title>修改网站</title></head>
<body>
<form runat="server">
<h3>修改网站</h3>
<table>
  <tr><td>网站主</td><td><asp:Label id="Label1" runat="server" /></td></tr>
  <tr><td>网站名称</td><td><asp:TextBox id="TextBox5" runat="server" />
    <asp:RequiredFieldValidator id="RequiredFieldValidator1" runat="server" ControlToValidate="TextBox5" ErrorMessage="请输入网站名称">*</asp:RequiredFieldValidator></td></tr>
  <tr><td>网址</td><td><asp:TextBox id="TextBox6" runat="server" />
    <asp:RequiredFieldValidator id="RequiredFieldValidator2" runat="server" ControlToValidate="TextBox6" ErrorMessage="请输入网址">*</asp:RequiredFieldValidator></td></tr>
  <tr><td>类型</td><td><asp:DropDownList id="DropDownList2" runat="server">
    <asp:ListItem Value="1">娱乐休闲</asp:ListItem><asp:ListItem Value="2">地方门户</asp:ListItem><asp:ListItem Value="3">下载资源</asp:ListItem><asp:ListItem Value="4">行业资讯</asp:ListItem>
    <asp:ListItem Value="5">影视宽带</asp:ListItem><asp:ListItem Value="6">论坛博客</asp:ListItem><asp:ListItem Value="7">网址导航</asp:ListItem><asp:ListItem Value="8">聊天交友</asp:ListItem>
    <asp:ListItem Value="9">壁纸图片</asp:ListItem><asp:ListItem Value="10">教育培训</asp:ListItem><asp:ListItem Value="11">医疗保健</asp:ListItem><asp:ListItem Value="12">衣食住行</asp:ListItem>
    <asp:ListItem Value="13">军事国防</asp:ListItem><asp:ListItem Value="14">其他站点</asp:ListItem>
  </asp:DropDownList></td></tr>
  <tr><td>状态</td><td><asp:DropDownList id="DropDownList1" runat="server">
    <asp:ListItem Value="1">正常</asp:ListItem><asp:ListItem Value="2">禁用</asp:ListItem><asp:ListItem Value="3">待审核</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>日访问IP</td><td><asp:TextBox id="TextBox1" runat="server" />
    <asp:RequiredFieldValidator id="RequiredFieldValidator3" runat="server" ControlToValidate="TextBox1" ErrorMessage="请输入日访问IP">*</asp:RequiredFieldValidator>
    <asp:RangeValidator id="RangeValidator1" runat="server" ControlToValidate="TextBox1" Type="Integer" MinimumValue="0" MaximumValue="2000000000" ErrorMessage="日访问IP应为整数">*</asp:RangeValidator></td></tr>
  <tr><td>日访问PV</td><td><asp:TextBox id="TextBox2" runat="server" />
    <asp:RequiredFieldValidator id="RequiredFieldValidator4" runat="server" ControlToValidate="TextBox2" ErrorMessage="请输入日访问PV">*</asp:RequiredFieldValidator>
    <asp:RangeValidator id="RangeValidator2" runat="server" ControlToValidate="TextBox2" Type="Integer" MinimumValue="0" MaximumValue="2000000000" ErrorMessage="日访问PV应为整数">*</asp:RangeValidator></td></tr>
  <tr><td>星级</td><td><asp:TextBox id="TextBox3" runat="server" />
    <asp:RangeValidator id="RangeValidator3" runat="server" ControlToValidate="TextBox3" Type="Integer" MinimumValue="0" MaximumValue="5" ErrorMessage="星级应为0到5">*</asp:RangeValidator></td></tr>
  <tr><td>Alexa排名</td><td><asp:TextBox id="TextBox4" runat="server" />
    <asp:RangeValidator id="RangeValidator4" runat="server" ControlToValidate="TextBox4" Type="Integer" MinimumValue="0" MaximumValue="2000000000" ErrorMessage="Alexa排名应为整数">*</asp:RangeValidator></td></tr>
  <tr><td>网站介绍</td><td><asp:TextBox id="TextBox7" runat="server" TextMode="MultiLine" /></td></tr>
</table>
<asp:ValidationSummary id="ValidationSummary1" runat="server" />
<asp:Button id="Button1" runat="server" Text="保存" /> <asp:Button id="Button2" runat="server" Text="返回" CausesValidation="false" />
</form>
</body>
</html>
