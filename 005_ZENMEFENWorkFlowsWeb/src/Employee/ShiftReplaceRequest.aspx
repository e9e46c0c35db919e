<%@ Page Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="ShiftReplaceRequest.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.ShiftReplaceRequest" %>
<%@ Register Src="~/Employee/UC/Requests.ascx" TagPrefix="uc" TagName="Requests" %>
<%@ Register Src="~/Employee/UC/ShiftReplaceRequest.ascx" TagPrefix="uc" TagName="ShiftReplaceRequest" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc:Requests ID="Requests1" runat="server" ActionType="ShiftReplace" />
    <div id="PnlprogrammaticPopup" runat="server">
        <asp:Label ID="LblDesc" runat="server" />
        <uc:ShiftReplaceRequest ID="UC_ShiftReplaceRequest1" runat="server" />
    </div>
</asp:Content>
