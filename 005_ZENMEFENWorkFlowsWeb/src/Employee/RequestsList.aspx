<%@ Page Title="کارتابل" Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="RequestsList.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.RequestsList" %>
<%@ Register Src="~/Employee/UC/RequestsList.ascx" TagPrefix="uc" TagName="RequestsList" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc:RequestsList ID="RequestsList1" runat="server" />
</asp:Content>
