<%@ Page Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="InsertWarden.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.InsertWarden" Title="تعیین نگهبانان" %>
<%@ Register Src="~/Admin/UC/InsertWarden.ascx" TagPrefix="uc" TagName="InsertWarden" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc:InsertWarden ID="InsertWarden1" runat="server" />
</asp:Content>
