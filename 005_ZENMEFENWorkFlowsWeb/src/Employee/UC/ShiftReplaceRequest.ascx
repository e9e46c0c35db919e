<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ShiftReplaceRequest.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.UC.ShiftReplaceRequest" %>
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
        <td>مدت (روز)</td>
        <td>
            <asp:TextBox ID="EditDuration" runat="server" Text="0" />
            <asp:CheckBox ID="ChkDuration" runat="server" Text="نامحدود" AutoPostBack="true" OnCheckedChanged="ChkDuration_CheckedChanged" />
        </td>
    </tr>
    <tr>
        <td>گروه جاری</td>
        <td><asp:TextBox ID="EditCurGroup" runat="server" ReadOnly="true" /></td>
    </tr>
    <tr>
        <td>گروه جدید</td>
        <td><asp:DropDownList ID="EditNewGroup" runat="server" /></td>
    </tr>
    <tr>
        <td>توضیحات</td>
        <td><asp:TextBox ID="EditDescription" runat="server" TextMode="MultiLine" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblEmpNo0" runat="server" Text="پرسنل" /></td>
        <td>
            <asp:DropDownList ID="EditEmpNo" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditEmpNo_SelectedIndexChanged" />
            <asp:LinkButton ID="showModalPopup" runat="server" Text="انتخاب گروهی" OnClick="showModalPopupServerOperatorButton_Click" />
        </td>
    </tr>
    <tr>
        <td colspan="2">
            <asp:Button ID="BtnOk" runat="server" Text="ثبت" OnClick="BtnOk_Click" />
            <asp:Button ID="BtnDelete" runat="server" Text="حذف" OnClick="BtnDelete_Click" />
            <asp:Button ID="BtnCancel" runat="server" Text="انصراف" OnClick="BtnCancel_Click" />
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
