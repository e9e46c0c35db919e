<%@ Page Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="SetAccessWarden.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.SetAccessWarden" Title="دسترسی نگهبانان" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr>
            <td>نگهبان :</td>
            <td><asp:DropDownList ID="Cmb_Warden" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Cmb_Warden_SelectedIndexChanged" /></td>
        </tr>
        <tr>
            <td colspan="2">
                <asp:CheckBox ID="Chb_JustShift" runat="server" Text="فقط در زمان شیفت" />
                <asp:CheckBox ID="ChbIsShowRequest" runat="server" Text="نمایش درخواست ها" />
                <asp:CheckBox ID="ChbIsShowReview" runat="server" Text="نمایش بررسی ها" />
            </td>
        </tr>
        <tr>
            <td>تعداد روز :</td>
            <td>
                <asp:TextBox ID="Txt_DayCount" runat="server" Width="50px" />
                <ajaxToolkit:MaskedEditExtender ID="Txt_DayCount_MaskedEditExtender" runat="server" TargetControlID="Txt_DayCount" Mask="999" MaskType="Number" />
            </td>
        </tr>
        <tr>
            <td>مجوزها :</td>
            <td><asp:CheckBoxList ID="CHL_Cards" runat="server" RepeatColumns="3" /></td>
        </tr>
        <tr>
            <td>بخش ها :<br /><asp:Button ID="BtnSelectAll" runat="server" Text="انتخاب همه" OnClick="BtnSelectAll_Click" /></td>
            <td><asp:CheckBoxList ID="CHL_Sections" runat="server" RepeatColumns="3" /></td>
        </tr>
    </table>
    <asp:Label ID="lblErr" runat="server" ForeColor="Red" />
    <br />
    <asp:Button ID="BtnSave" runat="server" Text="ثبت" OnClick="BtnSave_Click" />
</asp:Content>
