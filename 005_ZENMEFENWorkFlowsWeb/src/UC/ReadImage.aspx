<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ReadImage.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.UC.ReadImage" %>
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
