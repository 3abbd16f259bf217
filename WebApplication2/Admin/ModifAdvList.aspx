<%@ Page language="c#" Inherits="WebApplication2.ModifAdvList" AutoEventWireup="false" %>
<html>
<head><meta charset="utf-8"><title>修改广告</title></head>
<body>
<form runat="server">
<h3>修改广告</h3>
<table>
  <tr><td>广告主</td><td><asp:Label id="Lbaccount" runat="server" /></td></tr>
  <tr><td>广告标题</td><td><asp:TextBox id="TextBox1" runat="server" /> <asp:RequiredFieldValidator id="RequiredFieldValidator1" runat="server" ControlToValidate="TextBox1" ErrorMessage="请输入广告标题">*</asp:RequiredFieldValidator></td></tr>
  <tr><td>广告类型</td><td><asp:DropDownList id="DDLAdvtype" runat="server">
    <asp:ListItem Value="1">普通广告</asp:ListItem><asp:ListItem Value="2">弹出广告</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>付款周期</td><td><asp:DropDownList id="DDLPay" runat="server">
    <asp:ListItem Value="1">日付</asp:ListItem><asp:ListItem Value="2">周付</asp:ListItem><asp:ListItem Value="3">月付</asp:ListItem>
    <asp:ListItem Value="4">季付</asp:ListItem><asp:ListItem Value="5">年付</asp:ListItem><asp:ListItem Value="6">其它</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>广告分类</td><td><asp:DropDownList id="DDLAdvCatalog" runat="server">
    <asp:ListItem Value="1">娱乐休闲</asp:ListItem><asp:ListItem Value="2">地方门户</asp:ListItem><asp:ListItem Value="3">下载资源</asp:ListItem>
    <asp:ListItem Value="4">行业资讯</asp:ListItem><asp:ListItem Value="5">其他</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>是否结束</td><td><asp:DropDownList id="DDLEndAdv" runat="server">
    <asp:ListItem Value="0">投放中</asp:ListItem><asp:ListItem Value="1">已结束</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>网站审核</td><td><asp:DropDownList id="DDLIsExamine" runat="server">
    <asp:ListItem Value="1">需要审核</asp:ListItem><asp:ListItem Value="2">不需审核</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>广告状态</td><td><asp:DropDownList id="DDLAdvState" runat="server">
    <asp:ListItem Value="1">正常</asp:ListItem><asp:ListItem Value="2">待审</asp:ListItem><asp:ListItem Value="3">禁止</asp:ListItem>
    <asp:ListItem Value="4">暂停</asp:ListItem><asp:ListItem Value="5">停止</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>审核状态</td><td><asp:DropDownList id="DDLCheck" runat="server">
    <asp:ListItem Value="1">已审核</asp:ListItem><asp:ListItem Value="2">未通过</asp:ListItem><asp:ListItem Value="3">待审核</asp:ListItem></asp:DropDownList></td></tr>
  <tr><td>投放日期</td><td><input id="begin_date_b" type="text" runat="server"> 至 <input id="end_date_b" type="text" runat="server">
    <asp:RequiredFieldValidator id="RequiredFieldValidator2" runat="server" ControlToValidate="begin_date_b" ErrorMessage="请输入开始日期">*</asp:RequiredFieldValidator> <asp:RequiredFieldValidator id="RequiredFieldValidator3" runat="server" ControlToValidate="end_date_b" ErrorMessage="请输入结束日期">*</asp:RequiredFieldValidator></td></tr>
  <tr><td>添加日期</td><td><input id="date" type="text" runat="server"></td></tr>
  <tr><td>总金额</td><td><asp:TextBox id="Textbox5" runat="server" /> <asp:RequiredFieldValidator id="RequiredFieldValidator4" runat="server" ControlToValidate="Textbox5" ErrorMessage="请输入总金额">*</asp:RequiredFieldValidator> <asp:RangeValidator id="RangeValidator1" runat="server" ControlToValidate="Textbox5" Type="Double" MinimumValue="0" MaximumValue="100000000" ErrorMessage="总金额应为数值">*</asp:RangeValidator></td></tr>
  <tr><td>已用金额</td><td><asp:TextBox id="Textbox6" runat="server" /> <asp:RequiredFieldValidator id="RequiredFieldValidator5" runat="server" ControlToValidate="Textbox6" ErrorMessage="请输入已用金额">*</asp:RequiredFieldValidator> <asp:RangeValidator id="RangeValidator2" runat="server" ControlToValidate="Textbox6" Type="Double" MinimumValue="0" MaximumValue="100000000" ErrorMessage="已用金额应为数值">*</asp:RangeValidator></td></tr>
  <tr><td>单价</td><td><asp:TextBox id="Textbox7" runat="server" /> <asp:RequiredFieldValidator id="RequiredFieldValidator6" runat="server" ControlToValidate="Textbox7" ErrorMessage="请输入单价">*</asp:RequiredFieldValidator> <asp:RangeValidator id="RangeValidator3" runat="server" ControlToValidate="Textbox7" Type="Double" MinimumValue="0" MaximumValue="100000000" ErrorMessage="单价应为数值">*</asp:RangeValidator></td></tr>
  <tr><td>预算</td><td><asp:TextBox id="Textbox8" runat="server" /> <asp:RequiredFieldValidator id="RequiredFieldValidator7" runat="server" ControlToValidate="Textbox8" ErrorMessage="请输入预算">*</asp:RequiredFieldValidator> <asp:RangeValidator id="RangeValidator4" runat="server" ControlToValidate="Textbox8" Type="Double" MinimumValue="0" MaximumValue="100000000" ErrorMessage="预算应为数值">*</asp:RangeValidator></td></tr>
  <tr><td>佣金</td><td><asp:TextBox id="Textbox9" runat="server" /> <asp:RangeValidator id="RangeValidator5" runat="server" ControlToValidate="Textbox9" Type="Integer" MinimumValue="0" MaximumValue="100000000" ErrorMessage="佣金应为数值">*</asp:RangeValidator></td></tr>
  <tr><td>数量</td><td><asp:TextBox id="Textbox10" runat="server" /> <asp:RangeValidator id="RangeValidator6" runat="server" ControlToValidate="Textbox10" Type="Integer" MinimumValue="0" MaximumValue="100000000" ErrorMessage="数量应为数值">*</asp:RangeValidator></td></tr>
  <tr><td>总量</td><td><asp:TextBox id="Textbox11" runat="server" /> <asp:RangeValidator id="RangeValidator7" runat="server" ControlToValidate="Textbox11" Type="Integer" MinimumValue="0" MaximumValue="100000000" ErrorMessage="总量应为数值">*</asp:RangeValidator></td></tr>
  <tr><td>计费说明</td><td><asp:TextBox id="Textbox12" runat="server" /></td></tr>
  <tr><td>广告介绍</td><td><asp:TextBox id="Textbox13" runat="server" TextMode="MultiLine" /></td></tr>
</table>
<asp:ValidationSummary id="ValidationSummary1" runat="server" />
<asp:Button id="btnok" runat="server" Text="保存" /> <asp:Button id="Btncancel" runat="server" Text="返回" CausesValidation="false" />
</form>
</body>
</html>
