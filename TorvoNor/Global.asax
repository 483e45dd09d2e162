<%@ Application Codebehind="src/Global.asax.cs" Inherits="TorvoNor.WebApiApplication" Language="C#" %>
