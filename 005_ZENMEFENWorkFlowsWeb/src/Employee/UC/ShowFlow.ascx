<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ShowFlow.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.UC.ShowFlow" %>
<div id="divrequestId" runat="server"></div>
<table>
    <tr>
        <td>مرحله</td>
        <td>تاریخ</td>
        <td>از</td>
        <td>بخش</td>
        <td>به</td>
        <td>بخش</td>
    </tr>
    <asp:Repeater ID="FlowRepeater" runat="server">
        <ItemTemplate>
            <tr>
                <td><%# Eval("FlowTitle") %></td>
                <td><%# Eval("ShamsiDate") %></td>
                <td><%# Eval("FromName") %></td>
                <td><%# Eval("FromSection") %></td>
                <td><%# Eval("ToName") %></td>
                <td><%# Eval("ToSection") %></td>
            </tr>
        </ItemTemplate>
    </asp:Repeater>
</table>
<asp:Button ID="btnClose" runat="server" Text="بستن" OnClick="btnClose_Click" />
