<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="TimeLeaveUC.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.UC.TimeLeave" %>
<table id="TBL_ShowHours" runat="server" visible="false">
    <tr>
        <td>ترددهای روز (برای انتخاب کلیک کنید)</td>
        <td><asp:ImageButton ID="BtnOkHours" runat="server" AlternateText="بستن" OnClick="BtnOkHours_Click" /></td>
    </tr>
    <tr>
        <td colspan="2"><asp:PlaceHolder ID="PHShowHours" runat="server" /></td>
    </tr>
</table>
<table id="TBL_MSG" runat="server" visible="false">
    <tr>
        <td><asp:Image ID="Image1" runat="server" AlternateText="پیام" /></td>
        <td><asp:Label ID="lblConfirm" runat="server" /></td>
        <td><asp:Button ID="btn_okMSG" runat="server" Text="تایید" OnClick="btn_okMSG_Click" /></td>
    </tr>
</table>
<asp:Label ID="lblParallelApprove" runat="server" Visible="false" />
<table>
    <tr>
        <td>نوع مرخصی</td>
        <td><asp:DropDownList ID="EditCards" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditCards_SelectedIndexChanged" /></td>
        <td>تاریخ ثبت</td>
        <td><asp:Label ID="lbl_SubmittedDate" runat="server" /></td>
    </tr>
    <tr>
        <td>تاریخ</td>
        <td><uc:DatePicker ID="EditRequestDate" runat="server" /></td>
        <td colspan="2"><asp:CheckBox ID="chbIsFirstTimeShift" runat="server" Text="اول وقت" AutoPostBack="true" OnCheckedChanged="chbIsFirstTimeShift_CheckedChanged" /></td>
    </tr>
    <tr>
        <td>ساعت شروع</td>
        <td>
            <asp:TextBox ID="EditStartTime" runat="server" />
            <ajaxToolkit:MaskedEditExtender ID="EditStartTime_MaskedEditExtender" runat="server" TargetControlID="EditStartTime" Mask="99:99" MaskType="Time" />
            <ajaxToolkit:MaskedEditValidator ID="MaskedEditValidator6" runat="server" ControlToValidate="EditStartTime" ControlExtender="EditStartTime_MaskedEditExtender" InvalidValueMessage="ساعت شروع صحیح نیست" />
            <asp:Button ID="BtnSowHours" runat="server" Text="ترددها" OnClick="BtnSowHours_Click" CausesValidation="false" />
        </td>
        <td>مدت</td>
        <td>
            <asp:TextBox ID="EditDuration" runat="server" />
            <ajaxToolkit:MaskedEditExtender ID="EditDuration_MaskedEditExtender" runat="server" TargetControlID="EditDuration" Mask="99:99" MaskType="Time" />
            <ajaxToolkit:MaskedEditValidator ID="EditDuration_MaskedEditValidator" runat="server" ControlToValidate="EditDuration" ControlExtender="EditDuration_MaskedEditExtender" InvalidValueMessage="مدت صحیح نیست" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="lblEndTime_Shift" runat="server" Text="ساعت پایان" /></td>
        <td>
            <asp:TextBox ID="EditEndTime" runat="server" />
            <ajaxToolkit:MaskedEditExtender ID="EditEndTime_MaskedEditExtender" runat="server" TargetControlID="EditEndTime" Mask="99:99" MaskType="Time" />
            <ajaxToolkit:MaskedEditValidator ID="EditEndTime_MaskedEditValidator" runat="server" ControlToValidate="EditEndTime" ControlExtender="EditEndTime_MaskedEditExtender" InvalidValueMessage="ساعت پایان صحیح نیست" />
        </td>
        <td colspan="2"><asp:Label ID="lblEndTime" runat="server" /></td>
    </tr>
    <tr>
        <td>توضیحات</td>
        <td><asp:TextBox ID="Edit_Description" runat="server" TextMode="MultiLine" /></td>
        <td><asp:Label ID="lblEmpNo0" runat="server" Text="پرسنل" /></td>
        <td>
            <asp:DropDownList ID="EditEmpNo" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditEmpNo_SelectedIndexChanged" />
            <asp:LinkButton ID="showModalPopup" runat="server" Text="ثبت گروهی" OnClick="showModalPopupServerOperatorButton_Click" CausesValidation="false" />
        </td>
    </tr>
    <tr>
        <td colspan="4">
            <asp:Button ID="BtnDelete" runat="server" Text="حذف" OnClick="BtnDelete_Click" CausesValidation="false" />
            <asp:Button ID="BtnOK" runat="server" Text="ثبت" OnClick="BtnOk_Click" />
            <asp:Button ID="BtnCancel" runat="server" Text="انصراف" OnClick="BtnCancel_Click" CausesValidation="false" />
        </td>
    </tr>
</table>
<asp:Label ID="lblErr" runat="server" /><br />
<asp:Label ID="lblInfo" runat="server" /><br />
<asp:Label ID="lblSumTime" runat="server" /><br />
<asp:Label ID="lblSumRequest" runat="server" /><br />
<asp:Label ID="lblSumOther" runat="server" />
<asp:Button ID="hiddenTargetControlForModalPopup" runat="server" Style="display: none" />
<ajaxToolkit:ModalPopupExtender ID="programmaticModalPopup" runat="server" TargetControlID="hiddenTargetControlForModalPopup"
    PopupControlID="programmaticPopup" />
<asp:Panel ID="programmaticPopup" runat="server">
    <asp:Panel ID="programmaticPopupDragHandle" runat="server">انتخاب پرسنل</asp:Panel>
    <asp:LinkButton ID="btnCheckAll" runat="server" Text="انتخاب همه" OnClick="btnCheckAll_Click" />
    <asp:LinkButton ID="btnRevers" runat="server" Text="معکوس" OnClick="btnRevers_Click" />
    <asp:Panel ID="Container" runat="server">
        <asp:CheckBoxList ID="EditGroupEmpNo" runat="server" />
    </asp:Panel>
    <asp:LinkButton ID="BtnGroupOk" runat="server" Text="تایید" OnClick="hideModalPopupViaServer_Click" />
    <asp:LinkButton ID="BtnGroupCancel" runat="server" Text="انصراف" OnClick="hideModalPopupViaServer_Click" />
</asp:Panel>
