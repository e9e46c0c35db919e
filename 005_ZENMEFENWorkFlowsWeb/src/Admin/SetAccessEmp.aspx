<%@ Page Title="دسترسی پرسنل به درخواست ها" Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="SetAccessEmp.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.SetAccessEmp" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>دسترسی پرسنل به درخواست ها</h3>
    درخواست <asp:DropDownList ID="EditActions" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditActions_SelectedIndexChanged" />
    <table>
        <tr>
            <td>
                <b>فاقد دسترسی</b>
                <div>
                    نام <asp:TextBox ID="EditEmName" runat="server" />
                    شماره <asp:TextBox ID="EditEmNo" runat="server" />
                    نام خانوادگی <asp:TextBox ID="EditEmFamily" runat="server" />
                    واحد <asp:TextBox ID="EditSection" runat="server" />
                    <asp:ImageButton ID="BtnSearchEmp" runat="server" AlternateText="جستجو" OnClick="BtnSearchEmp_Click" />
                </div>
                <zm:GridViewEx ID="GrdFreeEmployees" runat="server" AutoGenerateColumns="false" DataKeyNames="EMP_NO"
                    OnDataSourceRequested="GrdFreeEmployees_DataSourceRequested">
                    <Columns>
                        <asp:TemplateField>
                            <ItemTemplate>
                                <asp:CheckBox ID="chbSelect" runat="server" />
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:BoundField DataField="EMP_NO" HeaderText="شماره" />
                        <asp:BoundField DataField="NAME" HeaderText="نام" />
                        <asp:BoundField DataField="FAMILY" HeaderText="نام خانوادگی" />
                        <asp:BoundField DataField="TITLE" HeaderText="واحد" />
                    </Columns>
                </zm:GridViewEx>
            </td>
            <td>
                <asp:ImageButton ID="btnAdd" runat="server" AlternateText="افزودن انتخاب شده ها" OnClick="btnAdd_Click" /><br />
                <asp:ImageButton ID="btnAddAll" runat="server" AlternateText="افزودن همه" OnClick="btnAddAll_Click" /><br />
                <asp:ImageButton ID="BtnDel" runat="server" AlternateText="حذف انتخاب شده ها" OnClick="btnDel_Click" /><br />
                <asp:ImageButton ID="BtnDelAll" runat="server" AlternateText="حذف همه" OnClick="BtnDelAll_Click" />
            </td>
            <td>
                <b>دارای دسترسی</b>
                <div>
                    نام <asp:TextBox ID="EditEmName0" runat="server" />
                    شماره <asp:TextBox ID="EditEmNo0" runat="server" />
                    نام خانوادگی <asp:TextBox ID="EditEmFamily0" runat="server" />
                    واحد <asp:TextBox ID="EditSection0" runat="server" />
                    <asp:ImageButton ID="BtnSearchEmp0" runat="server" AlternateText="جستجو" OnClick="BtnSearchEmp0_Click" />
                </div>
                <zm:GridViewEx ID="GrdUnFreeEmployees" runat="server" AutoGenerateColumns="false" DataKeyNames="EMP_NO"
                    OnDataSourceRequested="GrdUnFreeEmployees_DataSourceRequested">
                    <Columns>
                        <asp:TemplateField>
                            <ItemTemplate>
                                <asp:CheckBox ID="chbSelect" runat="server" />
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:BoundField DataField="EMP_NO" HeaderText="شماره" />
                        <asp:BoundField DataField="NAME" HeaderText="نام" />
                        <asp:BoundField DataField="FAMILY" HeaderText="نام خانوادگی" />
                        <asp:BoundField DataField="TITLE" HeaderText="واحد" />
                    </Columns>
                </zm:GridViewEx>
            </td>
        </tr>
    </table>
</asp:Content>
