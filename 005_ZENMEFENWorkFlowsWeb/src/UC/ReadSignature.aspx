<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ReadSignature.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.UC.ReadSignature" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title></title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
