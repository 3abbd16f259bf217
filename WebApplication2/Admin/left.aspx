<%@ Page language="c#" Inherits="SBXT.left" AutoEventWireup="false" %>
<html>
<head><meta charset="utf-8"><title>菜单</title></head>
<body>
<form runat="server">
<p>当前用户：<asp:Label id="lblUser" runat="server" /></p>
<p>用户管理<br>
<a href="UserSearchadv.aspx" target="main">广告主管理</a><br>
<a href="UserSearchhweb.aspx" target="main">网站主管理</a></p>
<p>网站管理<br>
<a href="WebList.aspx" target="main">网站列表</a><br>
<a href="Webregedadv.aspx" target="main">网站申请广告</a></p>
<p>广告管理<br>
<a href="AdvList.aspx" target="main">广告列表</a><br>
<a href="AdvDetailList.aspx" target="main">广告明细</a><br>
<a href="AdvCount.aspx" target="main">广告统计</a><br>
<a href="AdvFinance.aspx" target="main">广告结算</a></p>
<p>模板管理<br>
<a href="JsTemplate.aspx" target="main">广告模板</a><br>
<a href="AddTemplate.aspx" target="main">添加模板</a></p>
<p>新闻管理<br>
<a href="NewsAdd.aspx" target="main">添加新闻</a><br>
<a href="NewsManage.aspx" target="main">新闻管理</a></p>
<p>系统管理<br>
<a href="SystemLog.aspx" target="main">登录日志</a><br>
<a href="login.aspx" target="_top">退出</a></p>
</form>
</body>
</html>
