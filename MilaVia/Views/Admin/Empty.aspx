<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>提示</title></head>
<body>
    <h2 class="msg"><%= Html.Encode(ViewData["Msg"]) %></h2>
    <p><%= Html.ActionLink("返回", "Index") %></p>
</body>
</html>
