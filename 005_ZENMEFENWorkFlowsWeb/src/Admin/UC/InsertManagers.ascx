<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="InsertManagers.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.UC.InsertManagers" %>
<div id="PnlprogrammaticPopup" runat="server">
    <asp:Panel ID="Panel6" runat="server">
        <asp:Panel ID="Panel7" runat="server">
            <asp:ImageButton ID="BtnExit" runat="server" ImageUrl="~/images/close.png" AlternateText="بستن" CausesValidation="false" OnClick="BtnExit_Click" />
        </asp:Panel>
        <asp:Panel ID="panSearchEmployee" runat="server">
            <uc:SearchEmp ID="UC_SearchEmp1" runat="server" />
        </asp:Panel>
    </asp:Panel>
</div>
<table id="TBL_MSG" runat="server" visible="false">
    <tr>
        <td><asp:Image ID="Image1" runat="server" ImageUrl="~/images/info.png" AlternateText="" /></td>
        <td><asp:Label ID="lblConfirm" runat="server" /></td>
        <td><asp:Button ID="btn_okMSG" runat="server" Text="تایید" CausesValidation="false" OnClick="btn_okMSG_Click" /></td>
    </tr>
</table>
<table>
    <tr id="Tr_Insert" runat="server">
        <td>
            بخش : <asp:Label ID="lblSec" runat="server" />
            <br />
            مدیر جدید :
            <asp:DropDownList ID="Edit_EmpManager" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Edit_EmpManager_SelectedIndexChanged" />
            <asp:Button ID="showModalPopup" runat="server" Text="جستجو" CausesValidation="false" OnClick="showModalPopupServerOperatorButton_Click" />
            <br />
            انتقال درخواست های کارتابل مدیر قبلی به :
            <asp:RadioButton ID="rbtnTransferNewManager" runat="server" GroupName="Transfer" Text="مدیر جدید" Checked="true" AutoPostBack="true" OnCheckedChanged="rbtnTransferNewManager_CheckedChanged" />
            <asp:RadioButton ID="rbtnTransferOtherManager" runat="server" GroupName="Transfer" Text="مدیر دیگر" AutoPostBack="true" OnCheckedChanged="rbtnTransferOtherManager_CheckedChanged" />
            <asp:DropDownList ID="Edit_OtherManager" runat="server" Enabled="false" />
            <asp:Button ID="btnShowManager" runat="server" Text="جستجو" Enabled="false" CausesValidation="false" OnClick="btnShowManager_Click" />
            <br />
            <asp:CheckBox ID="chbRevokeConferment" runat="server" Text="حذف تفویض امضاهای مدیر قبلی" />
            <asp:CheckBox ID="chbRevokeSubstitute" runat="server" Text="حذف جانشینی های مدیر قبلی" />
            <br />
            <asp:CheckBox ID="chbSetManager" runat="server" Text="انتقال کارتابل ویژه" />
            <asp:CheckBox ID="chbSetConferment" runat="server" Text="انتقال تفویض امضا" />
            <br />
            سقف اضافه کار :
            <asp:TextBox ID="Edit_LimitOvertime" runat="server" Width="60px" />
            <ajaxToolkit:MaskedEditExtender ID="Edit_Overtime0_MaskedEditExtender" runat="server" TargetControlID="Edit_LimitOvertime" Mask="999:99" MaskType="Number" />
            <asp:Button ID="BtnOk" runat="server" Text="ثبت" OnClick="BtnOk_Click" />
        </td>
    </tr>
</table>
<table>
    <tr>
        <td>عنوان بخش : <asp:TextBox ID="EditSectionName" runat="server" /></td>
        <td>شماره مدیر : <asp:TextBox ID="EditManagerNo" runat="server" /></td>
        <td>نام مدیر : <asp:TextBox ID="EditManagerFamily" runat="server" /></td>
        <td><asp:ImageButton ID="BtnSearchManager" runat="server" ImageUrl="~/images/search.png" AlternateText="جستجو" CausesValidation="false" OnClick="BtnSearchManager_Click" /></td>
    </tr>
</table>
<zm:GridViewEx ID="GrdManager" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="15" AllowSorting="true"
    DataKeyNames="SEC_NO,EmpManager,SetConferment,SetManager,ManagerName,TITLE,WF_LimitOverTime"
    OnDataSourceRequested="GrdManager_DataSourceRequested" OnDataBound="GrdManager_DataBound"
    OnRowDataBound="GrdManager_RowDataBound" OnSelectedIndexChanged="GrdManager_SelectedIndexChanged">
    <Columns>
        <asp:CommandField ShowSelectButton="true" SelectText="انتخاب" />
        <asp:BoundField DataField="SEC_NO" HeaderText="کد بخش" SortExpression="SEC_NO" />
        <asp:BoundField DataField="TITLE" HeaderText="عنوان بخش" SortExpression="TITLE" />
        <asp:BoundField DataField="EmpManager" HeaderText="شماره مدیر" SortExpression="EmpManager" NullDisplayText="-1" />
        <asp:BoundField DataField="ManagerName" HeaderText="نام مدیر" SortExpression="ManagerName" />
        <asp:CheckBoxField DataField="SetConferment" HeaderText="تفویض امضا" />
        <asp:CheckBoxField DataField="SetManager" HeaderText="کارتابل ویژه" />
        <asp:BoundField DataField="WF_LimitOverTime" HeaderText="سقف اضافه کار" />
    </Columns>
</zm:GridViewEx>
<asp:Button ID="Btn_SetManagerKartabl" runat="server" Text="تنظیم کارتابل مدیران" CausesValidation="false" OnClick="Btn_SetManagerKartabl_Click" />
