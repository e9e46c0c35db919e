<%@ Page Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="InOutTypeCorrectionRequest.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.InOutTypeCorrectionRequest" %>
<%@ Register Src="~/Employee/UC/Requests.ascx" TagPrefix="uc" TagName="Requests" %>
<%@ Register Src="~/Employee/UC/InOutTypeCorrectionRequest.ascx" TagPrefix="uc" TagName="InOutTypeCorrectionRequest" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc:Requests ID="Requests1" runat="server" ActionType="InOutTypeCorrection" />
    <div id="PnlprogrammaticPopup" runat="server">
        <asp:Label ID="LblDesc" runat="server" />
        <uc:InOutTypeCorrectionRequest ID="InOutTypeCorrectionRequest1" runat="server" />
    </div>
</asp:Content>
