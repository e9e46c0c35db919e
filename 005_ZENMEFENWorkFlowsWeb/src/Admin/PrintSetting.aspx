<%@ Page Title="تنظیمات چاپ" Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="PrintSetting.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.PrintSetting" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>تنظیمات چاپ درخواست ها</h3>
    <table>
        <tr>
            <td>درخواست</td>
            <td><asp:DropDownList ID="EditActions" runat="server" /></td>
        </tr>
        <tr>
            <td>عنوان</td>
            <td><asp:TextBox ID="EditHeaderName" runat="server" /></td>
        </tr>
        <tr>
            <td>متن</td>
            <td><asp:TextBox ID="EditContext" runat="server" TextMode="MultiLine" Rows="5" Columns="60" /></td>
        </tr>
        <tr>
            <td colspan="2">
                <asp:Button ID="btnNew" runat="server" Text="جدید" OnClick="btnNew_Click" />
                <asp:Button ID="btnSave" runat="server" Text="ثبت اطلاعات" OnClick="btnSave_Click" />
                <asp:Label ID="lblError" runat="server" />
            </td>
        </tr>
    </table>
    <asp:Repeater ID="rptPritSetting" runat="server" OnItemCommand="rptPritSetting_ItemCommand">
        <HeaderTemplate><table><tr><th>درخواست</th><th>عنوان</th><th>متن</th><th></th></tr></HeaderTemplate>
        <ItemTemplate>
            <tr>
                <td><%# Eval("Fdesc") %></td>
                <td><%# Eval("HeaderName") %></td>
                <td><%# Eval("Context") %></td>
                <td>
                    <asp:LinkButton ID="lnkEdit" runat="server" CommandName="Edit" CommandArgument='<%# Eval("Id") %>' Text="ویرایش" />
                    <asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" CommandArgument='<%# Eval("Id") %>' Text="حذف" />
                </td>
            </tr>
        </ItemTemplate>
        <FooterTemplate></table></FooterTemplate>
    </asp:Repeater>
</asp:Content>
