<%@ Page Title="تایید موازی" Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="ManageParallelApprove.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.ManageParallelApprove" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>تعریف کارشناس تایید موازی</h3>
    <div id="PnlprogrammaticPopup" runat="server">
        <asp:Panel ID="Panel6" runat="server">
            <asp:Panel ID="Panel7" runat="server">
                <asp:ImageButton ID="BtnExit" runat="server" AlternateText="بستن" OnClick="BtnExit_Click" />
            </asp:Panel>
            <asp:Panel ID="panSearchEmployee" runat="server">
                <uc:SearchEmp ID="UC_SearchEmp1" runat="server" />
            </asp:Panel>
        </asp:Panel>
    </div>
    <asp:RadioButtonList ID="rblAccessDomain" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rblAccessDomain_SelectedIndexChanged">
        <asp:ListItem Value="0" Text="بر اساس مجوز" Selected="True" />
        <asp:ListItem Value="1" Text="بر اساس واحد" />
    </asp:RadioButtonList>
    <div id="divParallelForCards" runat="server">
        <table>
            <tr>
                <td>مجوز</td>
                <td>
                    <asp:DropDownList ID="cmbCards" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbCards_SelectedIndexChanged" />
                    <asp:Label ID="lblUp" runat="server" Text="بالاتر از" />
                    <asp:TextBox ID="EditLimitDuration" runat="server" Width="40" />
                    <ajaxToolkit:MaskedEditExtender ID="EditLimitDuration_MaskedEditExtender" runat="server" TargetControlID="EditLimitDuration" Mask="999" MaskType="Number" />
                    <asp:Label ID="lblRequire" runat="server" />
                </td>
            </tr>
            <tr>
                <td>کارشناس</td>
                <td>
                    <asp:DropDownList ID="cmbEmployee" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbEmployee_SelectedIndexChanged" />
                    <asp:Button ID="showModalPopup" runat="server" Text="..." OnClick="showModalPopupServerOperatorButton_Click" />
                </td>
            </tr>
            <tr>
                <td>واحد</td>
                <td><asp:DropDownList ID="cmbSection" runat="server" /></td>
            </tr>
            <tr>
                <td>از تاریخ</td>
                <td><uc:DatePicker ID="EditFromDate" runat="server" /></td>
            </tr>
            <tr>
                <td colspan="2">
                    <asp:Button ID="btnSaveForCards" runat="server" Text="ثبت" OnClick="btnSaveForCards_Click" />
                    <asp:Label ID="lblError" runat="server" />
                </td>
            </tr>
        </table>
        <zm:GridViewEx ID="GrdParallelApprove" runat="server" AutoGenerateColumns="false"
            DataKeyNames="CardNo,SecNo,EmpNo,LimitDuration,DateModified,FullName"
            OnDataSourceRequested="GrdParallelApprove_DataSourceRequested" OnSelectedIndexChanged="GrdParallelApprove_SelectedIndexChanged"
            OnRowDeleting="GrdParallelApprove_RowDeleting">
            <Columns>
                <asp:CommandField ShowSelectButton="true" SelectText="انتخاب" />
                <asp:BoundField DataField="TITLE" HeaderText="مجوز" />
                <asp:BoundField DataField="Section" HeaderText="واحد" />
                <asp:BoundField DataField="EmpNo" HeaderText="شماره" />
                <asp:BoundField DataField="FullName" HeaderText="کارشناس" />
                <asp:BoundField DataField="LimitDuration" HeaderText="سقف" />
                <asp:CommandField ShowDeleteButton="true" DeleteText="حذف" />
            </Columns>
        </zm:GridViewEx>
    </div>
    <div id="divParallelForSection" runat="server">
        <table>
            <tr>
                <td>واحد</td>
                <td><asp:DropDownList ID="ddlSection" runat="server" /></td>
            </tr>
            <tr>
                <td>کارشناس</td>
                <td>
                    <asp:DropDownList ID="ddlEmpNo" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlEmpNo_SelectedIndexChanged" />
                    <asp:Button ID="btnSelectEmpForSection" runat="server" Text="..." OnClick="btnSelectEmpForSection_Click" />
                </td>
            </tr>
            <tr>
                <td>از تاریخ</td>
                <td><uc:DatePicker ID="EditFromDateSection" runat="server" /></td>
            </tr>
            <tr>
                <td colspan="2">
                    <asp:Button ID="btnSaveSectionParallelApprove" runat="server" Text="ثبت" OnClick="btnSaveSectionParallelApprove_Click" />
                    <asp:Label ID="lblError2" runat="server" />
                </td>
            </tr>
        </table>
        <zm:GridViewEx ID="grdSectionParallelApprove" runat="server" AutoGenerateColumns="false"
            DataKeyNames="Sec_No,WF_ParallelApproveEmp_No,WF_ParallelApproveStartDate,FullName"
            OnDataSourceRequested="grdSectionParallelApprove_DataSourceRequested" OnSelectedIndexChanged="grdSectionParallelApprove_SelectedIndexChanged"
            OnRowDeleting="grdSectionParallelApprove_RowDeleting">
            <Columns>
                <asp:CommandField ShowSelectButton="true" SelectText="انتخاب" />
                <asp:BoundField DataField="TITLE" HeaderText="واحد" />
                <asp:BoundField DataField="WF_ParallelApproveEmp_No" HeaderText="شماره" />
                <asp:BoundField DataField="FullName" HeaderText="کارشناس" />
                <asp:BoundField DataField="WF_ParallelApproveStartDateFa" HeaderText="از تاریخ" />
                <asp:CommandField ShowDeleteButton="true" DeleteText="حذف" />
            </Columns>
        </zm:GridViewEx>
    </div>
</asp:Content>
