<%@ Page language="c#" Inherits="WebApplication2.Admin.AdvBalance" AutoEventWireup="false" %>
<html>
<head><meta charset="utf-8"><title>广告结算</title></head>
<body>
<form runat="server">
<h3>广告结算</h3>
<table>
  <tr><td>广告标题</td><td><asp:Label id="Label2" runat="server" /></td><td>广告ID</td><td><asp:Label id="Label3" runat="server" /></td></tr>
  <tr><td>付款周期</td><td><asp:Label id="Label22" runat="server" /></td><td>上次结算</td><td><asp:Label id="Label1" runat="server" /></td></tr>
  <tr><td>总金额</td><td><asp:Label id="Label4" runat="server" /></td><td>已用金额</td><td><asp:Label id="Label5" runat="server" /></td></tr>
  <tr><td>单价</td><td><asp:Label id="Label6" runat="server" /></td><td></td><td></td></tr>
  <tr><td>未结算点击</td><td><asp:Label id="Label7" runat="server" /></td><td>未结算展示</td><td><asp:Label id="Label8" runat="server" /></td></tr>
  <tr><td>未结算金额</td><td><asp:Label id="Label9" runat="server" /></td><td></td><td></td></tr>
</table>
<p><asp:CheckBox id="CheckBox1" runat="server" Text="从投放开始结算" AutoPostBack="true" /></p>
<asp:Panel id="pl" runat="server">结算期间 <input id="begdate" type="text" runat="server"> 至 <input id="enddate" type="text" runat="server"></asp:Panel>
<asp:Button id="Button1" runat="server" Text="计算" />
<asp:Label id="Label23" runat="server" Visible="false" Text="此期间没有需要结算的数据！" />
<asp:Panel id="pl1" runat="server" Visible="false">
<table>
  <tr><td>期间外未结算金额</td><td><asp:Label id="Label10" runat="server" /></td></tr>
  <tr><td>单价</td><td><asp:Label id="Label18" runat="server" /></td></tr>
  <tr><td>期间点击</td><td><asp:Label id="Label19" runat="server" /></td><td>期间展示</td><td><asp:Label id="Label20" runat="server" /></td></tr>
  <tr><td>期间金额</td><td><asp:Label id="Label21" runat="server" /></td></tr>
  <tr><td>未结算合计</td><td><asp:Label id="Label16" runat="server" /></td><td>已用合计</td><td><asp:Label id="Label17" runat="server" /></td></tr>
</table>
<asp:Button id="Button2" runat="server" Text="结算" />
</asp:Panel>
<asp:Button id="Button3" runat="server" Text="返回" />
</form>
</body>
</html>
