<%@ Page language="c#" Inherits="WebApplication2.Admin.NewsAdd" AutoEventWireup="false" ValidateRequest="false" %>
<html>
<head><meta charset="utf-8"><title>添加新闻</title></head>
<body>
<form runat="server">
<h3>添加新闻</h3>
<table>
  <tr><td>标题</td><td><asp:TextBox id="Txtnewtitle" runat="server" Columns="60" /></td></tr>
  <tr><td>类型</td><td><asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal" AutoPostBack="true">
    <asp:ListItem Value="1">系统公告</asp:ListItem><asp:ListItem Value="2">网站主新闻</asp:ListItem><asp:ListItem Value="3">广告主新闻</asp:ListItem>
    <asp:ListItem Value="4">帮助信息</asp:ListItem><asp:ListItem Value="5">定向信息</asp:ListItem></asp:RadioButtonList></td></tr>
  <tr><td>内容</td><td><textarea name="content" rows="12" cols="60"></textarea></td></tr>
</table>
<asp:Panel id="pl" runat="server">接收者账号 <asp:TextBox id="Txtreceive" runat="server" />
  接收者类型 <asp:DropDownList id="DropDownList1" runat="server"><asp:ListItem Value="1">网站主</asp:ListItem><asp:ListItem Value="2">广告主</asp:ListItem></asp:DropDownList>
</asp:Panel>
<asp:Button id="Button1" runat="server" Text="添加" />
</form>
</body>
</html>
