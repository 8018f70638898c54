<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>登录</title></head>
<body>
    <h2>登录</h2>
    <%= Html.ValidationSummary() %>
    <% using (Html.BeginForm("Login", "Account")) { %>
        <p>用户名: <%= Html.TextBox("userName") %></p>
        <p>密码: <%= Html.Password("password") %></p>
        <p><input type="submit" value="登录" /></p>
    <% } %>
</body>
</html>
