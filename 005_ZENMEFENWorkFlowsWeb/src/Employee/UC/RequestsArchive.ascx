<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="RequestsArchive.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.UC.RequestsArchive" %>
<div id="PnlprogrammaticPopup" runat="server">
    <asp:PlaceHolder ID="PH_Container" runat="server" />
</div>
<table>
    <tr id="trManager" runat="server">
        <td><asp:Label ID="lblChangeView" runat="server" Text="نمایش" /></td>
        <td>
            <asp:DropDownList ID="EditChangeView" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditChangeView_SelectedIndexChanged">
                <asp:ListItem Value="0" Text="همه" />
                <asp:ListItem Value="1" Text="درخواستهای پرسنل" />
                <asp:ListItem Value="2" Text="درخواستهای خودم" />
            </asp:DropDownList>
        </td>
        <td><asp:Label ID="lblManagerList" runat="server" Text="مدیر" /></td>
        <td><asp:DropDownList ID="EditEmpNo" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditEmpNo_SelectedIndexChanged" /></td>
    </tr>
    <tr>
        <td>وضعیت</td>
        <td>
            <asp:DropDownList ID="EditStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditStatus_SelectedIndexChanged">
                <asp:ListItem Value="3" Text="همه" />
                <asp:ListItem Value="0" Text="ارسالی" />
                <asp:ListItem Value="1" Text="تایید" />
                <asp:ListItem Value="2" Text="رد" />
            </asp:DropDownList>
        </td>
        <td>نوع درخواست</td>
        <td><asp:DropDownList ID="EditOperation" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditOperation_SelectedIndexChanged" /></td>
    </tr>
    <tr>
        <td>از تاریخ</td>
        <td><uc:DatePicker ID="EditFromDate" runat="server" /></td>
        <td>تا تاریخ</td>
        <td><uc:DatePicker ID="EditToDate" runat="server" /></td>
    </tr>
    <tr>
        <td>جستجو</td>
        <td colspan="3">
            <asp:TextBox ID="EditEmpInfo" runat="server" />
            <asp:ImageButton ID="BtnSearch" runat="server" AlternateText="جستجو" OnClick="BtnSearch_Click" />
            <asp:ImageButton ID="BtnSaveExcel" runat="server" AlternateText="Excel" OnClick="BtnSaveExcel_Click" />
        </td>
    </tr>
</table>
<span style="display: none"><asp:Literal ID="ltlRemoved" runat="server" /><asp:Literal ID="ltlCount" runat="server" Text="0" /></span>
<zm:GridViewEx ID="GrdRequestArchive" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" DataKeyNames="RequestsID"
    OnDataSourceRequested="GrdRequestArchive_DataSourceRequested" OnRowDataBound="GrdRequestArchive_RowDataBound">
    <Columns>
        <asp:BoundField DataField="RequestsID" HeaderText="شماره" />
        <asp:BoundField DataField="EmployeeName" HeaderText="نام" />
        <asp:BoundField DataField="TITLE" HeaderText="نوع" />
        <asp:BoundField DataField="StartDate" HeaderText="از تاریخ" />
        <asp:BoundField DataField="EndDate" HeaderText="تا تاریخ" />
        <asp:BoundField DataField="Requested_Time" HeaderText="ساعت" />
        <asp:BoundField DataField="Duration" HeaderText="مدت" />
        <asp:BoundField DataField="IsApproved" HeaderText="وضعیت" />
        <asp:TemplateField HeaderText="انتخاب">
            <ItemTemplate>
                <asp:Button ID="BtnOk" runat="server" Text="مشاهده" ToolTip='<%# "انتخاب درخواست " + Eval("RequestsID") %>' OnClick="BtnOk_Click" />
            </ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="نظرات">
            <ItemTemplate>
                <asp:Button ID="BtnShowIdea" runat="server" Text='<%# Eval("ReviewsCount") %>' ToolTip='<%# "شماره درخواست : " + Eval("RequestsID") + "\n تعداد نظر : " + Eval("ReviewsCount") %>' OnClick="BtnShowIdea_Click" />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</zm:GridViewEx>
