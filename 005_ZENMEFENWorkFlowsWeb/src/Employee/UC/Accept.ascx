<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Accept.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.UC.Accept" %>
<table>
    <tr>
        <td colspan="2"><asp:Label ID="lblTitle" runat="server" /></td>
    </tr>
    <tr>
        <td>از تاریخ</td>
        <td><uc:DatePicker ID="EditSDate" runat="server" /></td>
    </tr>
    <tr>
        <td>تا تاریخ</td>
        <td><uc:DatePicker ID="EditEDate" runat="server" /></td>
    </tr>
    <tr>
        <td>مدت</td>
        <td><asp:TextBox ID="EditDuration" runat="server" /></td>
    </tr>
    <tr>
        <td colspan="2">
            <asp:Button ID="btnAccept" runat="server" Text="تایید" OnClick="btnAccept_Click" />
            <asp:Label ID="lblerror" runat="server" />
        </td>
    </tr>
</table>
