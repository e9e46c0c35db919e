<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="OvertimeRequest.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.UC.OvertimeRequest" %>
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
        <td>
            <asp:Label ID="lblShiftInfo" runat="server" />
            <asp:Label ID="lblCountInfo" runat="server" />
            <asp:Label ID="lblCountMonthInfo" runat="server" />
            <asp:Label ID="lblSumMonthInfo" runat="server" />
        </td>
        <td>تاریخ ثبت: <asp:Label ID="lbl_SubmittedDate" runat="server" /></td>
    </tr>
    <tr>
        <td>از تاریخ</td>
        <td><uc:DatePicker ID="EditStartDate" runat="server" /></td>
    </tr>
    <tr>
        <td>تا تاریخ</td>
        <td><uc:DatePicker ID="EditEndDate" runat="server" /></td>
    </tr>
    <tr>
        <td id="tdDataFile" runat="server" colspan="2">
            <zm:GridViewEx ID="GrdShowDataFile" runat="server" AutoGenerateColumns="false"
                OnDataSourceRequested="GrdShowDataFile_DataSourceRequested" OnRowDataBound="GrdShowDataFile_RowDataBound" />
        </td>
    </tr>
    <tr>
        <td>مدت اضافه کاری</td>
        <td>
            <asp:TextBox ID="EditOverTime" runat="server" Text="00:00" />
            <ajaxToolkit:MaskedEditExtender ID="EditOverTime_MaskedEditExtender" runat="server" TargetControlID="EditOverTime" Mask="99:99" MaskType="Time" />
            <ajaxToolkit:MaskedEditValidator ID="MaskedEditValidator5" runat="server" ControlToValidate="EditOverTime" ControlExtender="EditOverTime_MaskedEditExtender"
                InvalidValueMessage="مدت نادرست است" Display="Dynamic" />
        </td>
    </tr>
    <tr>
        <td>توضیحات</td>
        <td><asp:TextBox ID="EditDescription" runat="server" TextMode="MultiLine" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblEmpNo" runat="server" Text="پرسنل" /></td>
        <td>
            <asp:DropDownList ID="EditEmpNo" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditEmpNo_SelectedIndexChanged" />
            <asp:LinkButton ID="showModalPopup" runat="server" Text="انتخاب گروهی" OnClick="showModalPopupServerOperatorButton_Click" />
        </td>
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
<asp:Button ID="hiddenTargetControlForModalPopup" runat="server" Style="display: none" />
<ajaxToolkit:ModalPopupExtender ID="programmaticModalPopup" runat="server" TargetControlID="hiddenTargetControlForModalPopup" PopupControlID="programmaticPopup" />
<asp:Panel ID="programmaticPopup" runat="server">
    <asp:Panel ID="programmaticPopupDragHandle" runat="server">انتخاب گروهی پرسنل</asp:Panel>
    <asp:LinkButton ID="btnCheckAll" runat="server" Text="انتخاب همه" OnClick="btnCheckAll_Click" />
    <asp:LinkButton ID="btnRevers" runat="server" Text="معکوس انتخاب" OnClick="btnRevers_Click" />
    <asp:Panel ID="Container" runat="server">
        <asp:CheckBoxList ID="EditGroupEmpNo" runat="server" />
    </asp:Panel>
    <asp:LinkButton ID="BtnGroupOk" runat="server" Text="تایید" OnClick="hideModalPopupViaServer_Click" />
    <asp:LinkButton ID="BtnGroupCancel" runat="server" Text="انصراف" OnClick="hideModalPopupViaServer_Click" />
</asp:Panel>
