<%@ WebService Language="C#" Class="MilaVia.WebServices.SrvFunction" %>
