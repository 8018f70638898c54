<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>关于</title></head>
<body>
    <h2>关于</h2>
    <p>MilaVia 用户、角色、功能权限、网站配置和邮件配置的管理网站。</p>
    <p><%= Html.ActionLink("首页", "Index") %></p>
</body>
</html>
