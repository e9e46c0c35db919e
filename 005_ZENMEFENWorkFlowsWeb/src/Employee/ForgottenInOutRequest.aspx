<%@ Page Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="ForgottenInOutRequest.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.ForgottenInOutRequest" %>
<%@ Register Src="~/Employee/UC/Requests.ascx" TagPrefix="uc" TagName="Requests" %>
<%@ Register Src="~/Employee/UC/ForgottenInOutRequest.ascx" TagPrefix="uc" TagName="ForgottenInOutRequest" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc:Requests ID="Requests1" runat="server" ActionType="ForgottenInOut" />
    <div id="PnlprogrammaticPopup" runat="server">
        <asp:Label ID="LblDesc" runat="server" />
        <uc:ForgottenInOutRequest ID="ForgottenInOutRequest1" runat="server" />
    </div>
</asp:Content>
