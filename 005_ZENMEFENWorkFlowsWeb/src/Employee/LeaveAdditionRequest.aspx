<%@ Page Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="LeaveAdditionRequest.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.LeaveAdditionRequest" %>
<%@ Register Src="~/Employee/UC/Requests.ascx" TagPrefix="uc" TagName="Requests" %>
<%@ Register Src="~/Employee/UC/LeaveAdditionRequest.ascx" TagPrefix="uc" TagName="LeaveAdditionRequest" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc:Requests ID="Requests1" runat="server" ActionType="LeaveAddition" />
    <div id="PnlprogrammaticPopup" runat="server">
        <asp:Label ID="LblDesc" runat="server" />
        <uc:LeaveAdditionRequest ID="LeaveAdditionRequest1" runat="server" />
    </div>
</asp:Content>
