<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="SearchEmp.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.UC.SearchEmp" %>
<%@ Register Src="~/UC/Pager.ascx" TagPrefix="ucp" TagName="Pager" %>
<table>
    <tr>
        <td>شماره پرسنلی</td>
        <td><asp:TextBox ID="EditEmpNo" runat="server" Width="80" /></td>
        <td>نام</td>
        <td><asp:TextBox ID="EditEmpName" runat="server" Width="100" /></td>
        <td>نام خانوادگی</td>
        <td><asp:TextBox ID="EditEmpFamily" runat="server" Width="100" /></td>
        <td><asp:ImageButton ID="BtnSearchEmp" runat="server" ImageUrl="~/Style/img/search.png" AlternateText="جستجو" ToolTip="جستجو" CausesValidation="false" OnClick="BtnSearchEmp_Click" /></td>
    </tr>
</table>
<zm:GridViewEx ID="GrdEmployee" runat="server" AutoGenerateColumns="false" DataKeyNames="EMP_NO" AllowSorting="true"
    OnDataSourceRequested="GrdEmployee_DataSourceRequested" OnSelectedIndexChanged="GrdEmployee_SelectedIndexChanged">
    <Columns>
        <asp:CommandField ShowSelectButton="true" SelectText="انتخاب" />
        <asp:BoundField DataField="EMP_NO" HeaderText="شماره پرسنلی" SortExpression="EMP_NO" />
        <asp:BoundField DataField="NAME" HeaderText="نام" SortExpression="NAME" />
        <asp:BoundField DataField="FAMILY" HeaderText="نام خانوادگی" SortExpression="FAMILY" />
        <asp:BoundField DataField="TITLE" HeaderText="واحد" SortExpression="TITLE" />
    </Columns>
</zm:GridViewEx>
<ucp:Pager ID="custPager" runat="server" />
