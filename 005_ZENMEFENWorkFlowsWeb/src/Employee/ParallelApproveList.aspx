<%@ Page Title="تاییدهای موازی" Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="ParallelApproveList.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.ParallelApproveList" %>
<%@ Register Src="~/Employee/UC/ParallelApproveList.ascx" TagPrefix="uc" TagName="ParallelApproveList" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc:ParallelApproveList ID="ParallelApproveList1" runat="server" />
</asp:Content>
