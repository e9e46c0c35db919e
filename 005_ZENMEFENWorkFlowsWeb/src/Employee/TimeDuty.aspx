<%@ Page Title="ماموریت ساعتی" Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="TimeDuty.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.TimeDuty" %>
<%@ Register Src="~/Employee/UC/Requests.ascx" TagPrefix="uc" TagName="Requests" %>
<%@ Register Src="~/Employee/UC/TimeDuty.ascx" TagPrefix="uc" TagName="TimeDuty" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Label ID="lblTolerance" runat="server" />
    <div id="PnlprogrammaticPopup" runat="server">
        <asp:Label ID="LblDesc" runat="server" />
        <uc:TimeDuty ID="TimeDuty1" runat="server" />
    </div>
    <uc:Requests ID="Requests1" runat="server" ActionType="TimeDuty" />
</asp:Content>
