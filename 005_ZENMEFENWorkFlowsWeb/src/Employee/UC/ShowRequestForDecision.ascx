<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ShowRequestForDecision.ascx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.UC.ShowRequestForDecision" %>
<div id="TBL_MSG" runat="server" visible="false">
    <asp:Image ID="Image1" runat="server" ImageUrl="~/images/alert.png" />
    <asp:Label ID="lblConfirm" runat="server" />
    <asp:Button ID="btn_okMSG" runat="server" Text="تایید" OnClick="btn_okMSG_Click" />
    <asp:Button ID="btn_cancelMSG" runat="server" Text="انصراف" OnClick="btn_cancelMSG_Click" />
</div>
<asp:Panel ID="PanRequest" runat="server">
    <asp:PlaceHolder ID="PH_Container" runat="server" />
</asp:Panel>
<asp:Label ID="LblMessage" runat="server" />
<table>
    <tr id="trBtn" runat="server">
        <td>
            <asp:ImageButton ID="BtnAccept" runat="server" AlternateText="تایید" ImageUrl="~/images/accept.png" OnClick="BtnAccept_Click" />
            <asp:ImageButton ID="BtnReject" runat="server" AlternateText="رد" ImageUrl="~/images/reject.png" OnClick="BtnReject_Click" />
            <asp:ImageButton ID="BtnReview" runat="server" AlternateText="اظهار نظر" ImageUrl="~/images/review.png" OnClick="BtnReview_Click" />
            <asp:ImageButton ID="BtnMoveUp" runat="server" AlternateText="ارجاع به بالا" ImageUrl="~/images/moveup.png" OnClick="BtnMoveUp_Click" />
        </td>
    </tr>
    <tr id="trReviewed" runat="server">
        <td>
            <div id="divGrdEmployees" runat="server">
                <zm:GridViewEx ID="GrdEmployees" runat="server" AutoGenerateColumns="false"
                    DataKeyNames="ID,ReviewedByEmployeeID,RequestID,Description,ReviewStatus,ReviewDate,FullName,Is_ShowPersonal,Emp_No"
                    OnDataSourceRequested="GrdEmployees_DataSourceRequested" OnSelectedIndexChanged="GrdEmployees_SelectedIndexChanged">
                    <Columns>
                        <asp:CommandField ShowSelectButton="true" SelectText="انتخاب" />
                        <asp:BoundField DataField="FullName" HeaderText="نظر دهنده" />
                        <asp:BoundField DataField="ShamsiReviewDate" HeaderText="تاریخ" />
                    </Columns>
                </zm:GridViewEx>
            </div>
            <div id="divReviewed" runat="server">
                تاریخ: <asp:Label ID="lblDate" runat="server" />
                <asp:Panel ID="PanOpinion" runat="server">
                    <asp:RadioButton ID="RbNoAnswer" runat="server" GroupName="Opinion" Text="بدون نظر" Checked="true" />
                    <asp:RadioButton ID="RbAccept" runat="server" GroupName="Opinion" Text="موافق" />
                    <asp:RadioButton ID="RbReject" runat="server" GroupName="Opinion" Text="مخالف" />
                </asp:Panel>
                <asp:TextBox ID="EditDesc" runat="server" TextMode="MultiLine" />
                <asp:CheckBox ID="EditIs_ShowPersonal" runat="server" Text="نمایش به کارمند" />
                <asp:Literal ID="ltlRemoved" runat="server" />
                <asp:Literal ID="ltlCount" runat="server" />
                <asp:Button ID="btnSaveReview" runat="server" Text="ثبت نظر" OnClick="btnSaveReview_Click" />
                <asp:Button ID="btnCancelReview" runat="server" Text="انصراف" OnClick="btnCancelReview_Click" />
            </div>
        </td>
    </tr>
</table>
<asp:Button ID="btnClose" runat="server" Text="بستن" OnClick="btnClose_Click" />
