<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="WardenControl.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.UC.WardenControl" %>
<div id="Pan_Container" runat="server" visible="false">
    <asp:PlaceHolder ID="PH_Container" runat="server" />
</div>
<asp:Literal ID="ltlCount" runat="server" Text="0" Visible="false" />
<asp:Literal ID="ltlRemoved" runat="server" Visible="false" />
<table>
    <tr>
        <td>نوع درخواست</td>
        <td><asp:DropDownList ID="EditOperation" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditOperation_SelectedIndexChanged" /></td>
        <td>کارت</td>
        <td><asp:DropDownList ID="EditCardNo" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditCardNo_SelectedIndexChanged" /></td>
        <td>بخش</td>
        <td><asp:DropDownList ID="EditSection" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditStatus_SelectedIndexChanged" /></td>
    </tr>
    <tr>
        <td>وضعیت</td>
        <td>
            <asp:DropDownList ID="EditStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditStatus_SelectedIndexChanged">
                <asp:ListItem Value="-1" Text="همه" />
                <asp:ListItem Value="0" Text="بررسی نشده" />
                <asp:ListItem Value="1" Text="تایید شده" />
                <asp:ListItem Value="2" Text="رد شده" />
                <asp:ListItem Value="3" Text="ارجاع شده" />
                <asp:ListItem Value="5" Text="ابطال شده" />
            </asp:DropDownList>
        </td>
        <td>بازرسی</td>
        <td>
            <asp:DropDownList ID="EditIsWardenCheck" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditStatus_SelectedIndexChanged">
                <asp:ListItem Value="-1" Text="همه" />
                <asp:ListItem Value="0" Text="بازرسی نشده" />
                <asp:ListItem Value="1" Text="بازرسی شده" />
            </asp:DropDownList>
        </td>
        <td>شماره پرسنلی / نام</td>
        <td>
            <asp:TextBox ID="EditEmpNo" runat="server" />
            <asp:TextBox ID="EditEmpName" runat="server" />
            <asp:ImageButton ID="BtnSearch" runat="server" AlternateText="جستجو" ImageUrl="~/images/search.png" OnClick="BtnSearch_Click" />
        </td>
    </tr>
    <tr id="DivSearch" runat="server">
        <td>از تاریخ</td>
        <td><uc:DatePicker ID="EditFromDate" runat="server" /></td>
        <td>تا تاریخ</td>
        <td><uc:DatePicker ID="EditToDate" runat="server" /></td>
        <td colspan="2"><asp:ImageButton ID="BtnSaveExcel" runat="server" AlternateText="Excel" ImageUrl="~/images/excel.png" OnClick="BtnSaveExcel_Click" /></td>
    </tr>
</table>
<zm:GridViewEx ID="GrdRequestArchive" runat="server" AutoGenerateColumns="false" AllowSorting="true" PageSize="10" DataKeyNames="RequestsID"
    OnDataSourceRequested="GrdRequestArchive_DataSourceRequested" OnRowDataBound="GrdRequestArchive_RowDataBound" OnRowCommand="GrdRequestArchive_RowCommand">
    <Columns>
        <asp:TemplateField HeaderText="مشاهده">
            <ItemTemplate>
                <asp:Button ID="BtnOk" runat="server" Text="مشاهده" ToolTip='<%# "انتخاب درخواست " + Eval("RequestsID") %>' OnClick="BtnOk_Click" />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="RequestsID" HeaderText="شماره" SortExpression="RequestsID" />
        <asp:BoundField DataField="Emp_No" HeaderText="شماره پرسنلی" SortExpression="Emp_No" />
        <asp:BoundField DataField="Employee" HeaderText="نام" SortExpression="Employee" />
        <asp:BoundField DataField="TITLE" HeaderText="نوع درخواست" SortExpression="TITLE" />
        <asp:BoundField DataField="StartHour" HeaderText="ساعت" />
        <asp:BoundField DataField="StartDate" HeaderText="تاریخ" SortExpression="StartDate" />
        <asp:BoundField DataField="Duration" HeaderText="مدت" />
        <asp:BoundField DataField="SECTIONS" HeaderText="بخش" />
        <asp:TemplateField HeaderText="نظرات">
            <ItemTemplate>
                <asp:Button ID="BtnShowIdea" runat="server" Text='<%# Eval("ReviewsCount") %>' ToolTip='<%# "نظرات درخواست: " + Eval("RequestsID") + "\n تعداد نظر" %>' OnClick="BtnShowIdea_Click" />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="EndDate" HeaderText="تا تاریخ" />
        <asp:BoundField DataField="EndHour" HeaderText="تا ساعت" />
        <asp:BoundField DataField="SEC_NO" HeaderText="کد بخش" />
        <asp:BoundField DataField="AcceptCode" HeaderText="کد وضعیت" />
        <asp:BoundField DataField="SubmittedDate" HeaderText="تاریخ ثبت" />
        <asp:TemplateField HeaderText="بازرسی">
            <ItemTemplate>
                <asp:ImageButton ID="BtnIsWardenCheck" runat="server" CommandName="IsWardenCheck" CommandArgument='<%# Eval("RequestsID") %>' AlternateText='<%# Eval("IsWardenCheck") %>' />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="IsFinalApproved" HeaderText="تایید نهایی" />
    </Columns>
</zm:GridViewEx>
<uc:Pager ID="custPager" runat="server" />
