<%@ Page Language="C#" MasterPageFile="~/ReportMasterPage.Master" AutoEventWireup="true" CodeBehind="RPTChartRequestForSections.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.WFReports.RPTChartRequestForSections" Title="نمودار آمار بخش" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr>
            <td>بخش :</td>
            <td><asp:DropDownList ID="EditSections" runat="server" /></td>
        </tr>
        <tr>
            <td><asp:RadioButton ID="Rb_ShowMonth" runat="server" GroupName="Period" Text="ماهیانه" Checked="true" /></td>
            <td>
                از <asp:DropDownList ID="EditMonthFrom" runat="server" /> <asp:DropDownList ID="EditYearMonthFrom" runat="server" />
                تا <asp:DropDownList ID="EditMonthTo" runat="server" /> <asp:DropDownList ID="EditYearMonthTo" runat="server" />
            </td>
        </tr>
        <tr>
            <td><asp:RadioButton ID="Rb_ShowWeek" runat="server" GroupName="Period" Text="هفتگی" /></td>
            <td>
                <asp:DropDownList ID="EditMonthWeek" runat="server" /> <asp:DropDownList ID="EditYearWeek" runat="server" />
                از هفته <asp:DropDownList ID="EditFromWeek" runat="server"><asp:ListItem Text="1" Value="1" /><asp:ListItem Text="2" Value="2" /><asp:ListItem Text="3" Value="3" /><asp:ListItem Text="4" Value="4" /><asp:ListItem Text="5" Value="5" /></asp:DropDownList>
                تا هفته <asp:DropDownList ID="EditToWeek" runat="server"><asp:ListItem Text="1" Value="1" /><asp:ListItem Text="2" Value="2" /><asp:ListItem Text="3" Value="3" /><asp:ListItem Text="4" Value="4" /><asp:ListItem Text="5" Value="5" /></asp:DropDownList>
            </td>
        </tr>
        <tr>
            <td>مجوزها :</td>
            <td><asp:CheckBoxList ID="EditCards" runat="server" RepeatColumns="4" /></td>
        </tr>
    </table>
    <asp:Label ID="lblErr" runat="server" ForeColor="Red" />
    <asp:ImageButton ID="BtnShowReport" runat="server" ImageUrl="~/images/report.png" AlternateText="نمایش گزارش" OnClick="BtnShowReport_Click" />
    <sti:StiWebViewer ID="StiWebViewer1" runat="server" />
</asp:Content>
