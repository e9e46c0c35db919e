<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="InsertWarden.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.UC.InsertWarden" %>
<table>
    <tr>
        <td>شماره کارت <asp:TextBox ID="EditEmNo" runat="server" Width="80px" /></td>
        <td>نام خانوادگی <asp:TextBox ID="EditEmFamily" runat="server" Width="80px" /></td>
        <td>نام <asp:TextBox ID="EditEmName" runat="server" Width="80px" /></td>
        <td><asp:ImageButton ID="BtnSearchEmp" runat="server" ImageUrl="~/images/search.png" AlternateText="جستجو" OnClick="BtnSearchEmp_Click" /></td>
    </tr>
</table>
<table>
    <tr>
        <td>شماره کارت <asp:TextBox ID="EditWardenNo" runat="server" Width="80px" /></td>
        <td>نام خانوادگی <asp:TextBox ID="EditWardenFamily" runat="server" Width="80px" /></td>
        <td>نام <asp:TextBox ID="EditWardenName" runat="server" Width="80px" /></td>
        <td><asp:ImageButton ID="BtnSearchSupervisor" runat="server" ImageUrl="~/images/search.png" AlternateText="جستجو" OnClick="BtnSearchSupervisor_Click" /></td>
    </tr>
</table>
<zm:GridViewEx ID="GrdEmployee" runat="server" AutoGenerateColumns="false" AllowSorting="true" Caption="پرسنل" OnDataSourceRequested="GrdEmployee_DataSourceRequested">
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
<asp:ImageButton ID="btnDel" runat="server" ImageUrl="~/images/delete.png" AlternateText="حذف" OnClick="btnDel_Click" />
<zm:GridViewEx ID="GrdWarden" runat="server" AutoGenerateColumns="false" AllowSorting="true" Caption="نگهبانان" OnDataSourceRequested="GrdSupervisor_DataSourceRequested">
    <Columns>
        <asp:TemplateField>
            <ItemTemplate>
                <asp:CheckBox ID="chbSelect" runat="server" />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="شماره کارت" SortExpression="EMP_NO">
            <ItemTemplate>
                <asp:Label ID="lblEmpNo" runat="server" Text='<%# Eval("EMP_NO") %>' />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="FullName" HeaderText="نام و نام خانوادگی" SortExpression="FullName" />
        <asp:BoundField DataField="TITLE" HeaderText="بخش" SortExpression="TITLE" />
    </Columns>
</zm:GridViewEx>
