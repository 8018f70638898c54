<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>添加用户</title></head>
<body>
    <h2>添加用户</h2>
    <%= Html.ValidationSummary() %>
    <% using (Html.BeginForm("CreateUser", "Admin")) { %>
        <p>用户名: <%= Html.TextBox("UserName") %></p>
        <p>姓名: <%= Html.TextBox("RealityName") %></p>
        <p>用户类别: <%= Html.DropDownList("UserType", Role.Instance.GetRoleList(), "请选择") %></p>
        <p>密码: <%= Html.Password("PassWord") %></p>
        <p>电话: <%= Html.TextBox("Tele") %></p>
        <p>手机: <%= Html.TextBox("Mobile") %></p>
        <p>公司: <%= Html.TextBox("Corporation") %></p>
        <p>Email: <%= Html.TextBox("Email") %></p>
        <p>已认证: <%= Html.CheckBox("IsAudited") %> 已停用: <%= Html.CheckBox("IsStoped") %></p>
        <p>地址: <%= Html.TextBox("Address") %></p>
        <p>邮编: <%= Html.TextBox("PostCode") %></p>
        <p><input type="submit" value="添加" /></p>
    <% } %>
    <p><%= Html.ActionLink("返回", "Index") %></p>
</body>
</html>
