<%@ Page language="c#" Inherits="CALDATO.main" AutoEventWireup="false" %>
<html>
<head><meta charset="utf-8"><title>广告联盟管理系统</title></head>
<frameset cols="180,*">
  <frame name="left" src="left.aspx">
  <frame name="main" src="about:blank">
</frameset>
</html>
