<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="TimeDutyNoReturn.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.UC.TimeDutyNoReturn" %>
<script type="text/javascript">
    function ReverseColl(c) {
        var r = c.parentNode.cells;
        for (var i = 1; i < r.length; i++) r[i].innerHTML = r[i].innerHTML == 'ورود' ? 'خروج' : 'ورود';
    }
    function SetTime(c) {
        var h = c.parentNode.parentNode.rows[0].cells[c.cellIndex];
        var id = h && h.innerHTML == 'ورود' ? 'EditEndTime' : 'EditStartTime';
        var t = document.querySelector('input[id$="_' + id + '"]');
        if (t) t.value = c.innerHTML;
    }
</script>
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
        <td>نوع مجوز</td>
        <td><asp:DropDownList ID="EditCards" runat="server" /></td>
        <td>تاریخ ثبت</td>
        <td><asp:Label ID="lbl_SubmittedDate" runat="server" /></td>
    </tr>
    <tr>
        <td>تاریخ</td>
        <td><uc:DatePicker ID="EditRequestDate" runat="server" /></td>
        <td>ترددها</td>
        <td id="tdDateFile" runat="server"></td>
    </tr>
    <tr>
        <td>ساعت شروع</td>
        <td>
            <asp:TextBox ID="EditStartTime" runat="server" />
            <ajaxToolkit:MaskedEditExtender ID="EditStartTime_MaskedEditExtender" runat="server" TargetControlID="EditStartTime" Mask="99:99" MaskType="Time" />
            <ajaxToolkit:MaskedEditValidator ID="MaskedEditValidator7" runat="server" ControlToValidate="EditStartTime" ControlExtender="EditStartTime_MaskedEditExtender" InvalidValueMessage="ساعت شروع صحیح نیست" />
        </td>
        <td>ساعت پایان</td>
        <td>
            <asp:TextBox ID="EditEndTime" runat="server" />
            <ajaxToolkit:MaskedEditExtender ID="EditEndTime_MaskedEditExtender" runat="server" TargetControlID="EditEndTime" Mask="99:99" MaskType="Time" />
            <ajaxToolkit:MaskedEditValidator ID="MaskedEditValidator6" runat="server" ControlToValidate="EditEndTime" ControlExtender="EditEndTime_MaskedEditExtender" InvalidValueMessage="ساعت پایان صحیح نیست" />
        </td>
    </tr>
    <tr>
        <td>محل خروج</td>
        <td>
            <asp:RadioButton ID="RBExitFromOrg" runat="server" GroupName="ExitFrom" Text="از سازمان" Checked="true" />
            <asp:RadioButton ID="RBExitFromHome" runat="server" GroupName="ExitFrom" Text="از منزل" />
        </td>
        <td><asp:Label ID="lblEmpNo0" runat="server" Text="پرسنل" /></td>
        <td>
            <asp:DropDownList ID="EditEmpNo" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditEmpNo_SelectedIndexChanged" />
            <asp:LinkButton ID="showModalPopup" runat="server" Text="ثبت گروهی" OnClick="showModalPopupServerOperatorButton_Click" CausesValidation="false" />
        </td>
    </tr>
    <tr>
        <td>توضیحات</td>
        <td colspan="3"><asp:TextBox ID="Edit_Description" runat="server" TextMode="MultiLine" /></td>
    </tr>
    <tr>
        <td colspan="4">
            <asp:Button ID="BtnDelete" runat="server" Text="حذف" OnClick="BtnDelete_Click" CausesValidation="false" />
            <asp:Button ID="BtnOk" runat="server" Text="ثبت" OnClick="BtnOk_Click" />
            <asp:Button ID="BtnCancel" runat="server" Text="انصراف" OnClick="BtnCancel_Click" CausesValidation="false" />
        </td>
    </tr>
</table>
<asp:Label ID="lblErr" runat="server" />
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
