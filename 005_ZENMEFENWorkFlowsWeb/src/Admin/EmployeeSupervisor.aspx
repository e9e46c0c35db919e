<%@ Page Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="EmployeeSupervisor.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.EmployeeSupervisor" Title="پرسنل سرپرستان" %>
<%@ Register Src="~/Admin/UC/EmployeeSupervisor.ascx" TagPrefix="uc" TagName="EmployeeSupervisor" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc:EmployeeSupervisor ID="EmployeeSupervisor1" runat="server" />
</asp:Content>
