<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="DatePicker.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.UC.DatePicker" %>
<span>
    <asp:Label ID="lblCaption" runat="server" />
    <asp:TextBox ID="AnotherDate2" runat="server" MaxLength="10" Width="90" dir="ltr" placeholder="yyyy/mm/dd" />
    <asp:Image ID="img1" runat="server" ImageUrl="~/Style/img/calendar.png" AlternateText="تاریخ" ToolTip="yyyy/mm/dd" />
</span>
