<%@ Application Inherits="MilaVia.MvcApplication" Language="C#" %>
