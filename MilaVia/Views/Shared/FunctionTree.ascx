<%@ Control Language="C#" Inherits="System.Web.Mvc.ViewUserControl" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>功能</title></head>
<body>
    <h2>功能</h2>
    <div id="tree"></div>
    <script type="text/javascript" src="<%= Url.Content("~/Scripts/MzTreeView.js") %>"></script>
    <script type="text/javascript">
        var tree = new MzTreeView("tree");
        <%= ViewData["TreeString"] %>
        document.getElementById("tree").innerHTML = tree.toString();
    </script>
    <p><%= Html.ActionLink("返回", "Index") %></p>
</body>
</html>
