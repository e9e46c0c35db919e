<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Login.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.UC.Login" %>
<asp:Panel ID="Pan_Login" runat="server" DefaultButton="BtnLogin">
    <table>
        <tr>
            <td>نام کاربری</td>
            <td><asp:TextBox ID="RTxt_UserName" runat="server" /></td>
        </tr>
        <tr>
            <td>رمز عبور</td>
            <td><asp:TextBox ID="RTxt_Pass" runat="server" TextMode="Password" /></td>
        </tr>
        <tr id="trcaptcha" runat="server">
            <td colspan="2"><asp:Image ID="Image1" runat="server" ImageUrl="~/CAI.aspx" /></td>
        </tr>
        <tr id="trcaptchaValue" runat="server">
            <td>عبارت امنیتی</td>
            <td><asp:TextBox ID="txtimgcode" runat="server" /></td>
        </tr>
        <tr>
            <td colspan="2"><asp:Button ID="BtnLogin" runat="server" Text="ورود" OnClick="Btn_Login_Click" /></td>
        </tr>
    </table>
</asp:Panel>
<asp:Label ID="lblErr" runat="server" />
