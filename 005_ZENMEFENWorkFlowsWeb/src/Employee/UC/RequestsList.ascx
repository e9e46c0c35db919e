<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="RequestsList.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.UC.RequestsList" %>
<div id="PnlprogrammaticPopup" runat="server">
    <asp:Panel ID="Pan_Err" runat="server">
        <asp:BulletedList ID="BL_Err" runat="server" />
        <asp:Button ID="ButtonOk" runat="server" Text="تایید" OnClick="ButtonOk_Click" />
    </asp:Panel>
</div>
<div id="Pnl_Container" runat="server">
    <asp:PlaceHolder ID="PH_Container" runat="server" />
</div>
<h3><asp:Label ID="lblStatus" runat="server" /></h3>
<asp:Literal ID="ltlCount" runat="server" />
<asp:Literal ID="ltlRemoved" runat="server" />
<table>
    <tr>
        <td>نوع درخواست</td>
        <td><asp:DropDownList ID="EditOperation" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditOperation_SelectedIndexChanged" /></td>
        <td>بخش</td>
        <td><asp:DropDownList ID="EditSections" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditSections_SelectedIndexChanged" /></td>
        <td><asp:CheckBox ID="chbShowRemoveByPwkara" runat="server" Text="حذف شده در سیستم حضور و غیاب" AutoPostBack="true" OnCheckedChanged="chbShowRemoveByPwkara_CheckedChanged" /></td>
    </tr>
    <tr>
        <td>از تاریخ</td>
        <td><uc:DatePicker ID="EditFromDate" runat="server" /></td>
        <td>تا تاریخ</td>
        <td><uc:DatePicker ID="EditToDate" runat="server" /></td>
        <td>
            <asp:TextBox ID="EditEmpInfo" runat="server" />
            <asp:ImageButton ID="BtnSearchEmp" runat="server" AlternateText="جستجو" ImageUrl="~/images/search.png" OnClick="BtnSearchEmp_Click" />
        </td>
    </tr>
    <tr>
        <td id="tdAction" runat="server" colspan="5">
            <asp:ImageButton ID="BtnAcceptGrp" runat="server" AlternateText="تایید گروهی" ImageUrl="~/images/accept.png" OnClick="BtnAccept_Click" />
            <asp:ImageButton ID="BtnRejectGrp" runat="server" AlternateText="رد گروهی" ImageUrl="~/images/reject.png" OnClick="BtnReject_Click" />
            <asp:ImageButton ID="BtnMoveUpGrp" runat="server" AlternateText="ارجاع گروهی" ImageUrl="~/images/moveup.png" OnClick="BtnMoveUp_Click" />
        </td>
    </tr>
</table>
<zm:GridViewEx ID="GrdList" runat="server" AutoGenerateColumns="false" AllowSorting="true" DataKeyNames="RequestsID"
    OnDataSourceRequested="GrdList_DataSourceRequested" OnRowDataBound="GrdList_RowDataBound" OnDataBound="GrdList_DataBound">
    <Columns>
        <asp:TemplateField>
            <ItemTemplate>
                <asp:CheckBox ID="chbSelect" runat="server" />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="RequestsID" HeaderText="شماره" SortExpression="RequestsID" />
        <asp:BoundField DataField="EMP_NO" HeaderText="شماره پرسنلی" SortExpression="EMP_NO" />
        <asp:BoundField DataField="EmployeeName" HeaderText="نام" SortExpression="EmployeeName" />
        <asp:BoundField DataField="TITLE" HeaderText="نوع درخواست" SortExpression="TITLE" />
        <asp:BoundField DataField="StartHour" HeaderText="ساعت" SortExpression="StartHour" />
        <asp:BoundField DataField="StartDate" HeaderText="تاریخ" SortExpression="StartDate" />
        <asp:BoundField DataField="Description" HeaderText="توضیحات" />
        <asp:BoundField DataField="Duration" HeaderText="مدت" />
        <asp:TemplateField HeaderText="گردش">
            <ItemTemplate>
                <asp:ImageButton ID="BtnFlow" runat="server" ImageUrl="~/images/flow.png" AlternateText="گردش" CommandArgument='<%# Eval("RequestsID") %>' OnClick="BtnFlow_Click" />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="مشاهده">
            <ItemTemplate>
                <asp:ImageButton ID="BtnOk" runat="server" ImageUrl="~/images/view.png" AlternateText="مشاهده" CommandArgument='<%# Eval("RequestsID") %>' ToolTip='<%# "مشاهده درخواست: " + Eval("RequestsID") %>' OnClick="BtnOk_Click" />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="وضعیت">
            <ItemTemplate>
                <asp:Image ID="imgStatus" runat="server" ToolTip='<%# Eval("ReqStatus") %>' AlternateText='<%# Eval("ReqStatus") %>' />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="SubmittedDate" HeaderText="تاریخ ثبت" />
        <asp:TemplateField HeaderText="موازی">
            <ItemTemplate>
                <asp:Image ID="imgIsParallel" runat="server" />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</zm:GridViewEx>
<table id="tblStatistic" runat="server">
    <tr>
        <td>نوع</td>
        <td>مدت بررسی نشده</td>
        <td>تعداد بررسی نشده</td>
        <td>مدت تایید شده</td>
        <td>تعداد تایید شده</td>
    </tr>
</table>
<asp:CheckBox ID="chbShowToday" runat="server" AutoPostBack="true" OnCheckedChanged="chbShowToday_CheckedChanged" />
<table id="tblLimiOverTime" runat="server">
    <tr>
        <td><asp:ImageButton ID="BtnPreviousMonth" runat="server" AlternateText="ماه قبل" ImageUrl="~/images/next.png" OnClick="BtnPreviousMonth_Click" /></td>
        <td><asp:Label ID="lblMonth" runat="server" /></td>
        <td><asp:ImageButton ID="BtnNextMonth" runat="server" AlternateText="ماه بعد" ImageUrl="~/images/previous.png" OnClick="BtnNextMonth_Click" /></td>
    </tr>
    <tr>
        <td colspan="3"><asp:Label ID="lblLimitOverTimePerSection" runat="server" /></td>
    </tr>
</table>
