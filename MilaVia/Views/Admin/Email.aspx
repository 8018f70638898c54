<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<% EmailInfo email = (EmailInfo)ViewData["Email"]; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>邮件配置</title></head>
<body>
    <h2>邮件配置</h2>
    <%= Html.ValidationSummary() %>
    <% using (Html.BeginForm("Email", "Admin")) { %>
        <p>发件人: <%= Html.TextBox("Email", email.From) %></p>
        <p>SMTP服务器: <%= Html.TextBox("Home", email.Home) %></p>
        <p>用户名: <%= Html.TextBox("UserName", email.UserName) %></p>
        <p>密码: <%= Html.TextBox("PassWord", email.PassWord) %></p>
        <p>发送成功提示: <%= Html.TextBox("SendSuccessMessage", email.SendSuccessMessage) %></p>
        <p>发送失败提示: <%= Html.TextBox("SendFailMessage", email.SendFailMessage) %></p>
        <p><input type="submit" value="保存" /></p>
    <% } %>
    <p><%= Html.ActionLink("返回", "Index") %></p>
</body>
</html>
