<%@ Page Title="اطلاعات پایه" Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="BaseInfo.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.BaseInfo" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>وسایل تردد</h3>
    <table>
        <tr>
            <td>عنوان</td>
            <td>
                <asp:TextBox ID="EditBaseValue" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="EditBaseValue"
                    EnableClientScript="false" Display="Dynamic" ErrorMessage="عنوان را وارد نمایید" />
            </td>
        </tr>
        <tr>
            <td>کد</td>
            <td>
                <asp:TextBox ID="EditBaseCode" runat="server" />
                <ajaxToolkit:MaskedEditExtender ID="EditBaseCode_MaskedEditExtender" runat="server" TargetControlID="EditBaseCode" Mask="9999" MaskType="Number" />
            </td>
        </tr>
        <tr>
            <td colspan="2">
                <asp:Button ID="BtnSave" runat="server" Text="ثبت اطلاعات" OnClick="BtnSave_Click" />
                <asp:Button ID="BtnDelete" runat="server" Text="حذف" OnClick="BtnDelete_Click" CausesValidation="false" />
                <asp:Button ID="BtnCancel" runat="server" Text="انصراف" OnClick="BtnCancel_Click" CausesValidation="false" />
                <asp:Label ID="lblErr" runat="server" />
            </td>
        </tr>
    </table>
    <zm:GridViewEx ID="GrdBaseInfo" runat="server" AutoGenerateColumns="false" DataKeyNames="BaseId,BaseCode,BaseValue"
        OnDataSourceRequested="GrdBaseInfo_DataSourceRequested" OnSelectedIndexChanged="GrdBaseInfo_SelectedIndexChanged">
        <Columns>
            <asp:CommandField ShowSelectButton="true" SelectText="انتخاب" />
            <asp:BoundField DataField="BaseCode" HeaderText="کد" />
            <asp:BoundField DataField="BaseValue" HeaderText="عنوان" />
        </Columns>
    </zm:GridViewEx>
</asp:Content>
