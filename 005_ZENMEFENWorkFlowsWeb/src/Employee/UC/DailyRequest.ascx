<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="DailyRequest.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.UC.DailyRequest" %>
<table id="TBL_Show" runat="server" visible="false">
    <tr>
        <td><div id="TdHoliday" runat="server"></div></td>
        <td><asp:ImageButton ID="BtnOkHours" runat="server" AlternateText="تایید" OnClick="BtnOkHours_Click" /></td>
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
        <td><asp:DropDownList ID="EditCards" runat="server" /></td>
        <td>تاریخ ثبت</td>
        <td><asp:Label ID="lbl_SubmittedDate" runat="server" /></td>
    </tr>
    <tr>
        <td>از تاریخ</td>
        <td><uc:DatePicker ID="EditStartDate" runat="server" /></td>
        <td>تا تاریخ</td>
        <td><uc:DatePicker ID="EditEndDate" runat="server" /></td>
    </tr>
    <tr>
        <td>مدت (روز)</td>
        <td><asp:TextBox ID="EditDuration" runat="server" /></td>
        <td><asp:Label ID="lblEmpNo" runat="server" Text="پرسنل" /></td>
        <td>
            <asp:DropDownList ID="EditEmpNo" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditEmpNo_SelectedIndexChanged" />
            <asp:LinkButton ID="showModalPopup" runat="server" Text="ثبت گروهی" OnClick="showModalPopupServerOperatorButton_Click" />
        </td>
    </tr>
    <tr>
        <td>توضیحات</td>
        <td colspan="3"><asp:TextBox ID="EditDescription" runat="server" TextMode="MultiLine" /></td>
    </tr>
    <tr>
        <td id="divUpload" runat="server" colspan="4"><uc:imageUploadControl ID="imageUploadControl1" runat="server" /></td>
    </tr>
    <tr>
        <td colspan="4">
            <asp:Button ID="BtnDelete" runat="server" Text="حذف" OnClick="BtnDelete_Click" />
            <asp:Button ID="BtnOk" runat="server" Text="ثبت" OnClick="BtnOk_Click" />
            <asp:Button ID="BtnCancel" runat="server" Text="انصراف" OnClick="BtnCancel_Click" />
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
