<%@ Page Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="ManageNews.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.ManageNews" Title="مدیریت اخبار" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:ImageButton ID="BtnAdd" runat="server" ImageUrl="~/images/add.png" AlternateText="خبر جدید" CausesValidation="false" OnClick="BtnAdd_Click" />
    <table id="tblInsertData" runat="server" visible="false">
        <tr>
            <td>عنوان :</td>
            <td>
                <asp:TextBox ID="EditLead" runat="server" Width="300px" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="EditLead" ErrorMessage="عنوان خبر را وارد نمایید" Text="*" />
            </td>
        </tr>
        <tr>
            <td>متن خبر :</td>
            <td>
                <asp:TextBox ID="EditNewsValue" runat="server" TextMode="MultiLine" Rows="5" Width="300px" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="EditNewsValue" ErrorMessage="متن خبر را وارد نمایید" Text="*" />
            </td>
        </tr>
        <tr>
            <td>از تاریخ :</td>
            <td><uc:DatePicker ID="EditStartDate" runat="server" /></td>
        </tr>
        <tr>
            <td>تا تاریخ :</td>
            <td><uc:DatePicker ID="EditEndDate" runat="server" /></td>
        </tr>
        <tr>
            <td></td>
            <td><asp:CheckBox ID="EditIsActive" runat="server" Text="فعال" /></td>
        </tr>
        <tr>
            <td colspan="2">
                <asp:Label ID="lblErr" runat="server" ForeColor="Red" Visible="false" />
                <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
                <asp:Button ID="BtnSave" runat="server" Text="ثبت" OnClick="BtnSave_Click" />
                <asp:Button ID="BtnDelete" runat="server" Text="حذف" CausesValidation="false" OnClick="BtnDelete_Click" />
                <asp:Button ID="BtnCancel" runat="server" Text="انصراف" CausesValidation="false" OnClick="BtnCancel_Click" />
            </td>
        </tr>
    </table>
    <zm:GridViewEx ID="GrdNews" runat="server" AutoGenerateColumns="false" AllowSorting="true"
        DataKeyNames="NewsId,Lead,News,StartDate,EndDate,IsActive"
        OnDataSourceRequested="GrdNews_DataSourceRequested" OnSelectedIndexChanged="GrdNews_SelectedIndexChanged">
        <Columns>
            <asp:CommandField ShowSelectButton="true" SelectText="انتخاب" />
            <asp:BoundField DataField="Lead" HeaderText="عنوان" SortExpression="Lead" />
            <asp:BoundField DataField="StartDateFa" HeaderText="از تاریخ" SortExpression="StartDate" />
            <asp:BoundField DataField="EndDateFa" HeaderText="تا تاریخ" SortExpression="EndDate" />
            <asp:BoundField DataField="Active" HeaderText="وضعیت" SortExpression="IsActive" />
        </Columns>
    </zm:GridViewEx>
</asp:Content>
