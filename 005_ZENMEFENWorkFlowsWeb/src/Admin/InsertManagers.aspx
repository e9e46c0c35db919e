<%@ Page Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="InsertManagers.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.InsertManagers" Title="تعیین مدیران" %>
<%@ Register Src="~/Admin/UC/InsertManagers.ascx" TagPrefix="uc" TagName="InsertManagers" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc:InsertManagers ID="InsertManagers1" runat="server" />
</asp:Content>
