<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Print.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Print" %>
<!DOCTYPE html>
<html dir="rtl">
<head runat="server">
    <meta charset="utf-8" />
    <title>چاپ درخواست</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="btnPrint" runat="server" AlternateText="چاپ" ImageUrl="~/images/print.png" OnClick="btnPrint_Click" />
        <div id="DivPrintTime" runat="server">
            <table>
                <tr><td><asp:Image ID="imgLogoTime" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblTimeTitle" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblTimeSubmitDate" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblTimeRequestId" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblTimeCompnay" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblTimeSection" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblTimeStartDate" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblTimeDuration" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblTimeStart" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblTimeEnd" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblTimeDescription" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblTimeEmpFullName" runat="server" /></td></tr>
                <tr><td><asp:Image ID="imgTimeSignatureEmp" runat="server" /></td></tr>
            </table>
            <div id="divParalelTime" runat="server">
                <asp:Label ID="lblTimeParalelIsApprove" runat="server" />
                <asp:Label ID="lblTimeParalelDate" runat="server" />
                <asp:Label ID="lblTimeParalelFullName" runat="server" />
                <asp:Image ID="lblTimeParalelSignature" runat="server" />
            </div>
            <table>
                <tr><td><asp:Label ID="lblTimeApprovalTitle" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblTimeApprovalDate" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblTimeManagerFullName" runat="server" /></td></tr>
                <tr><td><asp:Image ID="imgTimeSignatureManager" runat="server" /></td></tr>
            </table>
        </div>
        <div id="DivPrintDaily" runat="server">
            <table>
                <tr><td><asp:Image ID="imgLogoDaily" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblDailyTitle" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblDailySubmitDate" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblDailyRequestId" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblDailyCompnay" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblDailyFullNameTile" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblDailyFullName" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblDailyEmpNo" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblDailyPosition" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblDailySection" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblDailyDuration" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblDailyStartDate" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblDailyEndDate" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblDailyAttachment" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblDailyCardTitle" runat="server" /></td></tr>
                <tr id="trDailyDuty1" runat="server"><td>
                    <asp:Label ID="lblSource" runat="server" /></td><td>
                    <asp:Label ID="lblDistination" runat="server" /></td></tr>
                <tr id="trDailyDuty2" runat="server"><td>
                    <asp:Label ID="lblDeviceWent" runat="server" /></td><td>
                    <asp:Label ID="lblDeviceBack" runat="server" /></td></tr>
                <tr id="trDailyDuty3" runat="server"><td>
                    <asp:Label ID="lblLocationStatus" runat="server" /></td><td>
                    <asp:Label ID="lblTransferCost" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblDailyDescription" runat="server" /></td></tr>
                <tr><td><asp:Image ID="ImgDailyEmpSignature" runat="server" /></td></tr>
            </table>
            <div id="divParalelDaily" runat="server">
                <asp:Label ID="lblDailyParalelIsApprove" runat="server" />
                <asp:Label ID="lblDailyParalelDate" runat="server" />
                <asp:Label ID="lblDailyParalelFullName" runat="server" />
                <asp:Image ID="lblDailyParalelSignature" runat="server" />
            </div>
            <table>
                <tr><td><asp:Label ID="lblDailyApprovalTitle" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblDailyApprovalDate" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblDailyManagerFullName" runat="server" /></td></tr>
                <tr><td><asp:Image ID="ImgDailyManagerSignature" runat="server" /></td></tr>
            </table>
        </div>
        <div id="DivPrintOther" runat="server">
            <table>
                <tr><td><asp:Image ID="imgLogoOther" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblOtherTitle" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblOtherSubmitDate" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblOtherRequestId" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblOtherCompnay" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblOtherSection" runat="server" /></td></tr>
                <tr><td id="tdContend" runat="server"></td></tr>
                <tr><td><asp:Label ID="lblOtherDescription" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblOtherEmpFullName" runat="server" /></td></tr>
                <tr><td><asp:Image ID="imgOtherSignatureEmp" runat="server" /></td></tr>
            </table>
            <div id="divParalelOther" runat="server">
                <asp:Label ID="lblOtherParalelIsApprove" runat="server" />
                <asp:Label ID="lblOtherParalelDate" runat="server" />
                <asp:Label ID="lblOtherParalelFullName" runat="server" />
                <asp:Image ID="lblOtherParalelSignature" runat="server" />
            </div>
            <table>
                <tr><td><asp:Label ID="lblOtherApprovalTitle" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblOtherApprovalDate" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblOtherManagerFullName" runat="server" /></td></tr>
                <tr><td><asp:Image ID="imgOtherSignatureManager" runat="server" /></td></tr>
            </table>
        </div>
    </form>
</body>
</html>
