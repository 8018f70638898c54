<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>角色管理</title></head>
<body>
    <h2>角色管理</h2>
    <% if ((string)ViewData["Data"] != "0") { %>
        <p>当前角色: <span class="current"><%= Html.Encode(ViewData["Data"]) %></span></p>
    <% } %>
    <table>
        <% foreach (string role in Roles.GetAllRoles()) {
               string id = PassWordHelper.Instance.Encrypt_DES_String(role); %>
        <tr>
            <td><%= Html.ActionLink(role, "Role", new { id = id }) %></td>
            <td><%= Html.ActionLink("删除", "DeleteRole", new { id = id }) %></td>
            <td><%= Html.ActionLink("功能", "SelectFunctionForRole", new { id = id }) %></td>
        </tr>
        <% } %>
    </table>
    <p><%= Html.ActionLink("创建角色", "CreateRole") %> | <%= Html.ActionLink("返回", "Index") %></p>
</body>
</html>
