<%@ Page Title="چاپ درخواست ها" Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="PrintViewer.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.PrintViewer" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr>
            <td>نوع درخواست</td>
            <td>
                <asp:DropDownList ID="EditOperation" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditOperation_SelectedIndexChanged" />
                <asp:DropDownList ID="EditCardNo" runat="server" Visible="false" AutoPostBack="true" OnSelectedIndexChanged="EditCardNo_SelectedIndexChanged" />
            </td>
            <td>بخش</td>
            <td><asp:DropDownList ID="EditSections" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditSections_SelectedIndexChanged" /></td>
        </tr>
        <tr>
            <td>از تاریخ</td>
            <td><uc:DatePicker ID="EditFromDate" runat="server" /></td>
            <td>تا تاریخ</td>
            <td><uc:DatePicker ID="EditToDate" runat="server" /></td>
        </tr>
        <tr>
            <td>کارمند</td>
            <td colspan="3">
                <asp:TextBox ID="EditEmpInfo" runat="server" />
                <asp:ImageButton ID="BtnSearchEmp" runat="server" AlternateText="جستجو" ImageUrl="~/images/search.png" OnClick="BtnSearchEmp_Click" />
            </td>
        </tr>
    </table>
    <zm:GridViewEx ID="GrdList" runat="server" AutoGenerateColumns="false" AllowSorting="true" DataKeyNames="RequestsID"
        OnDataSourceRequested="GrdList_DataSourceRequested" OnRowDataBound="GrdList_RowDataBound" OnSelectedIndexChanged="GrdList_SelectedIndexChanged">
        <Columns>
            <asp:BoundField DataField="RequestsID" HeaderText="شماره" SortExpression="RequestsID" />
            <asp:BoundField DataField="EMP_NO" HeaderText="شماره پرسنلی" SortExpression="EMP_NO" />
            <asp:BoundField DataField="EmployeeName" HeaderText="نام" SortExpression="EmployeeName" />
            <asp:BoundField DataField="TITLE" HeaderText="نوع درخواست" />
            <asp:BoundField DataField="StartHour" HeaderText="ساعت" />
            <asp:BoundField DataField="StartDate" HeaderText="تاریخ" SortExpression="StartDate" />
            <asp:BoundField DataField="EmpSecTitle" HeaderText="بخش" />
            <asp:BoundField DataField="Duration" HeaderText="مدت" />
            <asp:HyperLinkField Text="چاپ" HeaderText="چاپ" DataNavigateUrlFields="RequestsID" DataNavigateUrlFormatString="~/Print.aspx?RID={0}" Target="_blank" />
        </Columns>
    </zm:GridViewEx>
</asp:Content>
