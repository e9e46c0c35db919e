<%@ Page Title="تغییر رمز پرسنل" Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="ChangeEmployeesPassword.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.ChangeEmployeesPassword" %>
<%@ Register Src="~/Admin/UC/ChangeEmployeesPassword.ascx" TagPrefix="uc" TagName="ChangeEmployeesPassword" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc:ChangeEmployeesPassword ID="ChangeEmployeesPassword1" runat="server" />
</asp:Content>
