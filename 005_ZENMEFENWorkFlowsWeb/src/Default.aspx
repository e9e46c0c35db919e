<%@ Page Title="سازمان نمونه سیستم گردش کار" Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web._Default" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div id="divLeft" runat="server">
        <div id="divQuotation" runat="server"></div>
        <asp:Repeater ID="newsRepeater" runat="server" OnItemDataBound="newsRepeater_ItemDataBound">
            <HeaderTemplate><h3>اطلاعیه ها</h3><ul></HeaderTemplate>
            <ItemTemplate>
                <li>
                    <b><%# Eval("Lead") %></b> (<%# Eval("StartDateFa") %>)<br />
                    <%# Eval("News") %>
                </li>
            </ItemTemplate>
            <FooterTemplate></ul></FooterTemplate>
        </asp:Repeater>
    </div>
</asp:Content>
