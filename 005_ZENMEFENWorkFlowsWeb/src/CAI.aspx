<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CAI.cs" Inherits="ZENMEFEN.WorkFlows.Web.CAI" %>
