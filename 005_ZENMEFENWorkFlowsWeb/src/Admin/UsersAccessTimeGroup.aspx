<%@ Page Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="UsersAccessTimeGroup.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.UsersAccessTimeGroup" Title="پرسنل گروه های زمان دسترسی" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    گروه :
    <asp:DropDownList ID="EditAccessTimeGroup" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditAccessTimeGroup_SelectedIndexChanged" />
    <asp:Label ID="LblGroupStatus" runat="server" />
    <asp:Label ID="LblDecTolerance" runat="server" />
    <asp:Label ID="LblIncTolerance" runat="server" />
    <table>
        <tr>
            <td>
            <table>
                <tr>
                <td>شماره کارت <asp:TextBox ID="EditEmNo" runat="server" Width="80px" /></td>
                <td>نام خانوادگی <asp:TextBox ID="EditEmFamily" runat="server" Width="80px" /></td>
                <td>نام <asp:TextBox ID="EditEmName" runat="server" Width="80px" /></td>
                <td>بخش <asp:TextBox ID="EditSection" runat="server" Width="80px" /></td>
                    <td><asp:ImageButton ID="BtnSearchEmp" runat="server" ImageUrl="~/images/search.png" AlternateText="جستجو" OnClick="BtnSearchEmp_Click" /></td>
                </tr>
            </table>
            <zm:GridViewEx ID="GrdFreeEmployees" runat="server" AutoGenerateColumns="false" AllowSorting="true" Caption="پرسنل خارج از گروه" OnDataSourceRequested="GrdFreeEmployees_DataSourceRequested">
                <Columns>
                    <asp:TemplateField>
                        <ItemTemplate>
                            <asp:CheckBox ID="chbSelect" runat="server" />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="EMP_NO" HeaderText="شماره کارت" SortExpression="EMP_NO" />
                    <asp:BoundField DataField="NAME" HeaderText="نام" SortExpression="NAME" />
                    <asp:BoundField DataField="FAMILY" HeaderText="نام خانوادگی" SortExpression="FAMILY" />
                    <asp:BoundField DataField="TITLE" HeaderText="بخش" SortExpression="TITLE" />
                </Columns>
            </zm:GridViewEx>
            </td>
            <td>
                <asp:ImageButton ID="btnAdd" runat="server" ImageUrl="~/images/add.png" AlternateText="افزودن" OnClick="btnAdd_Click" /><br />
                <asp:ImageButton ID="btnAddAll" runat="server" ImageUrl="~/images/addall.png" AlternateText="افزودن همه" OnClick="btnAddAll_Click" /><br />
                <asp:ImageButton ID="BtnDel" runat="server" ImageUrl="~/images/delete.png" AlternateText="حذف" OnClick="btnDel_Click" /><br />
                <asp:ImageButton ID="BtnDelAll" runat="server" ImageUrl="~/images/deleteall.png" AlternateText="حذف همه" OnClick="BtnDelAll_Click" />
            </td>
            <td>
            <table>
                <tr>
                <td>شماره کارت <asp:TextBox ID="EditEmNo0" runat="server" Width="80px" /></td>
                <td>نام خانوادگی <asp:TextBox ID="EditEmFamily0" runat="server" Width="80px" /></td>
                <td>نام <asp:TextBox ID="EditEmName0" runat="server" Width="80px" /></td>
                <td>بخش <asp:TextBox ID="EditSection0" runat="server" Width="80px" /></td>
                    <td><asp:ImageButton ID="BtnSearchEmp0" runat="server" ImageUrl="~/images/search.png" AlternateText="جستجو" OnClick="BtnSearchEmp0_Click" /></td>
                </tr>
            </table>
            <zm:GridViewEx ID="GrdUnFreeEmployees" runat="server" AutoGenerateColumns="false" AllowSorting="true" Caption="پرسنل گروه" OnDataSourceRequested="GrdUnFreeEmployees_DataSourceRequested">
                <Columns>
                    <asp:TemplateField>
                        <ItemTemplate>
                            <asp:CheckBox ID="chbSelect" runat="server" />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="EMP_NO" HeaderText="شماره کارت" SortExpression="EMP_NO" />
                    <asp:BoundField DataField="NAME" HeaderText="نام" SortExpression="NAME" />
                    <asp:BoundField DataField="FAMILY" HeaderText="نام خانوادگی" SortExpression="FAMILY" />
                    <asp:BoundField DataField="TITLE" HeaderText="بخش" SortExpression="TITLE" />
                </Columns>
            </zm:GridViewEx>
            </td>
        </tr>
    </table>
</asp:Content>
