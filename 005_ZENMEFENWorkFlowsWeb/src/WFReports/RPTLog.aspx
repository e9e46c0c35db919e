<%@ Page Language="C#" MasterPageFile="~/ReportMasterPage.Master" AutoEventWireup="true" CodeBehind="RPTLog.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.WFReports.RPTLog" Title="گزارش اتفاقات" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr>
            <td>از تاریخ :</td>
            <td><uc:DatePicker ID="EditFromDate" runat="server" /></td>
            <td>تا تاریخ :</td>
            <td><uc:DatePicker ID="EditToDate" runat="server" /></td>
        </tr>
    </table>
    <asp:ImageButton ID="BtnShowReport" runat="server" ImageUrl="~/images/report.png" AlternateText="نمایش گزارش" OnClick="BtnShowReport_Click" />
    <sti:StiWebViewer ID="StiWebViewer1" runat="server" />
</asp:Content>
