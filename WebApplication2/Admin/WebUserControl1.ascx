<%@ Control Language="c#" Inherits="temp.WebUserControl1" AutoEventWireup="false" %>
<table>
  <tr><td>用户名：</td><td><asp:TextBox id="userid" runat="server" /></td></tr>
  <tr><td>密　码：</td><td><asp:TextBox id="userpwd" runat="server" TextMode="Password" /></td></tr>
  <tr><td colspan="2"><asp:Button id="Button1" runat="server" Text="登录" /> <asp:Button id="Button2" runat="server" Text="清除" /></td></tr>
</table>
