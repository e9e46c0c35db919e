<%@ Page Title="بازرسی" Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="WardenControl.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.WardenControl" %>
<%@ Register Src="~/Employee/UC/WardenControl.ascx" TagPrefix="uc" TagName="WardenControl" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc:WardenControl ID="UC_Control1" runat="server" />
</asp:Content>
