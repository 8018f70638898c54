<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>用户管理</title></head>
<body>
    <h2>用户管理</h2>
    <p>
        <%= Html.ActionLink("添加用户", "CreateUser") %> |
        <%= Html.ActionLink("角色管理", "Role", new { id = "0" }) %> |
        <%= Html.ActionLink("创建角色", "CreateRole") %> |
        <%= Html.ActionLink("网站配置", "Config") %> |
        <%= Html.ActionLink("邮件配置", "Email") %> |
        <%= Html.ActionLink("功能权限", "Function") %> |
        <%= Html.ActionLink("退出", "LogOff", "Account") %>
    </p>
    <table>
        <tr><th>用户名</th><th>姓名</th><th>角色</th><th>Email</th><th></th></tr>
        <% foreach (UserInfo user in (List<UserInfo>)ViewData["AllUser"]) {
               string id = PassWordHelper.Instance.Encrypt_DES_String(user.membershipUser.UserName); %>
        <tr>
            <td><%= Html.Encode(user.membershipUser.UserName) %></td>
            <td><%= Html.Encode(user.ProfileInfo.RealityName) %></td>
            <td><%= Html.Encode(string.Join(",", user.RoleName)) %></td>
            <td><%= Html.Encode(user.membershipUser.Email) %></td>
            <td>
                <%= Html.ActionLink("编辑", "UserEditor", new { id = id }) %>
                <%= Html.ActionLink("删除", "DeleteUser", new { id = id }) %>
                <%= Html.ActionLink("功能", "SelectFunctionForUser", new { id = id }) %>
            </td>
        </tr>
        <% } %>
    </table>
    <div class="pager"><%= ViewData["page"] %></div>
</body>
</html>
