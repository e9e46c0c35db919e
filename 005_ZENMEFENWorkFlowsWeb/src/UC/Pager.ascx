<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Pager.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.UC.Pager" %>
