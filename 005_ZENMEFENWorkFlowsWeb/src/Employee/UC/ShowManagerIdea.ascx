<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ShowManagerIdea.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.UC.ShowManagerIdea" %>
<table>
    <tr>
        <td id="tdGrdEmployees" runat="server" visible="false">
            <zm:GridViewEx ID="GrdEmployees" runat="server" AutoGenerateColumns="false"
                DataKeyNames="ID,ReviewedByEmployeeID,RequestID,Description,ReviewStatus,ReviewDate,FullName,Is_ShowPersonal,Emp_No"
                OnDataSourceRequested="GrdEmployees_DataSourceRequested" OnSelectedIndexChanged="GrdEmployees_SelectedIndexChanged">
                <Columns>
                    <asp:CommandField ShowSelectButton="true" SelectText="انتخاب" />
                    <asp:BoundField DataField="FullName" HeaderText="نظر دهنده" />
                    <asp:BoundField DataField="ShamsiReviewDate" HeaderText="تاریخ" />
                </Columns>
            </zm:GridViewEx>
        </td>
        <td>
            تاریخ: <asp:Label ID="lblDate" runat="server" />
            <asp:Panel ID="PanOpinion" runat="server">
                <asp:RadioButton ID="RbNoAnswer" runat="server" GroupName="Opinion" Text="بدون نظر" Checked="true" />
                <asp:RadioButton ID="RbAccept" runat="server" GroupName="Opinion" Text="موافق" />
                <asp:RadioButton ID="RbReject" runat="server" GroupName="Opinion" Text="مخالف" />
            </asp:Panel>
            <asp:TextBox ID="EditDesc" runat="server" TextMode="MultiLine" />
        </td>
    </tr>
</table>
<asp:Button ID="btnClose" runat="server" Text="بستن" OnClick="btnClose_Click" />
