<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="imageUploadControl.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.UC.imageUploadControl" %>
<table>
    <tr id="trUpload" runat="server">
        <td>پیوست</td>
        <td>
            <asp:FileUpload ID="EditAttachment" runat="server" />
            <asp:Button ID="btnUpload" runat="server" Text="ارسال" CausesValidation="false" OnClick="btnUpload_Click" />
        </td>
    </tr>
    <tr id="trShowPreview" runat="server">
        <td><asp:ListBox ID="AttList" runat="server" Rows="4" AutoPostBack="true" /></td>
        <td>
            <asp:HyperLink ID="imgUploaded" runat="server" Target="_blank" Visible="false" />
            <asp:Label ID="lblImageName" runat="server" />
        </td>
    </tr>
    <tr id="trWarning" runat="server">
        <td colspan="2">فایل های مجاز: jpg, gif, png, jpeg, bmp</td>
    </tr>
    <tr>
        <td colspan="2"><asp:Label ID="lblMessage" runat="server" /></td>
    </tr>
</table>
