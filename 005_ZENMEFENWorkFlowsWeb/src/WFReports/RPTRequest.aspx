<%@ Page Language="C#" MasterPageFile="~/ReportMasterPage.Master" AutoEventWireup="true" CodeBehind="RPTRequest.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.WFReports.RPTRequest" Title="گزارش درخواست های پرسنل" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr>
            <td>از تاریخ :</td>
            <td><uc:DatePicker ID="EditFromDate" runat="server" /></td>
            <td>تا تاریخ :</td>
            <td><uc:DatePicker ID="EditToDate" runat="server" /></td>
        </tr>
        <tr>
            <td>نوع درخواست :</td>
            <td><asp:DropDownList ID="Dl_Actions" runat="server" /></td>
            <td colspan="2">
                <asp:CheckBox ID="chbIsShowCardTitle" runat="server" Text="نمایش نوع مجوز" />
                <asp:CheckBox ID="chbIsSHowDescription" runat="server" Text="نمایش توضیحات" />
            </td>
        </tr>
    </table>
    <asp:ImageButton ID="BtnShowReport" runat="server" ImageUrl="~/images/report.png" AlternateText="نمایش گزارش" OnClick="BtnShowReport_Click" />
    <sti:StiWebViewer ID="StiWebViewer1" runat="server" />
</asp:Content>
