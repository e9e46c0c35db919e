<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Substitute.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.UC.Substitute" %>
<table id="TBL_MSG" runat="server" visible="false">
    <tr>
        <td><asp:Image ID="Image1" runat="server" ImageUrl="~/images/alert.png" /></td>
        <td><asp:Label ID="lblConfirm" runat="server" /></td>
        <td><asp:Button ID="btn_okMSG" runat="server" Text="تایید" OnClick="btn_okMSG_Click" /></td>
    </tr>
</table>
<table>
    <tr id="trManager" runat="server">
        <td>مدیر</td>
        <td><asp:DropDownList ID="Edit_Managers" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Edit_Managers_SelectedIndexChanged" /></td>
    </tr>
    <tr>
        <td>جانشین</td>
        <td>
            <asp:TextBox ID="txtSearch" runat="server" />
            <asp:DropDownList ID="Edit_SEmp_No" runat="server" />
        </td>
    </tr>
    <tr>
        <td>از تاریخ</td>
        <td><uc:DatePicker ID="Edit_S_FDate" runat="server" /></td>
    </tr>
    <tr>
        <td>تا تاریخ</td>
        <td><uc:DatePicker ID="Edit_S_TDate" runat="server" /></td>
    </tr>
    <tr>
        <td colspan="2"><asp:CheckBox ID="chbAvtive" runat="server" Text="فعال" /></td>
    </tr>
    <tr>
        <td colspan="2">
            <asp:Button ID="BtnAdd" runat="server" Text="جدید" OnClick="BtnAdd_Click" />
            <asp:Button ID="BtnOk" runat="server" Text="ثبت" OnClick="BtnOk_Click" />
            <asp:Button ID="BtnCancel" runat="server" Text="انصراف" OnClick="BtnCancel_Click" />
            <asp:Label ID="lblErr" runat="server" />
        </td>
    </tr>
</table>
<table>
    <tr>
        <td>شماره پرسنلی</td>
        <td><asp:TextBox ID="EditEmpNo" runat="server" /></td>
        <td>نام</td>
        <td><asp:TextBox ID="EditEmName" runat="server" /></td>
        <td>نام خانوادگی</td>
        <td><asp:TextBox ID="EditEmFamily" runat="server" /></td>
        <td><asp:ImageButton ID="BtnSearchUnEmp" runat="server" AlternateText="جستجو" ImageUrl="~/images/search.png" OnClick="BtnSearchUnEmp_Click" /></td>
    </tr>
</table>
<zm:GridViewEx ID="GrdSubstitute" runat="server" AutoGenerateColumns="false" DataKeyNames="SubstituteID"
    OnDataSourceRequested="GrdSubstitute_DataSourceRequested" OnRowCommand="GrdSubstitute_RowCommand">
    <Columns>
        <asp:BoundField DataField="SubstituteEmpNo" HeaderText="شماره پرسنلی" />
        <asp:BoundField DataField="FullName" HeaderText="جانشین" />
        <asp:BoundField DataField="StartDate" HeaderText="از تاریخ" />
        <asp:BoundField DataField="EndDate" HeaderText="تا تاریخ" />
        <asp:TemplateField HeaderText="فعال">
            <ItemTemplate>
                <asp:LinkButton ID="BtnIsActive" runat="server" CommandName="IsActive"
                    CommandArgument='<%# Eval("SubstituteID") + ";" + Eval("SEC_NO") + ";" + Eval("IsActive") %>'
                    Text='<%# Convert.ToBoolean(Eval("IsActive")) ? "فعال" : "غیرفعال" %>' />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</zm:GridViewEx>
