<%@ Page Title="امضای پرسنل" Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="ManageSignature.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.ManageSignature" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>امضای پرسنل</h3>
    <div>
        <asp:Button ID="btnSaveFromFolder" runat="server" Text="ثبت امضاها از پوشه Signature" OnClick="btnSaveFromFolder_Click" />
        <asp:Label ID="lblMessage" runat="server" />
    </div>
    <asp:DataList ID="dtlist" runat="server" RepeatColumns="6" RepeatDirection="Horizontal">
        <ItemTemplate>
            <div>
                <asp:Image ID="imgSignature" runat="server" Width="100" Height="100" ImageUrl='<%# "~/UC/ReadSignature.aspx?EmpNo=" + Eval("EMP_NO") %>' /><br />
                <%# Eval("EMP_NO") %> - <%# Eval("FullName") %>
            </div>
        </ItemTemplate>
    </asp:DataList>
    <div>
        <asp:Button ID="cmdFirst" runat="server" Text="اول" OnClick="cmdFirst_Click" />
        <asp:Button ID="cmdPrev" runat="server" Text="قبلی" OnClick="cmdPrev_Click" />
        <asp:Label ID="lblCurrentPage" runat="server" />
        <asp:Button ID="cmdNext" runat="server" Text="بعدی" OnClick="cmdNext_Click" />
        <asp:Button ID="cmdLast" runat="server" Text="آخر" OnClick="cmdLast_Click" />
    </div>
</asp:Content>
