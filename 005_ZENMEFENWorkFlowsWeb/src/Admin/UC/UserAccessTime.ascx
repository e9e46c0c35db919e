<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="UserAccessTime.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Admin.UC.UserAccessTime" %>
<asp:GridView ID="gridViewTimes" runat="server" AutoGenerateColumns="false">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="btnGridAll" runat="server" Text="همه" CausesValidation="false" OnClick="btnGridAll_Click" /></HeaderTemplate>
            <ItemTemplate><asp:LinkButton ID="LBtnDayNo" runat="server" Text='<%# GetPersianWeekDate(Eval("DayNo").ToString()) %>' CausesValidation="false" OnClick="LBtnDayNo_Click" /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="LBtnHour1" runat="server" Text="1" CausesValidation="false" OnClick="LBtnHour_Click" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chk1" runat="server" Checked='<%# Convert.ToBoolean(Eval("H1")) %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="LBtnHour2" runat="server" Text="2" CausesValidation="false" OnClick="LBtnHour_Click" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chk2" runat="server" Checked='<%# Convert.ToBoolean(Eval("H2")) %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="LBtnHour3" runat="server" Text="3" CausesValidation="false" OnClick="LBtnHour_Click" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chk3" runat="server" Checked='<%# Convert.ToBoolean(Eval("H3")) %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="LBtnHour4" runat="server" Text="4" CausesValidation="false" OnClick="LBtnHour_Click" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chk4" runat="server" Checked='<%# Convert.ToBoolean(Eval("H4")) %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="LBtnHour5" runat="server" Text="5" CausesValidation="false" OnClick="LBtnHour_Click" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chk5" runat="server" Checked='<%# Convert.ToBoolean(Eval("H5")) %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="LBtnHour6" runat="server" Text="6" CausesValidation="false" OnClick="LBtnHour_Click" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chk6" runat="server" Checked='<%# Convert.ToBoolean(Eval("H6")) %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="LBtnHour7" runat="server" Text="7" CausesValidation="false" OnClick="LBtnHour_Click" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chk7" runat="server" Checked='<%# Convert.ToBoolean(Eval("H7")) %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="LBtnHour8" runat="server" Text="8" CausesValidation="false" OnClick="LBtnHour_Click" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chk8" runat="server" Checked='<%# Convert.ToBoolean(Eval("H8")) %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="LBtnHour9" runat="server" Text="9" CausesValidation="false" OnClick="LBtnHour_Click" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chk9" runat="server" Checked='<%# Convert.ToBoolean(Eval("H9")) %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="LBtnHour10" runat="server" Text="10" CausesValidation="false" OnClick="LBtnHour_Click" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chk10" runat="server" Checked='<%# Convert.ToBoolean(Eval("H10")) %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="LBtnHour11" runat="server" Text="11" CausesValidation="false" OnClick="LBtnHour_Click" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chk11" runat="server" Checked='<%# Convert.ToBoolean(Eval("H11")) %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="LBtnHour12" runat="server" Text="12" CausesValidation="false" OnClick="LBtnHour_Click" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chk12" runat="server" Checked='<%# Convert.ToBoolean(Eval("H12")) %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="LBtnHour13" runat="server" Text="13" CausesValidation="false" OnClick="LBtnHour_Click" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chk13" runat="server" Checked='<%# Convert.ToBoolean(Eval("H13")) %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="LBtnHour14" runat="server" Text="14" CausesValidation="false" OnClick="LBtnHour_Click" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chk14" runat="server" Checked='<%# Convert.ToBoolean(Eval("H14")) %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="LBtnHour15" runat="server" Text="15" CausesValidation="false" OnClick="LBtnHour_Click" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chk15" runat="server" Checked='<%# Convert.ToBoolean(Eval("H15")) %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="LBtnHour16" runat="server" Text="16" CausesValidation="false" OnClick="LBtnHour_Click" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chk16" runat="server" Checked='<%# Convert.ToBoolean(Eval("H16")) %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="LBtnHour17" runat="server" Text="17" CausesValidation="false" OnClick="LBtnHour_Click" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chk17" runat="server" Checked='<%# Convert.ToBoolean(Eval("H17")) %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="LBtnHour18" runat="server" Text="18" CausesValidation="false" OnClick="LBtnHour_Click" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chk18" runat="server" Checked='<%# Convert.ToBoolean(Eval("H18")) %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="LBtnHour19" runat="server" Text="19" CausesValidation="false" OnClick="LBtnHour_Click" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chk19" runat="server" Checked='<%# Convert.ToBoolean(Eval("H19")) %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="LBtnHour20" runat="server" Text="20" CausesValidation="false" OnClick="LBtnHour_Click" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chk20" runat="server" Checked='<%# Convert.ToBoolean(Eval("H20")) %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="LBtnHour21" runat="server" Text="21" CausesValidation="false" OnClick="LBtnHour_Click" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chk21" runat="server" Checked='<%# Convert.ToBoolean(Eval("H21")) %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="LBtnHour22" runat="server" Text="22" CausesValidation="false" OnClick="LBtnHour_Click" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chk22" runat="server" Checked='<%# Convert.ToBoolean(Eval("H22")) %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="LBtnHour23" runat="server" Text="23" CausesValidation="false" OnClick="LBtnHour_Click" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chk23" runat="server" Checked='<%# Convert.ToBoolean(Eval("H23")) %>' /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="LBtnHour24" runat="server" Text="24" CausesValidation="false" OnClick="LBtnHour_Click" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="chk24" runat="server" Checked='<%# Convert.ToBoolean(Eval("H24")) %>' /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
