<%@ Application Inherits="WebApplication2.Global" Language="C#" %>
