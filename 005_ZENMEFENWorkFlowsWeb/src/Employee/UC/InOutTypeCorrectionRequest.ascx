<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="InOutTypeCorrectionRequest.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.UC.InOutTypeCorrectionRequest" %>
<table id="TBL_ShowHours" runat="server" visible="false">
    <tr>
        <td><asp:ImageButton ID="BtnOkHours" runat="server" AlternateText="بستن" OnClick="BtnOkHours_Click" /></td>
    </tr>
    <tr>
        <td><asp:PlaceHolder ID="PHShowHours" runat="server" /></td>
    </tr>
</table>
<table id="TBL_MSG" runat="server" visible="false">
    <tr>
        <td><asp:Image ID="Image1" runat="server" AlternateText="!" /></td>
        <td><asp:Label ID="lblConfirm" runat="server" /></td>
    </tr>
    <tr>
        <td colspan="2"><asp:Button ID="btn_okMSG" runat="server" Text="تایید" OnClick="btn_okMSG_Click" /></td>
    </tr>
</table>
<table>
    <tr>
        <td colspan="2"><asp:Label ID="lblParallelApprove" runat="server" Visible="false" /></td>
    </tr>
    <tr>
        <td>تاریخ</td>
        <td><uc:DatePicker ID="EditRequestDate" runat="server" /></td>
    </tr>
    <tr>
        <td>تاریخ ثبت</td>
        <td><asp:Label ID="lbl_SubmittedDate" runat="server" /></td>
    </tr>
    <tr>
        <td>ساعت تردد</td>
        <td>
            <asp:TextBox ID="EditOldTime" runat="server" Text="00:00" />
            <ajaxToolkit:MaskedEditExtender ID="EditOldTime_MaskedEditExtender" runat="server" TargetControlID="EditOldTime" Mask="99:99" MaskType="Time" />
            <ajaxToolkit:MaskedEditValidator ID="MaskedEditValidator6" runat="server" ControlToValidate="EditOldTime" ControlExtender="EditOldTime_MaskedEditExtender"
                InvalidValueMessage="ساعت نادرست است" Display="Dynamic" />
            <asp:Button ID="BtnSowHours" runat="server" Text="ترددهای روز" OnClick="BtnSowHours_Click" CausesValidation="false" />
        </td>
    </tr>
    <tr>
        <td>توضیحات</td>
        <td><asp:TextBox ID="Edit_Description" runat="server" TextMode="MultiLine" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblEmpNo" runat="server" Text="پرسنل" /></td>
        <td><asp:DropDownList ID="EditEmpNo" runat="server" /></td>
    </tr>
    <tr>
        <td colspan="2">
            <asp:Button ID="BtnOk" runat="server" Text="ثبت" OnClick="BtnOk_Click" />
            <asp:Button ID="BtnDelete" runat="server" Text="حذف" OnClick="BtnDelete_Click" />
            <asp:Button ID="BtnCancel" runat="server" Text="انصراف" OnClick="btnCancel_Click" CausesValidation="false" />
        </td>
    </tr>
    <tr>
        <td colspan="2"><asp:Label ID="lblErr" runat="server" ForeColor="Red" /></td>
    </tr>
</table>
