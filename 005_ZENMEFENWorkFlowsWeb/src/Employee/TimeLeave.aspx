<%@ Page Title="مرخصی ساعتی" Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="TimeLeave.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.TimeLeave" %>
<%@ Register Src="~/Employee/UC/Requests.ascx" TagPrefix="uc" TagName="Requests" %>
<%@ Register Src="~/Employee/UC/TimeLeave.ascx" TagPrefix="uc" TagName="TimeLeave" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Label ID="lblTolerance" runat="server" />
    <div id="PnlprogrammaticPopup" runat="server">
        <asp:Label ID="LblDesc" runat="server" />
        <uc:TimeLeave ID="TimeLeave1" runat="server" />
    </div>
    <uc:Requests ID="Requests1" runat="server" ActionType="TimeLeave" />
</asp:Content>
