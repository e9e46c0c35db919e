<%@ Page Title="تفویض اختیار" Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="Conferment.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.Conferment" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <table>
        <tr id="trManager" runat="server">
            <td>مدیر</td>
            <td><asp:DropDownList ID="Edit_Managers" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Edit_Managers_SelectedIndexChanged" /></td>
        </tr>
        <tr>
            <td>تفویض به</td>
            <td><asp:DropDownList ID="Edit_Emp_No" runat="server" /></td>
        </tr>
        <tr>
            <td>عملکرد</td>
            <td><asp:DropDownList ID="EditActions" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditActions_SelectedIndexChanged" /></td>
        </tr>
        <tr>
            <td>بخش</td>
            <td><asp:DropDownList ID="EditSections" runat="server" /></td>
        </tr>
        <tr>
            <td>از تاریخ</td>
            <td><uc:DatePicker ID="Edit_FDate" runat="server" /></td>
        </tr>
        <tr>
            <td>تا تاریخ</td>
            <td><uc:DatePicker ID="Edit_TDate" runat="server" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblPermit" runat="server" Text="مقدار:" /></td>
            <td>
                <asp:CheckBox ID="Edit_PermitValueBool" runat="server" />
                <asp:TextBox ID="Edit_PermitValue" runat="server" />
                <ajaxToolkit:MaskedEditExtender ID="Edit_PermitValue_MaskedEditExtender" runat="server" TargetControlID="Edit_PermitValue" Mask="999" MaskType="Number" />
            </td>
        </tr>
        <tr>
            <td colspan="2">
                <asp:Button ID="BtnAddRequest" runat="server" Text="جدید" OnClick="BtnAdd_Click" />
                <asp:Button ID="BtnOk" runat="server" Text="ثبت" OnClick="BtnOk_Click" />
                <asp:Label ID="lblErr" runat="server" />
            </td>
        </tr>
    </table>
    <table id="tblsearch" runat="server">
        <tr>
            <td>شماره پرسنلی</td>
            <td><asp:TextBox ID="EditEmNo" runat="server" /></td>
            <td>نام</td>
            <td><asp:TextBox ID="EditEmName" runat="server" /></td>
            <td>نام خانوادگی</td>
            <td><asp:TextBox ID="EditEmFamily" runat="server" /></td>
            <td>بخش</td>
            <td><asp:TextBox ID="EditSection" runat="server" /></td>
            <td>
                <asp:ImageButton ID="BtnSearchEmp" runat="server" AlternateText="جستجو" ImageUrl="~/images/search.png" OnClick="BtnSearchEmp_Click" />
                <asp:ImageButton ID="BtnRefresh" runat="server" AlternateText="بازخوانی" ImageUrl="~/images/refresh.png" OnClick="BtnRefresh_Click" />
            </td>
        </tr>
    </table>
    <zm:GridViewEx ID="GrdConferment" runat="server" AutoGenerateColumns="false" DataKeyNames="ActionID,SEC_NO,EMP_NO,PermitValue,StartDate,EndDate"
        OnDataSourceRequested="GrdConferment_DataSourceRequested" OnRowDataBound="GrdConferment_RowDataBound"
        OnRowCommand="GrdConferment_RowCommand" OnSelectedIndexChanged="GrdConferment_SelectedIndexChanged">
        <Columns>
            <asp:CommandField ShowSelectButton="true" SelectText="انتخاب" />
            <asp:BoundField DataField="EMP_NO" HeaderText="شماره پرسنلی" />
            <asp:BoundField DataField="NAME" HeaderText="نام" />
            <asp:BoundField DataField="FAMILY" HeaderText="نام خانوادگی" />
            <asp:BoundField DataField="TITLE" HeaderText="بخش" />
            <asp:BoundField DataField="Fdesc" HeaderText="عملکرد" />
            <asp:BoundField DataField="PermitValue" HeaderText="مقدار" />
            <asp:BoundField DataField="StartDate" HeaderText="از تاریخ" />
            <asp:BoundField DataField="EndDate" HeaderText="تا تاریخ" />
            <asp:TemplateField HeaderText="ابطال">
                <ItemTemplate>
                    <asp:Button ID="BtnIsDelete" runat="server" CommandName="IsDelete"
                        CommandArgument='<%# Eval("EMP_NO") + ";" + Eval("SEC_NO") + ";" + Eval("ActionID") + ";" + Eval("PermitValue") + ";" + Eval("IsDelete") %>' />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </zm:GridViewEx>
</asp:Content>
