<%@ Page Title="مرخصی روزانه" Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="DailyRequest.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.DailyRequest" %>
<%@ Register Src="~/Employee/UC/Requests.ascx" TagPrefix="uc" TagName="Requests" %>
<%@ Register Src="~/Employee/UC/DailyRequest.ascx" TagPrefix="uc" TagName="DailyRequest" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div id="PnlprogrammaticPopup" runat="server">
        <asp:Label ID="LblDesc" runat="server" />
        <uc:DailyRequest ID="DailyRequest1" runat="server" />
    </div>
    <uc:Requests ID="Requests1" runat="server" ActionType="DailyLeave" />
</asp:Content>
