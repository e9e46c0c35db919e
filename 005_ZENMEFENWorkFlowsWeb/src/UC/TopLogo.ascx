<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="TopLogo.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.UC.TopLogo" %>
<table>
    <tr>
        <td>
            <asp:Label ID="lblUserInfo" runat="server" />
            <asp:Label ID="lblDateTime" runat="server" />
        </td>
        <td><asp:LinkButton ID="BtnSubStitute" runat="server" Text="جانشین" CausesValidation="false" OnClick="BtnSubStitute_Click" /></td>
        <td><asp:LinkButton ID="BtnChangePass" runat="server" Text="تغییر رمز عبور" CausesValidation="false" OnClick="BtnChangePass_Click" /></td>
        <td><asp:LinkButton ID="btnExit" runat="server" Text="خروج" CausesValidation="false" OnClick="btnExit_Click" /></td>
    </tr>
</table>
