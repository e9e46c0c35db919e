<%@ Page Title="کارتابل ویژه" Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="SetEmpEmgr.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.SetEmpEmgr" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>تعیین مدیر کارتابل ویژه</h3>
    <div id="PnlprogrammaticPopup" runat="server">
        <asp:ImageButton ID="BtnExit" runat="server" AlternateText="بستن" OnClick="BtnExit_Click" />
        <uc:SearchEmp ID="UC_SearchEmp1" runat="server" />
    </div>
    <table>
        <tr>
            <td>مدیر</td>
            <td>
                <asp:DropDownList ID="EditManagers" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditManagers_SelectedIndexChanged" />
                <asp:Button ID="showModalPopup" runat="server" Text="..." OnClick="showModalPopupServerOperatorButton_Click" />
            </td>
        </tr>
        <tr>
            <td>سقف مرخصی</td>
            <td>
                <asp:TextBox ID="Edit_Leave" runat="server" />
                <ajaxToolkit:MaskedEditExtender ID="Edit_Leave_MaskedEditExtender" runat="server" TargetControlID="Edit_Leave" Mask="999" MaskType="Number" />
                سقف ماموریت
                <asp:TextBox ID="Edit_Duty" runat="server" />
                <ajaxToolkit:MaskedEditExtender ID="Edit_Duty_MaskedEditExtender" runat="server" TargetControlID="Edit_Duty" Mask="999" MaskType="Number" />
                سقف مرخصی ساعتی
                <asp:TextBox ID="Edit_LeaveOut" runat="server" />
                <ajaxToolkit:MaskedEditExtender ID="Edit_LeaveOut_MaskedEditExtender" runat="server" TargetControlID="Edit_LeaveOut" Mask="999" MaskType="Number" />
            </td>
        </tr>
    </table>
    <div>
        مدیر فعلی <asp:DropDownList ID="EditEmpEmgr" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditEmpEmgr_SelectedIndexChanged" />
        واحد <asp:DropDownList ID="EditSection" runat="server" />
        شماره <asp:TextBox ID="EditEmNo" runat="server" />
        نام <asp:TextBox ID="EditEmName" runat="server" />
        نام خانوادگی <asp:TextBox ID="EditEmFamily" runat="server" />
        <asp:ImageButton ID="BtnSearchEmp" runat="server" AlternateText="جستجو" OnClick="BtnSearchEmp_Click" />
    </div>
    <zm:GridViewEx ID="GrdSeletableEmployees" runat="server" AutoGenerateColumns="false" PageSize="10" DataKeyNames="EMP_NO"
        OnDataSourceRequested="GrdSeletableEmployees_DataSourceRequested" OnRowDataBound="GrdSeletableEmployees_RowDataBound"
        OnRowEditing="GrdSeletableEmployees_RowEditing" OnRowCancelingEdit="GrdSeletableEmployees_RowCancelingEdit"
        OnRowUpdating="GrdSeletableEmployees_RowUpdating">
        <Columns>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:CheckBox ID="chbSelect" runat="server" />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="شماره">
                <ItemTemplate>
                    <asp:Label ID="LblEmpNo" runat="server" Text='<%# Eval("EMP_NO") %>' />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="NAME" HeaderText="نام" ReadOnly="true" />
            <asp:BoundField DataField="FAMILY" HeaderText="نام خانوادگی" ReadOnly="true" />
            <asp:BoundField DataField="TITLE" HeaderText="واحد" ReadOnly="true" />
            <asp:TemplateField HeaderText="سقف مرخصی / مرخصی ساعتی / ماموریت">
                <EditItemTemplate>
                    <asp:TextBox ID="txtLEAVE" runat="server" Width="40" />
                    <asp:TextBox ID="txtLeaveOut" runat="server" Width="40" />
                    <asp:TextBox ID="txtDUTY" runat="server" Width="40" />
                </EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="مدیر">
                <ItemTemplate>
                    <asp:Label ID="lblEmpMngr" runat="server" Text='<%# Eval("EmpMngr") %>' />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:CommandField ShowEditButton="true" EditText="ویرایش" UpdateText="ثبت" CancelText="انصراف" />
        </Columns>
    </zm:GridViewEx>
    <uc:Pager ID="custPager" runat="server" />
    <div>
        <asp:ImageButton ID="BtnSave" runat="server" AlternateText="ثبت انتخاب شده ها" OnClick="BtnSave_Click" />
        <asp:ImageButton ID="BtnSaveAll" runat="server" AlternateText="ثبت برای همه" OnClick="BtnSaveAll_Click" />
        <asp:ImageButton ID="BtnDelete" runat="server" AlternateText="حذف انتخاب شده ها" OnClick="BtnDelete_Click" />
        <asp:ImageButton ID="BtnDeleteAll" runat="server" AlternateText="حذف همه" OnClick="BtnDeleteAll_Click" />
    </div>
</asp:Content>
