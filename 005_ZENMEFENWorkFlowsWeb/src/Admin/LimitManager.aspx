<%@ Page Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="LimitManager.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.LimitManager" Title="محدودیت مدیران" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr>
            <td>مدیر :</td>
            <td><asp:DropDownList ID="Edit_ManagerNo" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Edit_ManagerNo_SelectedIndexChanged" /></td>
            <td>بخش :</td>
            <td><asp:DropDownList ID="Edit_Section" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Edit_Section_SelectedIndexChanged" /></td>
        </tr>
    </table>
    <table>
        <tr>
            <th>نوع درخواست</th>
            <th>سقف هر درخواست</th>
            <th>سقف ماهیانه</th>
        </tr>
        <tr>
            <td>مرخصی روزانه</td>
            <td><asp:TextBox ID="Edit_DailyLeave" runat="server" Width="60px" /></td>
            <td><asp:TextBox ID="Edit_DailyLeave0" runat="server" Width="60px" /></td>
        </tr>
        <tr>
            <td>ماموریت روزانه</td>
            <td><asp:TextBox ID="Edit_DailyDuty" runat="server" Width="60px" /></td>
            <td><asp:TextBox ID="Edit_DailyDuty0" runat="server" Width="60px" /></td>
        </tr>
        <tr>
            <td>خروج روزانه</td>
            <td><asp:TextBox ID="Edit_DailyLeaveOut" runat="server" Width="60px" /></td>
            <td><asp:TextBox ID="Edit_DailyLeaveOut0" runat="server" Width="60px" /></td>
        </tr>
        <tr>
            <td>جابجایی در شیفت</td>
            <td><asp:TextBox ID="Edit_ShiftReplace" runat="server" Width="60px" /></td>
            <td><asp:TextBox ID="Edit_ShiftReplace0" runat="server" Width="60px" /></td>
        </tr>
        <tr>
            <td>اصلاح تردد</td>
            <td><asp:CheckBox ID="Edit_InOutCorrection" runat="server" /></td>
            <td><asp:CheckBox ID="Edit_InOutCorrection0" runat="server" /></td>
        </tr>
        <tr>
            <td>تردد فراموش شده</td>
            <td><asp:CheckBox ID="Edit_ForgottenInOut" runat="server" /></td>
            <td><asp:CheckBox ID="Edit_ForgottenInOut0" runat="server" /></td>
        </tr>
        <tr>
            <td>ماموریت ساعتی بدون بازگشت</td>
            <td><asp:CheckBox ID="Edit_TimeDutyNoReturn" runat="server" /></td>
            <td><asp:CheckBox ID="Edit_TimeDutyNoReturn0" runat="server" /></td>
        </tr>
        <tr>
            <td>مرخصی ساعتی</td>
            <td><asp:TextBox ID="Edit_TimeLeave" runat="server" Width="60px" />
            <ajaxToolkit:MaskedEditExtender ID="Edit_TimeLeave_MaskedEditExtender" runat="server" TargetControlID="Edit_TimeLeave" Mask="99:99" MaskType="Number" /></td>
            <td><asp:TextBox ID="Edit_TimeLeave0" runat="server" Width="60px" /></td>
        </tr>
        <tr>
            <td>ماموریت ساعتی</td>
            <td><asp:TextBox ID="Edit_TimeDuty" runat="server" Width="60px" />
            <ajaxToolkit:MaskedEditExtender ID="Edit_TimeDuty_MaskedEditExtender" runat="server" TargetControlID="Edit_TimeDuty" Mask="99:99" MaskType="Number" /></td>
            <td><asp:TextBox ID="Edit_TimeDuty0" runat="server" Width="60px" /></td>
        </tr>
        <tr>
            <td>اضافه کار</td>
            <td><asp:TextBox ID="Edit_Overtime" runat="server" Width="60px" />
            <ajaxToolkit:MaskedEditExtender ID="Edit_Overtime_MaskedEditExtender" runat="server" TargetControlID="Edit_Overtime" Mask="999:99" MaskType="Number" /></td>
            <td><asp:TextBox ID="Edit_Overtime0" runat="server" Width="60px" /></td>
        </tr>
        <tr>
            <td>افزایش/کاهش مرخصی</td>
            <td><asp:TextBox ID="Edit_LeaveAddition" runat="server" Width="60px" />
            <ajaxToolkit:MaskedEditExtender ID="Edit_LeaveAddition_MaskedEditExtender" runat="server" TargetControlID="Edit_LeaveAddition" Mask="999:99" MaskType="Number" /></td>
            <td><asp:TextBox ID="Edit_LeaveAddition0" runat="server" Width="60px" /></td>
        </tr>
    </table>
    <asp:Label ID="lblError" runat="server" ForeColor="Red" />
    <br />
    <asp:Button ID="Btn_Save" runat="server" Text="ثبت" OnClick="Btn_Save_Click" />
    <asp:Button ID="Btn_SaveAll" runat="server" Text="ثبت برای همه مدیران" OnClick="Btn_SaveAll_Click" />
    ثبت برای همه بخش های مدیر :
    <asp:DropDownList ID="Edit_ManagerNo0" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Edit_ManagerNo0_SelectedIndexChanged" />
</asp:Content>
