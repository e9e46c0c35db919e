<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Err.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Err" %>
<!DOCTYPE html>
<html dir="rtl">
<head runat="server">
    <meta charset="utf-8" />
    <title>خطا</title>
</head>
<body>
    <form id="form1" runat="server">
        <h2><asp:Label ID="Lbl_Title" runat="server" /></h2>
        <p><asp:Label ID="Lbl_ErrorViewer" runat="server" /></p>
        <table>
            <tr><td>ویرایش</td><td><asp:Label ID="Lbl_SystemVersion" runat="server" /></td></tr>
            <tr><td>تاریخ</td><td><asp:Label ID="Lbl_ErrorDate" runat="server" /></td></tr>
            <tr><td>ساعت</td><td><asp:Label ID="Lbl_ErrorTime" runat="server" /></td></tr>
            <tr><td>نوع خطا</td><td><asp:Label ID="Lbl_ErrorTypeName" runat="server" /></td></tr>
            <tr><td>منبع</td><td><asp:Label ID="Lbl_ErrorSource" runat="server" /></td></tr>
            <tr><td>نوع عضو</td><td><asp:Label ID="Lbl_ErrorType" runat="server" /></td></tr>
            <tr><td>نام عضو</td><td><asp:Label ID="Lbl_ErrorName" runat="server" /></td></tr>
            <tr><td>پیام</td><td><asp:Label ID="Lbl_ErrorMessageEng" runat="server" /></td></tr>
        </table>
        <asp:TextBox ID="Txt_ErrorDetail" runat="server" TextMode="MultiLine" Rows="10" Columns="100" ReadOnly="true" />
    </form>
</body>
</html>
