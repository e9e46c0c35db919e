<%@ Application Codebehind="Global.asax.cs" Inherits="ZENMEFEN.WorkFlows.Web.Global" Language="C#" %>
