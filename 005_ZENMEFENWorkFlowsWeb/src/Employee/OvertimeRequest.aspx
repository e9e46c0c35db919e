<%@ Page Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="OvertimeRequest.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.OvertimeRequest" %>
<%@ Register Src="~/Employee/UC/Requests.ascx" TagPrefix="uc" TagName="Requests" %>
<%@ Register Src="~/Employee/UC/OvertimeRequest.ascx" TagPrefix="uc" TagName="OvertimeRequest" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc:Requests ID="Requests1" runat="server" ActionType="OverTime" />
    <div id="PnlprogrammaticPopup" runat="server">
        <asp:Label ID="LblDesc" runat="server" />
        <uc:OvertimeRequest ID="OvertimeRequest1" runat="server" />
    </div>
</asp:Content>
