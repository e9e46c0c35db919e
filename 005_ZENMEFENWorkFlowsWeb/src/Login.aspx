<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Login" %>
<%@ Register Src="~/UC/Login.ascx" TagPrefix="uc" TagName="Login" %>
<%@ Register Src="~/UC/BottomLogo.ascx" TagPrefix="uc" TagName="BottomLogo" %>
<!DOCTYPE html>
<html dir="rtl">
<head runat="server">
    <meta charset="utf-8" />
    <title>سازمان نمونه سیستم گردش کار</title>
</head>
<body>
    <form id="Form1" runat="server">
        <uc:Login ID="login1" runat="server" />
        <uc:BottomLogo ID="bottomlogo1" runat="server" />
    </form>
</body>
</html>
