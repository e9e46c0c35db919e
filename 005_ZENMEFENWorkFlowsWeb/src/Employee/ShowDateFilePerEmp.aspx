<%@ Page Title="تردد روزانه پرسنل" Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="ShowDateFilePerEmp.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.ShowDateFilePerEmp" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3><asp:Label ID="LblReqCaption" runat="server" Text="تردد روزانه پرسنل" /></h3>
    <table>
        <tr>
            <td>بخش</td>
            <td><asp:DropDownList ID="EditSections" runat="server" /></td>
            <td>تاریخ</td>
            <td><uc:DatePicker ID="Edit_Date" runat="server" /></td>
            <td>
                <asp:Button ID="BtnShow" runat="server" Text="نمایش" OnClick="BtnShow_Click" />
                <asp:Button ID="btnExportToExcel" runat="server" Text="Excel" OnClick="btnExportToExcel_Click" />
                <input type="hidden" id="HdnValues" runat="server" />
            </td>
        </tr>
    </table>
    <zm:GridViewEx ID="GrdShowDataFile" runat="server" AutoGenerateColumns="false"
        OnDataSourceRequested="GrdShowDataFile_DataSourceRequested" OnRowDataBound="GrdShowDataFile_RowDataBound" />
</asp:Content>
