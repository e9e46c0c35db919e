<%@ Page Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="SetAccessManager.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.SetAccessManager" Title="چارت سازمانی" %>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Panel ID="PanMain" runat="server">
        <table>
            <tr>
                <td>
                    <asp:TreeView ID="TRVOrgChart" runat="server" OnSelectedNodeChanged="TRVOrgChart_SelectedNodeChanged" />
                </td>
                <td>
                    <zm:GridViewEx ID="GrdSection" runat="server" AutoGenerateColumns="false" DataKeyNames="SEC_NO"
                        OnDataSourceRequested="GrdSection_DataSourceRequested" OnRowEditing="GrdSection_RowEditing"
                        OnRowUpdating="GrdSection_RowUpdating" OnRowCancelingEdit="GrdSection_RowCancelingEdit">
                        <Columns>
                            <asp:BoundField DataField="SEC_NO" HeaderText="کد بخش" ReadOnly="true" />
                            <asp:TemplateField HeaderText="عنوان بخش">
                                <ItemTemplate>
                                    <asp:Label ID="lblTitle" runat="server" Text='<%# Eval("TITLE") %>' />
                                </ItemTemplate>
                            </asp:TemplateField>
                            <asp:CommandField ShowEditButton="true" EditText="ویرایش" UpdateText="ثبت" CancelText="انصراف" />
                        </Columns>
                    </zm:GridViewEx>
                </td>
            </tr>
        </table>
    </asp:Panel>
</asp:Content>
