<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="InsertRoles.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.UC.InsertUsers" %>
<h3>کاربران مدیر سیستم</h3>
<table>
    <tr id="Tr_Insert" runat="server">
        <td>نام کاربری</td>
        <td><asp:TextBox ID="Edit_USERS_ID" runat="server" /></td>
    </tr>
    <tr id="trChangePass" runat="server">
        <td colspan="2"><asp:CheckBox ID="Chb_IsChangePass" runat="server" Text="تغییر رمز عبور" AutoPostBack="true" OnCheckedChanged="Chb_IsChangePass_CheckedChanged" /></td>
    </tr>
    <tr>
        <td>رمز عبور</td>
        <td><asp:TextBox ID="Edit_USERS_PASSWORD" runat="server" TextMode="Password" /></td>
    </tr>
    <tr>
        <td>تکرار رمز عبور</td>
        <td>
            <asp:TextBox ID="Edit_USERS_PASSWORD0" runat="server" TextMode="Password" />
            <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="Edit_USERS_PASSWORD0" ControlToCompare="Edit_USERS_PASSWORD"
                EnableClientScript="false" Display="Dynamic" ErrorMessage="رمز عبور با تکرار آن برابر نیست" />
        </td>
    </tr>
    <tr>
        <td>تاریخ انقضا</td>
        <td><uc:DatePicker ID="Edit_USERS_DEACTIV_DATE" runat="server" /></td>
    </tr>
    <tr>
        <td colspan="2">
            <asp:Button ID="BtnOk" runat="server" Text="ثبت" OnClick="BtnOk_Click" />
            <asp:Button ID="BtnNew" runat="server" Text="جدید" OnClick="BtnNew_Click" CausesValidation="false" />
            <asp:Button ID="BtnDelete" runat="server" Text="حذف" OnClick="BtnDelete_Click" CausesValidation="false" />
            <asp:Label ID="lblConfirm" runat="server" />
        </td>
    </tr>
</table>
<div>
    نام کاربری <asp:TextBox ID="EditUSERS_ID" runat="server" />
    <asp:ImageButton ID="BtnSearchUsers" runat="server" AlternateText="جستجو" OnClick="BtnSearchManager_Click" CausesValidation="false" />
</div>
<zm:GridViewEx ID="GrdUsers" runat="server" AutoGenerateColumns="false" DataKeyNames="USERS_ID,USERS_DEACTIV_DATE"
    OnDataSourceRequested="GrdUsers_DataSourceRequested" OnSelectedIndexChanged="GrdUsers_SelectedIndexChanged"
    OnRowDataBound="GrdUsers_RowDataBound">
    <Columns>
        <asp:CommandField ShowSelectButton="true" SelectText="انتخاب" />
        <asp:BoundField DataField="USERS_ID" HeaderText="نام کاربری" />
        <asp:BoundField DataField="S_DATE" HeaderText="تاریخ ایجاد" />
        <asp:BoundField DataField="USERS_DEACTIV_DATE" HeaderText="تاریخ انقضا" />
    </Columns>
</zm:GridViewEx>
