<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ParallelApproveList.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.UC.ParallelApproveList" %>
<div id="PnlprogrammaticPopup" runat="server">
    <asp:Panel ID="Pan_Err" runat="server">
        <asp:BulletedList ID="BL_Err" runat="server" />
        <asp:Button ID="ButtonOk" runat="server" Text="تایید" OnClick="ButtonOk_Click" />
    </asp:Panel>
</div>
<div id="Pnl_Container" runat="server" visible="false">
    <asp:PlaceHolder ID="PH_Container" runat="server" />
</div>
<h3><asp:Label ID="lblStatus" runat="server" /></h3>
<asp:Literal ID="ltlCount" runat="server" Text="0" Visible="false" />
<asp:Literal ID="ltlRemoved" runat="server" Visible="false" />
<table>
    <tr>
        <td>وضعیت</td>
        <td>
            <asp:DropDownList ID="EditRequestStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditRequestStatus_SelectedIndexChanged">
                <asp:ListItem Value="0" Text="در انتظار بررسی" />
                <asp:ListItem Value="1" Text="تایید نهایی" />
                <asp:ListItem Value="2" Text="رد شده" />
            </asp:DropDownList>
        </td>
        <td>نوع درخواست</td>
        <td><asp:DropDownList ID="EditOperation" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditOperation_SelectedIndexChanged" /></td>
        <td>بخش</td>
        <td><asp:DropDownList ID="EditSections" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditSections_SelectedIndexChanged" /></td>
    </tr>
    <tr>
        <td>از تاریخ</td>
        <td><uc:DatePicker ID="EditFromDate" runat="server" /></td>
        <td>تا تاریخ</td>
        <td><uc:DatePicker ID="EditToDate" runat="server" /></td>
        <td colspan="2">
            <asp:TextBox ID="EditEmpInfo" runat="server" />
            <asp:ImageButton ID="BtnSearchEmp" runat="server" AlternateText="جستجو" ImageUrl="~/images/search.png" OnClick="BtnSearchEmp_Click" />
        </td>
    </tr>
    <tr>
        <td id="tdAction" runat="server" colspan="6">
            <asp:ImageButton ID="BtnAcceptGrp" runat="server" AlternateText="تایید گروهی" ImageUrl="~/images/accept.png" OnClick="BtnAccept_Click" />
            <asp:ImageButton ID="BtnRejectGrp" runat="server" AlternateText="رد گروهی" ImageUrl="~/images/reject.png" OnClick="BtnReject_Click" />
        </td>
    </tr>
</table>
<div id="trNormalRequest" runat="server"><asp:Label ID="lblNormalRequestCnt" runat="server" /></div>
<zm:GridViewEx ID="GrdList" runat="server" AutoGenerateColumns="false" AllowSorting="true" PageSize="10" DataKeyNames="RequestsID"
    OnDataSourceRequested="GrdList_DataSourceRequested" OnRowDataBound="GrdList_RowDataBound" OnDataBound="GrdList_DataBound">
    <Columns>
        <asp:TemplateField>
            <ItemTemplate>
                <asp:CheckBox ID="chbSelect" runat="server" />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="RequestsID" HeaderText="شماره" SortExpression="RequestsID" />
        <asp:BoundField DataField="Emp_No" HeaderText="شماره پرسنلی" SortExpression="Emp_No" />
        <asp:BoundField DataField="Employee" HeaderText="نام" SortExpression="Employee" />
        <asp:BoundField DataField="TITLE" HeaderText="نوع درخواست" SortExpression="TITLE" />
        <asp:BoundField DataField="StartHour" HeaderText="ساعت" />
        <asp:BoundField DataField="StartDate" HeaderText="تاریخ" SortExpression="StartDate" />
        <asp:BoundField DataField="Description" HeaderText="توضیحات" />
        <asp:BoundField DataField="Duration" HeaderText="مدت" />
        <asp:BoundField DataField="SECTIONS" HeaderText="بخش" />
        <asp:BoundField DataField="EndDate" HeaderText="تا تاریخ" />
        <asp:BoundField DataField="SubmittedDate" HeaderText="تاریخ ثبت" />
        <asp:TemplateField HeaderText="بررسی">
            <ItemTemplate>
                <asp:Button ID="BtnOk" runat="server" Text="بررسی" CommandArgument='<%# Eval("RequestsID") %>' ToolTip='<%# "بررسی " + Eval("RequestsID") %>' OnClick="BtnOk_Click" />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="AcceptCode" HeaderText="کد" />
    </Columns>
</zm:GridViewEx>
<uc:Pager ID="custPager" runat="server" />
