<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="BottomLogo.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.UC.BottomLogo" %>
<div>
    <span id="ver" runat="server"></span>
    <span id="appSerial" runat="server"></span>
    <div id="errorMsg" runat="server"></div>
    <asp:Label ID="Label1" runat="server" />
</div>
