<%@ Page Title="جانشین" Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="Substitute.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.Substitute" %>
<%@ Register Src="~/Employee/UC/Substitute.ascx" TagPrefix="uc" TagName="Substitute" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc:Substitute ID="UC_Substitute1" runat="server" />
</asp:Content>
