<%@ Page Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="RequestsArchive.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.RequestsArchive" %>
<%@ Register Src="~/Employee/UC/RequestsArchive.ascx" TagPrefix="uc" TagName="RequestsArchive" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc:RequestsArchive ID="RequestsArchive1" runat="server" />
</asp:Content>
