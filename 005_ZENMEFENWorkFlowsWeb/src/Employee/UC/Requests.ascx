<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Requests.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.UC.Requests" %>
<div id="PnlprogrammaticPopup" runat="server">
    <asp:Label ID="LblDesc" runat="server" />
    <asp:LinkButton ID="btnClose" runat="server" Text="بستن" />
    <asp:PlaceHolder ID="PH_Container" runat="server" />
</div>
<table>
    <tr>
        <td colspan="4"><asp:Label ID="LblReqCaption" runat="server" /></td>
        <td><asp:Button ID="BtnChangeView" runat="server" Text="مجوزهای شخصی" OnClick="BtnChangeView_Click" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblCards" runat="server" Text="نوع مجوز" /></td>
        <td><asp:DropDownList ID="EditCards" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditCards_SelectedIndexChanged" /></td>
        <td>وضعیت</td>
        <td>
            <asp:DropDownList ID="EditStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditStatus_SelectedIndexChanged">
                <asp:ListItem Value="0" Text="بررسی نشده" />
                <asp:ListItem Value="1" Text="تایید شده" />
                <asp:ListItem Value="2" Text="رد شده" />
            </asp:DropDownList>
        </td>
    </tr>
    <tr>
        <td>از تاریخ</td>
        <td><uc:DatePicker ID="EditFromDate" runat="server" /></td>
        <td>تا تاریخ</td>
        <td><uc:DatePicker ID="EditToDate" runat="server" /></td>
        <td>
            <asp:ImageButton ID="BtnSearchEmp" runat="server" AlternateText="جستجو" ToolTip="جستجو" OnClick="BtnSearchEmp_Click" />
            <asp:ImageButton ID="BtnRefresh" runat="server" AlternateText="بازخوانی" ToolTip="بازخوانی" OnClick="BtnRefresh_Click" />
            <asp:ImageButton ID="BtnAdd" runat="server" AlternateText="درخواست جدید" ToolTip="درخواست جدید" OnClick="BtnAdd_Click" />
        </td>
    </tr>
</table>
<zm:GridViewEx ID="GrdRequestArchive" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" EmptyDataText="درخواستی وجود ندارد"
    OnDataSourceRequested="GrdRequestArchive_DataSourceRequested" OnRowDataBound="GrdRequestArchive_RowDataBound">
    <Columns>
        <asp:TemplateField HeaderText="انتخاب">
            <ItemTemplate>
                <asp:Button ID="BtnOk" runat="server" Text="انتخاب" ToolTip='<%# "انتخاب درخواست " + Eval("RequestsID") %>' OnClick="BtnOk_Click" />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="RequestsID" HeaderText="شماره" />
        <asp:BoundField DataField="EmployeeName" HeaderText="نام" />
        <asp:BoundField DataField="TITLE" HeaderText="نوع مجوز" />
        <asp:BoundField DataField="SubmittedDate" HeaderText="تاریخ ثبت" />
        <asp:BoundField DataField="StartDate" HeaderText="تاریخ شروع" />
        <asp:BoundField DataField="EndDate" HeaderText="تاریخ پایان" />
        <asp:BoundField DataField="Requested_Time" HeaderText="ساعت" />
        <asp:BoundField DataField="Duration" HeaderText="مدت" />
        <asp:TemplateField HeaderText="نظر مدیر">
            <ItemTemplate>
                <asp:Button ID="BtnShowIdea" runat="server" Text="نظر مدیر" ToolTip='<%# "شماره درخواست:" + Eval("RequestsID") + "\n تعداد نظر:" + Eval("ReviewsCount") %>' OnClick="BtnShowIdea_Click" />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="ManagerName" HeaderText="کارتابل" />
        <asp:TemplateField>
            <HeaderTemplate>
                <asp:ImageButton ID="BtnDeleteRequest" runat="server" AlternateText="حذف" ToolTip="حذف درخواستهای انتخابی" OnClick="BtnDeleteRequest_Click" OnClientClick="return confirm('آیا با حذف موافقید؟');" />
            </HeaderTemplate>
            <ItemTemplate>
                <asp:CheckBox ID="ChkDelete" runat="server" />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="IsApproved" HeaderText="وضعیت" />
        <asp:BoundField DataField="Description" HeaderText="توضیحات" />
        <asp:TemplateField HeaderText="ابطال">
            <ItemTemplate>
                <asp:Button ID="BtnRevoke" runat="server" Text="ابطال" CommandArgument='<%# Eval("RequestsID") %>' OnClick="BtnRevoke_Click" />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="گردش">
            <ItemTemplate>
                <asp:Button ID="BtnFlow" runat="server" Text="گردش" CommandArgument='<%# Eval("RequestsID") %>' OnClick="BtnFlow_Click" />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="چاپ">
            <ItemTemplate>
                <asp:HyperLink ID="LnkPrint" runat="server" Text="چاپ" Target="_blank" NavigateUrl='<%# "~/Print.aspx?RID=" + Eval("RequestsID") %>' />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</zm:GridViewEx>
