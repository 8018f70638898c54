<%@ WebService Language="C#" Class="MilaVia.WebServices.LeftMenu" %>
