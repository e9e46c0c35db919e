<%@ Page Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="AccessTimeGroup.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.AccessTimeGroup" Title="گروه های زمان دسترسی" %>
<%@ Register Src="~/Admin/UC/UserAccessTime.ascx" TagPrefix="uc" TagName="UserAccessTime" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:ImageButton ID="ImageButton1" runat="server" ImageUrl="~/images/clock.png" AlternateText="گروه های زمان دسترسی" Enabled="false" />
    <asp:ImageButton ID="BtnAddGroup" runat="server" ImageUrl="~/images/add.png" AlternateText="گروه جدید" CausesValidation="false" OnClick="BtnAddGroup_Click" />
    <table id="tblInsertData" runat="server" visible="false">
        <tr>
            <td>نام گروه :</td>
            <td>
                <asp:TextBox ID="EditGroupName" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="EditGroupName" ErrorMessage="نام گروه را وارد نمایید" Text="*" />
            </td>
        </tr>
        <tr>
            <td>نوع بازه :</td>
            <td>
                <asp:DropDownList ID="EditGroupStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditGroupStatus_SelectedIndexChanged">
                    <asp:ListItem Value="0" Text="آزاد" />
                    <asp:ListItem Value="1" Text="تحت شیفت" />
                    <asp:ListItem Value="2" Text="آزاد با محدوده زمانی" />
                    <asp:ListItem Value="3" Text="تحت شیفت دورکاری" />
                </asp:DropDownList>
            </td>
        </tr>
        <tr>
            <td colspan="2">
                <table id="TblShiftTolerance" runat="server" visible="false">
                    <tr>
                        <td id="tdDecTolerance" runat="server">مدت مجاز قبل از شیفت :</td>
                        <td>
                            <asp:TextBox ID="EditDecTolerance" runat="server" Width="50px" />
                            <ajaxToolkit:MaskedEditExtender ID="EditDecTolerance_MaskedEditExtender" runat="server" TargetControlID="EditDecTolerance" Mask="99:99" MaskType="Time" />
                            <ajaxToolkit:MaskedEditValidator ID="MaskedEditDecTolerance" runat="server" ControlToValidate="EditDecTolerance" ControlExtender="EditDecTolerance_MaskedEditExtender" InvalidValueMessage="زمان نامعتبر" Text="*" />
                        </td>
                    </tr>
                    <tr>
                        <td id="tdIncTolerance" runat="server">مدت مجاز بعد از شیفت :</td>
                        <td>
                            <asp:TextBox ID="EditIncTolerance" runat="server" Width="50px" />
                            <ajaxToolkit:MaskedEditExtender ID="EditIncTolerance_MaskedEditExtender" runat="server" TargetControlID="EditIncTolerance" Mask="99:99" MaskType="Time" />
                            <ajaxToolkit:MaskedEditValidator ID="MaskedEditIncTolerance" runat="server" ControlToValidate="EditIncTolerance" ControlExtender="EditIncTolerance_MaskedEditExtender" InvalidValueMessage="زمان نامعتبر" Text="*" />
                        </td>
                    </tr>
                </table>
                <div id="DivUserAccessTime" runat="server" visible="false">
                    <uc:UserAccessTime ID="UserAccessTime1" runat="server" />
                </div>
            </td>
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
    <zm:GridViewEx ID="GrdAccessTimeGroup" runat="server" AutoGenerateColumns="false" AllowSorting="true"
        DataKeyNames="AccessTimeGroupID,GroupName,GroupStatus,IncTolerance,DecTolerance"
        OnDataSourceRequested="GrdAccessTimeGroup_DataSourceRequested" OnSelectedIndexChanged="GrdAccessTimeGroup_SelectedIndexChanged">
        <Columns>
            <asp:CommandField ShowSelectButton="true" SelectText="انتخاب" />
            <asp:BoundField DataField="AccessTimeGroupID" HeaderText="کد" SortExpression="AccessTimeGroupID" />
            <asp:BoundField DataField="GroupName" HeaderText="نام گروه" SortExpression="GroupName" />
            <asp:BoundField DataField="GroupStatus" HeaderText="نوع بازه" SortExpression="GroupStatus" />
        </Columns>
    </zm:GridViewEx>
</asp:Content>
