<%@ Page Title="کاربران مدیر سیستم" Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="InsertUsers.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.InsertUsers" %>
<%@ Register Src="~/Admin/UC/InsertRoles.ascx" TagPrefix="uc" TagName="InsertUsers" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc:InsertUsers ID="InsertUsers1" runat="server" />
</asp:Content>
