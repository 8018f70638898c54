<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>首页</title></head>
<body>
    <h2><%= Html.Encode(ViewData["Message"]) %></h2>
    <p><%= Html.ActionLink("关于", "About") %> | <%= Html.ActionLink("登录", "Login", "Account") %></p>
</body>
</html>
