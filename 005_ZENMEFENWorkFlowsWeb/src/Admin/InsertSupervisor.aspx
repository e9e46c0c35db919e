<%@ Page Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="InsertSupervisor.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.InsertSupervisor" Title="تعیین سرپرستان" %>
<%@ Register Src="~/Admin/UC/InsertSupervisor.ascx" TagPrefix="uc" TagName="InsertSupervisor" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc:InsertSupervisor ID="InsertSupervisor1" runat="server" />
</asp:Content>
