<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>功能权限</title></head>
<body>
    <h2>功能权限</h2>
    <iframe src="<%= Url.Content("~/Views/Account/iFunction.aspx") %>" width="100%" height="800" frameborder="0"></iframe>
    <p><%= Html.ActionLink("返回", "Index") %></p>
</body>
</html>
