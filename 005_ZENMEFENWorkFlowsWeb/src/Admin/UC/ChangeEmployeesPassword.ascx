<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ChangeEmployeesPassword.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.UC.ChangeEmployeesPassword" %>
<h3>تغییر نام کاربری و رمز عبور پرسنل</h3>
<div id="Div_ChangePass" runat="server">
    <uc:ChangePass ID="ChangePass1" runat="server" OnCancelUserControl="ChangePass1_CancelUserControl" />
</div>
<table>
    <tr>
        <td>شماره پرسنلی</td>
        <td><asp:TextBox ID="EditEmpNo" runat="server" /></td>
        <td>نام</td>
        <td><asp:TextBox ID="EditEmpName" runat="server" /></td>
        <td>نام خانوادگی</td>
        <td><asp:TextBox ID="EditEmpFamily" runat="server" /></td>
        <td>واحد</td>
        <td><asp:TextBox ID="EditSection" runat="server" /></td>
        <td><asp:ImageButton ID="BtnSearchEmp" runat="server" AlternateText="جستجو" OnClick="BtnSearchEmp_Click" /></td>
    </tr>
</table>
<zm:GridViewEx ID="GrdEmployee" runat="server" AutoGenerateColumns="false" DataKeyNames="EMP_NO"
    OnDataSourceRequested="GrdEmployee_DataSourceRequested">
    <Columns>
        <asp:BoundField DataField="EMP_NO" HeaderText="شماره" />
        <asp:BoundField DataField="PERS_NO" HeaderText="شماره پرسنلی" />
        <asp:BoundField DataField="NAME" HeaderText="نام" />
        <asp:BoundField DataField="FAMILY" HeaderText="نام خانوادگی" />
        <asp:BoundField DataField="SECTIONS" HeaderText="واحد" />
        <asp:BoundField DataField="WFUserName" HeaderText="نام کاربری" />
        <asp:TemplateField>
            <ItemTemplate>
                <asp:Button ID="BtnOk" runat="server" Text="تغییر رمز" OnClick="BtnOk_Click"
                    ToolTip='<%# "شماره:" + Eval("EMP_NO") + "*کد کاربری:" + Eval("WFUserName") + "*نام:" + Eval("NAME") + "*نام خانوادگی:" + Eval("FAMILY") %>' />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</zm:GridViewEx>
<asp:Label ID="lblMsg" runat="server" Visible="false" />
<div>
    <asp:CheckBox ID="chbSetOnlyNull" runat="server" Text="فقط پرسنل بدون نام کاربری" />
    <asp:Button ID="btnSetPassword" runat="server" Text="نام کاربری و رمز = شماره کارت" OnClick="btnSetPassword_Click" />
    <asp:Button ID="btnSetPasswordByPersNo" runat="server" Text="نام کاربری و رمز = شماره پرسنلی" OnClick="btnSetPasswordByPersNo_Click" />
    <asp:Button ID="btnRemoveAllUsername" runat="server" Text="حذف همه نام های کاربری" OnClick="btnRemoveAllUsername_Click" />
</div>
