<%@ Page Title="ماموریت روزانه" Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="DailyDuty.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.DailyDuty" %>
<%@ Register Src="~/Employee/UC/Requests.ascx" TagPrefix="uc" TagName="Requests" %>
<%@ Register Src="~/Employee/UC/DailyDuty.ascx" TagPrefix="uc" TagName="DailyDuty" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div id="PnlprogrammaticPopup" runat="server">
        <asp:Label ID="LblDesc" runat="server" />
        <uc:DailyDuty ID="DailyDuty1" runat="server" />
    </div>
    <uc:Requests ID="Requests1" runat="server" ActionType="DailyDuty" />
</asp:Content>
