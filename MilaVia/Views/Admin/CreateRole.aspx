<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>创建角色</title></head>
<body>
    <h2>创建角色</h2>
    <%= Html.ValidationSummary() %>
    <% using (Html.BeginForm("CreateRole", "Admin")) { %>
        <p>角色名: <%= Html.TextBox("RoleName") %></p>
        <p><input type="submit" value="创建" /></p>
    <% } %>
    <p><%= Html.ActionLink("返回", "Role", new { id = "0" }) %></p>
</body>
</html>
