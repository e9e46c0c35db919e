<%@ Page Title="سازمان نمونه تغییر نام کاربری و رمز عبور" Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="ChangeLogin.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.ChangeLogin" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc:ChangePass ID="ChangePass1" runat="server" />
</asp:Content>
