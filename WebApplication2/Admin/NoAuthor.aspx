<%@ Page language="c#" Inherits="WebApplication2.NoAuthor" AutoEventWireup="false" %>
<html>
<head><title>无权访问</title></head>
<body>
<form runat="server">
<p>对不起，您没有访问此页面的权限！请与系统管理员联系。</p>
<p><a href="login.aspx" target="_top">重新登录</a></p>
</form>
</body>
</html>
