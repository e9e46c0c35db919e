<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="LeftLogo.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.UC.LeftLogo" %>
