<%@ Page Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="InOutCorrectionRequest.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.InOutCorrectionRequest" %>
<%@ Register Src="~/Employee/UC/Requests.ascx" TagPrefix="uc" TagName="Requests" %>
<%@ Register Src="~/Employee/UC/InOutCorrectionRequest.ascx" TagPrefix="uc" TagName="InOutCorrectionRequest" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc:Requests ID="Requests1" runat="server" ActionType="InOutCorrection" />
    <div id="PnlprogrammaticPopup" runat="server">
        <asp:Label ID="LblDesc" runat="server" />
        <uc:InOutCorrectionRequest ID="InOutCorrectionRequest1" runat="server" />
    </div>
</asp:Content>
