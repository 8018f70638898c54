<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<% System.Data.DataRow config = ((System.Data.DataTable)ViewData["SiteConfig"]).Rows[0];
   PassWordHelper helper = PassWordHelper.Instance; %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>网站配置</title></head>
<body>
    <h2>网站配置</h2>
    <%= Html.ValidationSummary() %>
    <% using (Html.BeginForm("Config", "Admin")) { %>
        <p>允许注册: <%= Html.CheckBox("IsReg", Convert.ToBoolean(helper.Decrypt_DES_String(config["IsReg"].ToString()))) %></p>
        <p>不允许注册时的提示:<br /><%= Html.TextArea("NoAllowRegInfo", helper.Decrypt_DES_String(config["NoAllowRegInfo"].ToString())) %></p>
        <p>注册协议:<br /><%= Html.TextArea("RegInfo", helper.Decrypt_DES_String(config["RegInfo"].ToString())) %></p>
        <p><input type="submit" value="保存" /></p>
    <% } %>
    <p><%= Html.ActionLink("返回", "Index") %></p>
</body>
</html>
