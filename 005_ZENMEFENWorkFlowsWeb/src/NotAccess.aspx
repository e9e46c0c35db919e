<%@ Page Title="سازمان نمونه سیستم گردش کار" Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="NotAccess.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.NotAccess" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Label ID="lblMSG" runat="server" ForeColor="Red" />
</asp:Content>
