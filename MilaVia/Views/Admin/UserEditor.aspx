<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<% UserInfo user = (UserInfo)ViewData["User"];
   MilaVia.DBUtility.ProfileInfo profile = user.ProfileInfo;
   List<SelectListItem> roles = Role.Instance.GetRoleList().ToList();
   foreach (SelectListItem role in roles) role.Selected = user.RoleName.Contains(role.Value); %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>编辑用户</title></head>
<body>
    <h2>编辑用户 <%= Html.Encode(user.membershipUser.UserName) %></h2>
    <%= Html.ValidationSummary() %>
    <% using (Html.BeginForm("UserEditor", "Admin")) { %>
        <%= Html.Hidden("UserName", user.membershipUser.UserName) %>
        <%= Html.Hidden("OldPassWord", user.Password) %>
        <p>姓名: <%= Html.TextBox("RealityName", profile.RealityName) %></p>
        <p>用户类别: <%= Html.DropDownList("UserType", roles, "请选择") %></p>
        <p>密码: <%= Html.Password("PassWord", user.Password) %></p>
        <p>电话: <%= Html.TextBox("Tele", profile.Tele) %></p>
        <p>手机: <%= Html.TextBox("Mobile", profile.Mobile) %></p>
        <p>公司: <%= Html.TextBox("Corporation", profile.Corporation) %></p>
        <p>Email: <%= Html.TextBox("Email", user.membershipUser.Email) %></p>
        <p>已认证: <%= Html.CheckBox("IsAudited", profile.IsAudited) %> 已停用: <%= Html.CheckBox("IsStoped", profile.IsStoped) %></p>
        <p>地址: <%= Html.TextBox("Address", profile.Address) %></p>
        <p>邮编: <%= Html.TextBox("PostCode", profile.PostCode) %></p>
        <p><input type="submit" value="保存" /></p>
    <% } %>
    <p><%= Html.ActionLink("返回", "Index") %></p>
</body>
</html>
