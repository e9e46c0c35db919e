<%@ Page Title="ماموریت ساعتی بدون بازگشت" Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="TimeDutyNoReturn.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.TimeDutyNoReturn" %>
<%@ Register Src="~/Employee/UC/Requests.ascx" TagPrefix="uc" TagName="Requests" %>
<%@ Register Src="~/Employee/UC/TimeDutyNoReturn.ascx" TagPrefix="uc" TagName="TimeDutyNoReturn" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Label ID="lblTolerance" runat="server" />
    <div id="PnlprogrammaticPopup" runat="server">
        <asp:Label ID="LblDesc" runat="server" />
        <uc:TimeDutyNoReturn ID="TimeDutyNoReturn1" runat="server" />
    </div>
    <uc:Requests ID="Requests1" runat="server" ActionType="TimeDutyNoReturn" />
</asp:Content>
