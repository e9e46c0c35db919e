<%@ Page Title="تنظیمات سیستم" Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="Settings.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.Settings" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>تنظیمات سیستم</h3>
    <table>
        <tr>
            <td>نام سازمان</td>
            <td><asp:TextBox ID="EditCompany" runat="server" ReadOnly="true" /></td>
            <td>اطلاعات شرکت</td>
            <td><asp:TextBox ID="EditCompnayInfo" runat="server" ReadOnly="true" /></td>
        </tr>
        <tr>
            <td>دامنه</td>
            <td><asp:TextBox ID="EditDomain" runat="server" /></td>
            <td>فیلد شماره پرسنلی در دامنه</td>
            <td><asp:TextBox ID="EditDomainFieldEmpNO" runat="server" /></td>
        </tr>
        <tr>
            <td>فیلد مدیر در دامنه</td>
            <td><asp:TextBox ID="EditDomainFieldAdmin" runat="server" /></td>
            <td>تلرانس</td>
            <td>
                <asp:TextBox ID="EditTolerance" runat="server" />
                <ajaxToolkit:MaskedEditExtender ID="EditTolerance_MaskedEditExtender" runat="server" TargetControlID="EditTolerance" Mask="99:99:99" MaskType="Time" />
            </td>
        </tr>
        <tr>
            <td>محدودیت ماه برای نمایش تردد در کارتابل</td>
            <td>
                <asp:TextBox ID="EditLimitMonthShowDaily" runat="server" />
                <ajaxToolkit:MaskedEditExtender ID="EditLimitMonthShowDaily_MaskedEditExtender" runat="server" TargetControlID="EditLimitMonthShowDaily" Mask="999" MaskType="Number" />
            </td>
            <td>مدت انتظار تایید</td>
            <td>
                <asp:TextBox ID="EditRegisterTolerance" runat="server" />
                <ajaxToolkit:MaskedEditExtender ID="EditRegisterTolerance_MaskedEditExtender" runat="server" TargetControlID="EditRegisterTolerance" Mask="99:99:99" MaskType="Time" />
            </td>
        </tr>
        <tr>
            <td>آرم سازمان</td>
            <td colspan="3">
                <asp:Image ID="imgLogo" runat="server" Width="80" />
                <asp:FileUpload ID="FileUploadControl" runat="server" />
                <asp:Button ID="btnUploadLogo" runat="server" Text="ارسال آرم" OnClick="btnUploadLogo_Click" />
                <asp:Label ID="lblErrLogo" runat="server" />
            </td>
        </tr>
        <tr>
            <td>آرشیو</td>
            <td colspan="3">
                <asp:RadioButton ID="rbExpireDay" runat="server" GroupName="Archive" Text="روز از تاریخ جاری" AutoPostBack="true" OnCheckedChanged="rbExpireDay_CheckedChanged" />
                <asp:TextBox ID="EditExpireDay" runat="server" />
                <ajaxToolkit:MaskedEditExtender ID="EditExpireDay_MaskedEditExtender" runat="server" TargetControlID="EditExpireDay" Mask="999" MaskType="Number" />
                <br />
                <asp:RadioButton ID="rbMonthDay" runat="server" GroupName="Archive" Text="روز از دوره ماه" AutoPostBack="true" OnCheckedChanged="rbMonthDay_CheckedChanged" />
                <asp:TextBox ID="EditMonthDay" runat="server" />
                <ajaxToolkit:MaskedEditExtender ID="EditMonthDay_MaskedEditExtender" runat="server" TargetControlID="EditMonthDay" Mask="99" MaskType="Number" />
                <asp:Label ID="lblStartDay" runat="server" />
            </td>
        </tr>
        <tr>
            <td colspan="4">
                <asp:CheckBox ID="chbParallelApprove" runat="server" Text="تایید موازی" />
                <asp:CheckBox ID="Chb_IsInsertDataFile" runat="server" Text="ثبت در فایل تردد" />
                <asp:CheckBox ID="Chb_WFIsAttachment" runat="server" Text="پیوست درخواست" />
                <asp:CheckBox ID="Chb_WFIsChangeUserName" runat="server" Text="عدم تغییر نام کاربری توسط کاربر" />
            </td>
        </tr>
        <tr>
            <td colspan="4">
                <asp:CheckBox ID="Chb_WFRequestMandeControl" runat="server" Text="کنترل مانده مرخصی" AutoPostBack="true" OnCheckedChanged="Chb_WFRequestMandeControl_OnCheckedChanged" />
                <asp:Label ID="lblNegaMor" runat="server" />
                <div id="divMaxNegativeDuration" runat="server">
                    سقف مرخصی استحقاقی منفی بعد از درخواست ها
                    <asp:TextBox ID="Edit_MaxNegativeDuration" runat="server" />
                    <ajaxToolkit:MaskedEditExtender ID="Edit_MaxNegativeDuration_MaskedEditExtender" runat="server" TargetControlID="Edit_MaxNegativeDuration" Mask="999:99" MaskType="Number" />
                </div>
            </td>
        </tr>
        <tr>
            <td colspan="4">
                <asp:CheckBox ID="Chb_WFDifrenceRequest" runat="server" Text="درخواست مغایرت" />
                <asp:CheckBox ID="Chb_ShowRemainKardex" runat="server" Text="نمایش مانده کاردکس" />
            </td>
        </tr>
        <tr>
            <td colspan="4">
                <asp:Button ID="BtnSave" runat="server" Text="ثبت" OnClick="BtnSave_Click" />
                <asp:Label ID="lblErr" runat="server" />
            </td>
        </tr>
    </table>
    <h4>سقف مجوزهای روزانه</h4>
    <zm:GridViewEx ID="GrdDailyRequest" runat="server" AutoGenerateColumns="false" DataKeyNames="CARD_NO"
        OnDataSourceRequested="GrdDailyRequest_DataSourceRequested" OnRowEditing="GrdDailyRequest_RowEditing"
        OnRowCancelingEdit="GrdDailyRequest_RowCancelingEdit" OnRowUpdating="GrdDailyRequest_RowUpdating">
        <Columns>
            <asp:TemplateField HeaderText="کد">
                <ItemTemplate><asp:Label ID="lblCARD_NO" runat="server" Text='<%# Eval("CARD_NO") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="TITLE" HeaderText="عنوان" ReadOnly="true" />
            <asp:TemplateField HeaderText="سقف (روز)">
                <ItemTemplate><%# Eval("LimitValue") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="EditLimitDay" runat="server" Text='<%# Eval("LimitValue") %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:CommandField ShowEditButton="true" EditText="ویرایش" UpdateText="ثبت" CancelText="انصراف" />
        </Columns>
    </zm:GridViewEx>
    <h4>سقف مجوزهای ساعتی</h4>
    <zm:GridViewEx ID="GrdTimeRequest" runat="server" AutoGenerateColumns="false" DataKeyNames="CARD_NO"
        OnDataSourceRequested="GrdTimeRequest_DataSourceRequested" OnRowEditing="GrdTimeRequest_RowEditing"
        OnRowCancelingEdit="GrdTimeRequest_RowCancelingEdit" OnRowUpdating="GrdTimeRequest_RowUpdating"
        OnRowDataBound="GrdTimeRequest_RowDataBound">
        <Columns>
            <asp:TemplateField HeaderText="کد">
                <ItemTemplate><asp:Label ID="lblCARD_NO1" runat="server" Text='<%# Eval("CARD_NO") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="TITLE" HeaderText="عنوان" ReadOnly="true" />
            <asp:TemplateField HeaderText="سقف (دقیقه)">
                <ItemTemplate><%# Eval("LimitValue") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="EditLimitTime" runat="server" Text='<%# Eval("LimitValue") %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:CommandField ShowEditButton="true" EditText="ویرایش" UpdateText="ثبت" CancelText="انصراف" />
        </Columns>
    </zm:GridViewEx>
    <h4>بررسی مجدد درخواست های بلاتکلیف</h4>
    از تاریخ <uc:DatePicker ID="EditFromDate" runat="server" />
    <asp:Button ID="btnSaveRequest" runat="server" Text="بررسی و ثبت" OnClick="btnSaveRequest_Click" />
    <asp:Label ID="lblSaveRequest" runat="server" />
    <table>
        <tr>
            <td><asp:BulletedList ID="BulletedList1" runat="server" /></td>
            <td><asp:BulletedList ID="BulletedList2" runat="server" /></td>
        </tr>
    </table>
</asp:Content>
