<%@ Page Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="EmployeePrintViewer.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.EmployeePrintViewer" Title="پرسنل ناظران چاپ" %>
<%@ Register Src="~/Admin/UC/EmployeePrintViewer.ascx" TagPrefix="uc" TagName="EmployeePrintViewer" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc:EmployeePrintViewer ID="EmployeePrintViewer1" runat="server" />
</asp:Content>
