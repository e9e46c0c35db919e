<%@ Page Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="InsertPrintViewer.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.InsertPrintViewer" Title="تعیین ناظران چاپ" %>
<%@ Register Src="~/Admin/UC/InsertPrintViewer.ascx" TagPrefix="uc" TagName="InsertPrintViewer" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc:InsertPrintViewer ID="InsertPrintViewer1" runat="server" />
</asp:Content>
