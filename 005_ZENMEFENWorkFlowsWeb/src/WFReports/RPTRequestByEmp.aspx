<%@ Page Language="C#" MasterPageFile="~/ReportMasterPage.Master" AutoEventWireup="true" CodeBehind="RPTRequestByEmp.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.WFReports.RPTRequestByEmp" Title="آمار تعدادی درخواست های پرسنل" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr>
            <td>از تاریخ :</td>
            <td><uc:DatePicker ID="EditFromDate" runat="server" /></td>
            <td>تا تاریخ :</td>
            <td><uc:DatePicker ID="EditToDate" runat="server" /></td>
        </tr>
    </table>
    <table>
        <tr>
            <td>نام : <asp:TextBox ID="EditFullName" runat="server" Width="100px" /></td>
            <td>شماره کارت : <asp:TextBox ID="EditEmpManager" runat="server" Width="80px" /></td>
            <td>بخش : <asp:TextBox ID="EditTitle" runat="server" Width="100px" /></td>
            <td><asp:ImageButton ID="BtnSearchEmp" runat="server" ImageUrl="~/images/search.png" AlternateText="جستجو" OnClick="BtnSearchEmp_Click" /></td>
        </tr>
    </table>
    <zm:GridViewEx ID="GrdEmployee" runat="server" AutoGenerateColumns="false" AllowSorting="true">
        <Columns>
            <asp:TemplateField>
                <HeaderTemplate>
                    <asp:CheckBox ID="chbAll" runat="server" Text="همه" />
                </HeaderTemplate>
                <ItemTemplate>
                    <asp:CheckBox ID="chbSelect" runat="server" />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="EMP_NO" HeaderText="شماره کارت" SortExpression="EMP_NO" />
            <asp:BoundField DataField="FullName" HeaderText="نام و نام خانوادگی" SortExpression="FullName" />
            <asp:BoundField DataField="TITLE" HeaderText="بخش" SortExpression="TITLE" />
        </Columns>
    </zm:GridViewEx>
    <asp:ImageButton ID="BtnShowReport" runat="server" ImageUrl="~/images/report.png" AlternateText="نمایش گزارش" OnClick="BtnShowReport_Click" />
    <sti:StiWebViewer ID="StiWebViewer1" runat="server" />
</asp:Content>
