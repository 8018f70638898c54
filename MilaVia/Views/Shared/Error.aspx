<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>错误</title></head>
<body>
    <h2>对不起，处理您的请求时出错。</h2>
</body>
</html>
