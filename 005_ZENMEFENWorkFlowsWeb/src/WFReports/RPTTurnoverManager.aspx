<%@ Page Language="C#" MasterPageFile="~/ReportMasterPage.Master" AutoEventWireup="true" CodeBehind="RPTTurnoverManager.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.WFReports.RPTTurnoverManager" Title="آمار عملکرد مدیران" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr>
            <td>از تاریخ :</td>
            <td><uc:DatePicker ID="EditFromDate" runat="server" /></td>
            <td>تا تاریخ :</td>
            <td><uc:DatePicker ID="EditToDate" runat="server" /></td>
        </tr>
        <tr>
            <td>نوع عملیات :</td>
            <td><asp:DropDownList ID="EditOperations" runat="server" /></td>
            <td colspan="2"><asp:CheckBox ID="IsShowRev" runat="server" Text="با احتساب بررسی ها" /></td>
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
    <zm:GridViewEx ID="GrdManager" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnDataSourceRequested="GrdManager_DataSourceRequested">
        <Columns>
            <asp:TemplateField>
                <HeaderTemplate>
                    <asp:CheckBox ID="chbAll" runat="server" Text="همه" />
                </HeaderTemplate>
                <ItemTemplate>
                    <asp:CheckBox ID="chbSelect" runat="server" />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="EmpManager" HeaderText="شماره کارت" SortExpression="EmpManager" />
            <asp:BoundField DataField="FullName" HeaderText="نام و نام خانوادگی" SortExpression="FullName" />
            <asp:BoundField DataField="TITLE" HeaderText="بخش" SortExpression="TITLE" />
        </Columns>
    </zm:GridViewEx>
    <asp:Label ID="lblErr" runat="server" ForeColor="Red" />
    <asp:ImageButton ID="BtnShowReport" runat="server" ImageUrl="~/images/report.png" AlternateText="نمایش گزارش" OnClick="BtnShowReport_Click" />
    <sti:StiWebViewer ID="StiWebViewer1" runat="server" />
</asp:Content>
