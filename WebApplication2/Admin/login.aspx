<%@ Page language="c#" Inherits="temp.Admin.login" AutoEventWireup="false" %>
<%@ Register TagPrefix="uc1" TagName="WebUserControl1" Src="WebUserControl1.ascx" %>
<html>
<head><meta charset="utf-8"><title>广告联盟管理系统 - 登录</title></head>
<body>
<form runat="server">
<h3>广告联盟管理系统</h3>
<uc1:WebUserControl1 id="WebUserControl11" runat="server" />
</form>
</body>
</html>
