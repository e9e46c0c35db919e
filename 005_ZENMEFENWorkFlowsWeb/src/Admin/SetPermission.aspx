<%@ Page Title="تنظیم مجوزها" Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="SetPermission.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.SetPermission" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>تنظیم مجوز درخواست ها</h3>
    <zm:GridViewEx ID="GrdAction" runat="server" AutoGenerateColumns="false" DataKeyNames="ActionId"
        OnDataSourceRequested="GrdAction_DataSourceRequested" OnRowEditing="GrdAction_RowEditing"
        OnRowCancelingEdit="GrdAction_RowCancelingEdit" OnRowUpdating="GrdAction_RowUpdating">
        <Columns>
            <asp:TemplateField HeaderText="کد">
                <ItemTemplate><asp:Label ID="lblActionId" runat="server" Text='<%# Eval("ActionId") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="Fdesc" HeaderText="عنوان" ReadOnly="true" />
            <asp:TemplateField HeaderText="روزهای مجاز ثبت">
                <ItemTemplate><%# Eval("RequestValidDays") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="EditRequestValidDays" runat="server" Text='<%# Eval("RequestValidDays") %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="تعداد مجاز">
                <ItemTemplate><%# Eval("LimitCount") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="EditLimitCount" runat="server" Text='<%# Eval("LimitCount") %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="فعال">
                <ItemTemplate><asp:CheckBox ID="ChbIsPermissionView" runat="server" Enabled="false" Checked='<%# Convert.ToBoolean(Eval("IsPermission")) %>' /></ItemTemplate>
                <EditItemTemplate><asp:CheckBox ID="ChbIsPermission" runat="server" Checked='<%# Convert.ToBoolean(Eval("IsPermission")) %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="چاپ">
                <ItemTemplate><asp:CheckBox ID="ChbPrintAccessView" runat="server" Enabled="false" Checked='<%# Convert.ToBoolean(Eval("PrintAccess")) %>' /></ItemTemplate>
                <EditItemTemplate><asp:CheckBox ID="EditPrintAccess" runat="server" Checked='<%# Convert.ToBoolean(Eval("PrintAccess")) %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="توضیحات اجباری">
                <ItemTemplate><asp:CheckBox ID="ChbNeedDescView" runat="server" Enabled="false" Checked='<%# Convert.ToBoolean(Eval("NeedDesc")) %>' /></ItemTemplate>
                <EditItemTemplate><asp:CheckBox ID="EditNeedDesc" runat="server" Checked='<%# Convert.ToBoolean(Eval("NeedDesc")) %>' /></EditItemTemplate>
            </asp:TemplateField>
            <asp:CommandField ShowEditButton="true" EditText="ویرایش" UpdateText="ثبت" CancelText="انصراف" />
        </Columns>
    </zm:GridViewEx>
</asp:Content>
