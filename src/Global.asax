<%@ Application Codebehind="Global.asax.cs" Inherits="APIAgenda.WebApiApplication" Language="C#" %>
