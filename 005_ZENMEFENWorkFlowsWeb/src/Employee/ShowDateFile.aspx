<%@ Page Language="C#" MasterPageFile="~/MasterPagePW.Master" AutoEventWireup="true" CodeBehind="ShowDateFile.aspx.cs" Inherits="ZENMEFEN.WorkFlows.Web.Employee.ShowDateFile" %>
<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script type="text/javascript">
        // Filing from a cell: a right-click on a punch cell (class "context") offers the cards of HdnCards
        // ("TITLE,CARD_NO,CARD_TYPE#..."), asks for the duration and adds the cell's item to HdnValues:
        // [card]#[card type]#[time]#[date]#[row]#[column]#[duration]#[autoconfirm], items joined by "|".
        var sheetCards = [];
        function CacheItems() {
            var h = document.querySelector("input[id$='HdnCards']");
            if (h) sheetCards = h.value ? h.value.split('#') : [];
        }
        function ShowContextMenu() {
            document.oncontextmenu = function (e) {
                var cell = e.target.closest ? e.target.closest('td.context') : null;
                if (!cell) return true;
                ShowCards(cell, e.pageX, e.pageY);
                return false;
            };
        }
        function ShowCards(cell, x, y) {
            var menu = document.getElementById('SheetCards');
            if (!menu) {
                menu = document.createElement('div');
                menu.id = 'SheetCards';
                menu.style.cssText = 'position:absolute;background:#fff;border:1px solid #888;padding:2px 8px;cursor:pointer';
                document.body.appendChild(menu);
                document.addEventListener('click', function () { menu.style.display = 'none'; });
            }
            CacheItems();
            menu.innerHTML = '';
            sheetCards.forEach(function (c) {
                var card = c.split(','), item = document.createElement('div');
                item.textContent = card[0];
                item.onclick = function () { AddItem(cell, card); };
                menu.appendChild(item);
            });
            menu.style.left = x + 'px';
            menu.style.top = y + 'px';
            menu.style.display = 'block';
        }
        function AddItem(cell, card) {
            var duration = prompt('مدت ' + card[0] + ' (hh:mm)', '01:00');
            if (duration == null) return;
            var row = cell.parentNode, h = document.querySelector("input[id$='HdnValues']");
            var item = [card[1], card[2], cell.textContent.replace(/[^0-9:]/g, ''), row.cells[0].getAttribute('ShamsiDate'),
                row.rowIndex, cell.cellIndex, duration, 'False'].join('#');
            h.value = h.value ? h.value + '|' + item : item;
            cell.style.backgroundColor = '#ffe680';
            cell.title = card[0] + ' ' + duration;
        }
        ShowContextMenu();
        function ClearData() {
            var h = document.querySelector("input[id$='HdnValues']");
            if (h) h.value = '';
        }
    </script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <input type="hidden" id="HdnCards" runat="server" />
    <input type="hidden" id="HdnEmpNO" runat="server" />
    <asp:Label ID="LblReqCaption" runat="server" Text="کارکرد ماهانه" />
    <table id="trManager" runat="server">
        <tr id="trAccessManagers" runat="server">
            <td>مدیر</td>
            <td colspan="3"><asp:DropDownList ID="EditManagers" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditManagers_SelectedIndexChanged" /></td>
        </tr>
        <tr>
            <td>واحد</td>
            <td><asp:DropDownList ID="EditSections" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditSections_SelectedIndexChanged" /></td>
            <td><asp:TextBox ID="txtSearch" runat="server" /></td>
            <td>
                <asp:DropDownList ID="EditEmpNo" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditEmpNo_SelectedIndexChanged" />
                <asp:ImageButton ID="btnShowData" runat="server" AlternateText="نمایش" OnClick="btnShowData_Click" />
            </td>
        </tr>
    </table>
    <table id="trSupervisor" runat="server" visible="false">
        <tr>
            <td>واحد</td>
            <td><asp:DropDownList ID="EditSectionsSupervisor" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditSectionsSupervisor_SelectedIndexChanged" /></td>
            <td>پرسنل</td>
            <td><asp:DropDownList ID="EditEmpNoSupervisor" runat="server" AutoPostBack="true" OnSelectedIndexChanged="EditEmpNoSupervisor_SelectedIndexChanged" /></td>
        </tr>
    </table>
    <table>
        <tr>
            <td><asp:ImageButton ID="BtnPreviousMonth" runat="server" AlternateText="ماه قبل" OnClick="BtnPreviousMonth_Click" /></td>
            <td><asp:Label ID="lblMonth" runat="server" /></td>
            <td><asp:ImageButton ID="BtnNextMonth" runat="server" AlternateText="ماه بعد" OnClick="BtnNextMonth_Click" /></td>
        </tr>
        <tr>
            <td id="tdGrd" runat="server" colspan="3">
                <zm:GridViewEx ID="GrdShowDataFile" runat="server" AutoGenerateColumns="false"
                    OnDataSourceRequested="GrdShowDataFile_DataSourceRequested" OnRowDataBound="GrdShowDataFile_RowDataBound" />
            </td>
        </tr>
    </table>
    <table id="tblExternalFunction" runat="server">
        <tr>
            <td id="SaveRequestFromShowDataFileHeader" runat="server">ثبت درخواست</td>
            <td id="IsExportDataFileActiveHeader" runat="server" colspan="3">خروجی</td>
        </tr>
        <tr>
            <td id="SaveRequestFromShowDataFileItem" runat="server">
                <asp:ImageButton ID="BtnSave" runat="server" AlternateText="ثبت" OnClick="BtnSave_Click" />
                <input type="hidden" id="HdnValues" runat="server" />
            </td>
            <td id="IsExportDataFileActiveItem1" runat="server"><asp:ImageButton ID="btnExportToExcel" runat="server" AlternateText="Excel" OnClick="btnExportToExcel_Click" /></td>
            <td id="IsExportDataFileActiveItem2" runat="server"><asp:ImageButton ID="btnExportToPDF" runat="server" AlternateText="PDF" OnClick="btnExportToPDF_Click" /></td>
            <td id="IsExportDataFileActiveItem3" runat="server"><asp:ImageButton ID="btnExportToWord" runat="server" AlternateText="Word" OnClick="btnExportToWord_Click" /></td>
        </tr>
    </table>
</asp:Content>
