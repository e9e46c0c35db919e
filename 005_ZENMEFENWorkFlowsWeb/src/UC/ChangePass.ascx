<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ChangePass.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.UC.ChangePass" %>
<asp:Panel ID="Pan" runat="server" DefaultButton="Btn_Login">
    <table>
        <tr>
            <td>شماره پرسنلی</td>
            <td><asp:Label ID="lblEmpNo" runat="server" /></td>
        </tr>
        <tr>
            <td>نام</td>
            <td><asp:Label ID="lblUserName" runat="server" /></td>
        </tr>
        <tr>
            <td>نام کاربری</td>
            <td><asp:TextBox ID="RTxt_UserName" runat="server" /></td>
        </tr>
        <tr>
            <td>رمز عبور</td>
            <td><asp:TextBox ID="RTxt_Pass" runat="server" TextMode="Password" /></td>
        </tr>
        <tr>
            <td>تکرار رمز عبور</td>
            <td><asp:TextBox ID="RTxt_Pass0" runat="server" TextMode="Password" /></td>
        </tr>
        <tr>
            <td colspan="2">
                <asp:LinkButton ID="Btn_Login" runat="server" Text="ثبت" OnClick="Btn_Login_Click" />
                <asp:LinkButton ID="BtnCancel" runat="server" Text="انصراف" CausesValidation="false" OnClick="BtnCancel_Click" />
            </td>
        </tr>
    </table>
    <asp:Label ID="lblErr" runat="server" ForeColor="Red" />
</asp:Panel>
