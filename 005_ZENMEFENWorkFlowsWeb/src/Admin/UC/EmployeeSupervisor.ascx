<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="EmployeeSupervisor.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.UC.EmployeeSupervisor" %>
سرپرست : <asp:DropDownList ID="EditSupervisor" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditSupervisor_SelectedIndexChanged" />
<table>
    <tr>
        <td>شماره کارت <asp:TextBox ID="EditEmpNo" runat="server" Width="80px" /></td>
        <td>نام خانوادگی <asp:TextBox ID="EditEmFamily" runat="server" Width="80px" /></td>
        <td>نام <asp:TextBox ID="EditEmName" runat="server" Width="80px" /></td>
        <td>بخش <asp:TextBox ID="EditEmSection" runat="server" Width="80px" /></td>
        <td><asp:ImageButton ID="BtnSearchUnEmp" runat="server" ImageUrl="~/images/search.png" AlternateText="جستجو" OnClick="BtnSearchUnEmp_Click" /></td>
    </tr>
</table>
<table>
    <tr>
        <td>شماره کارت <asp:TextBox ID="EditEmpNo1" runat="server" Width="80px" /></td>
        <td>نام خانوادگی <asp:TextBox ID="EditEmFamily1" runat="server" Width="80px" /></td>
        <td>نام <asp:TextBox ID="EditEmName1" runat="server" Width="80px" /></td>
        <td>بخش <asp:TextBox ID="EditEmSection1" runat="server" Width="80px" /></td>
        <td><asp:ImageButton ID="BtnSearchEmp" runat="server" ImageUrl="~/images/search.png" AlternateText="جستجو" OnClick="BtnSearchEmp_Click" /></td>
    </tr>
</table>
<zm:GridViewEx ID="GrdEmployees" runat="server" AutoGenerateColumns="false" AllowSorting="true" Caption="پرسنل انتخاب نشده" OnDataSourceRequested="GrdEmployees_DataSourceRequested">
    <Columns>
        <asp:TemplateField>
            <ItemTemplate>
                <asp:CheckBox ID="chbSelect" runat="server" />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="EMP_NO" HeaderText="شماره کارت" SortExpression="EMP_NO" />
        <asp:BoundField DataField="FullName" HeaderText="نام و نام خانوادگی" SortExpression="FullName" />
        <asp:BoundField DataField="TITLE" HeaderText="بخش" SortExpression="TITLE" />
    </Columns>
</zm:GridViewEx>
<asp:ImageButton ID="btnAdd" runat="server" ImageUrl="~/images/add.png" AlternateText="افزودن" OnClick="btnAdd_Click" />
<asp:ImageButton ID="BtnDel" runat="server" ImageUrl="~/images/delete.png" AlternateText="حذف" OnClick="btnDel_Click" />
<zm:GridViewEx ID="GrdSelectedEmployees" runat="server" AutoGenerateColumns="false" AllowSorting="true" Caption="پرسنل انتخاب شده" OnDataSourceRequested="GrdSelectedEmployees_DataSourceRequested">
    <Columns>
        <asp:TemplateField>
            <ItemTemplate>
                <asp:CheckBox ID="chbSelect" runat="server" />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="FullName" HeaderText="نام و نام خانوادگی" SortExpression="FullName" />
        <asp:BoundField DataField="SECTIONS" HeaderText="بخش" SortExpression="SECTIONS" />
        <asp:BoundField DataField="EMP_NO" HeaderText="شماره کارت" SortExpression="EMP_NO" />
    </Columns>
</zm:GridViewEx>
