<%@ Page Language="C#" AutoEventWireup="true" Inherits="MilaVia._Default" %>
