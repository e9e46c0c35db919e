/*
 * Exercises the employee pages through SiteClient, which posts ASP.NET form fields as a browser
 * would, and in one test through the headless Browser so the sheet's own script runs. Each test
 * reads the returned HTML and then checks the Requests table through SiteDb on the shared site
 * fixture. Pages that need a permission are opened by OpenNewRequest or OpenSheet; these add grant
 * rows only for the first load and remove only what they added. Image buttons are pressed with
 * ClickImage, and drop-down changes are sent as postbacks whose __EVENTTARGET names the list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace ZENMEFEN.WorkFlows.Web.Site.Tests
{
    /// <summary>
    /// Employee 1004 (section 2, manager 1002) files overtime, leave addition, forgotten punch, punch and
    /// punch-type correction and shift swap requests; the monthly attendance sheet; the requests archive.
    /// </summary>
    [Collection("site")]
    public class EmployeeRequestPageTests
    {
        /// <summary>
        /// Shared by every test class in the "site" collection, so rows that one test files stay
        /// visible to the others; descriptions are kept unique so that queries find one row each.
        /// </summary>
        private readonly SiteFixture _site;

        public EmployeeRequestPageTests(SiteFixture site)
        {
            _site = site;
        }

        [Theory]
        [InlineData("OvertimeRequest", 5, "OvertimeRequest1", 103, "EditOverTime=02:00", "EditDescription")]
        [InlineData("LeaveAdditionRequest", 7, "LeaveAdditionRequest1", 104, "EditDuration=0002:00", "EditDescription")]
        [InlineData("ForgottenInOutRequest", 8, "ForgottenInOutRequest1", 100, "EditTime=09:10", "Edit_Description")]
        [InlineData("InOutCorrectionRequest", 4, "InOutCorrectionRequest1", 101, "EditOldTime=07:24;EditNewTime=07:05", "Edit_Description")]
        [InlineData("InOutTypeCorrectionRequest", 13, "InOutTypeCorrectionRequest1", 5, "EditOldTime=15:35", "Edit_Description")]
        [InlineData("ShiftReplaceRequest", 6, "UC_ShiftReplaceRequest1", 102, "EditDuration=1;EditNewGroup=2", "EditDescription")]
        public void EmployeeFilesARequestThatWaitsForHisManager(string page, int action, string editor, int card, string values, string descriptionBox)
        {
            // The description is unique for each row, so the count query below matches only the
            // request filed here.
            string description = "m3 " + page;
            var client = OpenNewRequest(page, action);
            // Every field of the request editor is named under this prefix; for example, the
            // ShiftReplaceRequest row posts
            // ctl00$ContentPlaceHolder1$UC_ShiftReplaceRequest1$EditDuration.
            string prefix = "ctl00$ContentPlaceHolder1$" + editor + "$";
            var fields = new Dictionary<string, string> { { prefix + descriptionBox, description } };
            // values holds name=value pairs separated by ';'.
            // "EditOldTime=07:24;EditNewTime=07:05" sets two fields, EditOldTime to 07:24 and
            // EditNewTime to 07:05; a value cannot contain '=' or ';'.
            foreach (string pair in values.Split(';'))
                fields[prefix + pair.Split('=')[0]] = pair.Split('=')[1];

            client.PostBack(prefix + "BtnOk", fields);

            // A successful save stays on the same page: the popup panel ends up hidden and the
            // archive grid lists the new description.
            Assert.EndsWith("/Employee/" + page + ".aspx", client.Url.AbsolutePath);
            Assert.Equal("display:none", Regex.Match(client.Html, "id=\"ctl00_ContentPlaceHolder1_PnlprogrammaticPopup\" style=\"([^\"]*)\"").Groups[1].Value);
            Assert.Contains(description, client.TextOf("ctl00_ContentPlaceHolder1_Requests1_GrdRequestArchive"));
            // card is the Requests.[Type] stored for that kind of request; CurEmp_NO 1002 with
            // IsFinalApproved still NULL means the request waits for the manager.
            Assert.Equal(1, Convert.ToInt32(SiteDb.Scalar(_site, "SELECT COUNT(*) FROM Requests WHERE EMP_NO = 1004 AND [Type] = @p0"
                + " AND CurEmp_NO = 1002 AND IsFinalApproved IS NULL AND Description = @p1", card, description)));
        }

        [Fact]
        public void OvertimeOfNoDurationIsRefused()
        {
            var client = OpenNewRequest("OvertimeRequest", 5);

            // A duration of 00:00 must be rejected with the editor's error label and must leave no
            // row behind.
            client.PostBack("ctl00$ContentPlaceHolder1$OvertimeRequest1$BtnOk", new Dictionary<string, string>
            {
                { "ctl00$ContentPlaceHolder1$OvertimeRequest1$EditOverTime", "00:00" },
                { "ctl00$ContentPlaceHolder1$OvertimeRequest1$EditDescription", "m3 no duration" }
            });

            Assert.Equal("مدت درخواست را وارد نمایید.", client.TextOf("ctl00_ContentPlaceHolder1_OvertimeRequest1_lblErr"));
            Assert.Equal(0, Convert.ToInt32(SiteDb.Scalar(_site, "SELECT COUNT(*) FROM Requests WHERE Description = N'm3 no duration'")));
        }

        [Fact]
        public void AfterViewingAnApprovedRequestANewOneCanStillBeFiled()
        {
            string ot = "ctl00$ContentPlaceHolder1$OvertimeRequest1$";
            var client = OpenNewRequest("OvertimeRequest", 5);
            client.PostBack(ot + "BtnOk", new Dictionary<string, string> { { ot + "EditOverTime", "01:00" }, { ot + "EditDescription", "m3 approved" } });
            // Approval is written straight to the database, so no manager page is needed to
            // produce an approved request.
            SiteDb.Execute(_site, "UPDATE Requests SET IsFinalApproved = 1, ApprovalByManagerEmp_No = 1002 WHERE Description = N'm3 approved'");
            string status = "ctl00$ContentPlaceHolder1$Requests1$EditStatus";
            // Sending the status list as __EVENTTARGET stands for its auto-postback; status 1 then
            // lists the request approved above.
            client.PostBack(null, new Dictionary<string, string> { { "__EVENTTARGET", status }, { status, "1" } });
            // The row's select button is found by the id at the end of its title, so the button's
            // generated name does not have to be known in advance.
            Match row = Regex.Match(client.Html, "name=\"([^\"]*\\$BtnOk)\"[^>]*title=\"انتخاب درخواست " + Convert.ToInt32(SiteDb.Scalar(_site, "SELECT RequestsID FROM Requests WHERE Description = N'm3 approved'")) + "\"");
            client.PostBack(row.Groups[1].Value);
            // An approved request opens without an OK button. Cancel then closes it, and a new
            // request must still save through the same editor.
            Assert.DoesNotContain("name=\"" + ot + "BtnOk\"", client.Html);
            client.PostBack(ot + "BtnCancel");

            ClickImage(client, "ctl00$ContentPlaceHolder1$Requests1$BtnAdd");
            client.PostBack(ot + "BtnOk", new Dictionary<string, string> { { ot + "EditOverTime", "01:30" }, { ot + "EditDescription", "m3 after view" } });

            // The duration entered as 01:30 is stored without its colon, as '130'.
            Assert.Equal(1, Convert.ToInt32(SiteDb.Scalar(_site, "SELECT COUNT(*) FROM Requests WHERE Description = N'm3 after view' AND Duration = '130'")));
        }

        [Fact]
        public void MonthlySheetShowsTheSeededPunchesOfLastMonth()
        {
            // Subtracting today's DayOf lands on the day before this month's first day. Then first
            // = last − (DayOf(last) − 1); for example, if DayOf(last) is 31, first is 30 days
            // earlier.
            DateTime last = DateTime.Today.AddDays(-Tools.ShDate.DayOf(DateTime.Today)), first = last.AddDays(1 - Tools.ShDate.DayOf(last));
            string month = Tools.ShDate.MonthName(Tools.ShDate.MonthOf(last)) + " " + Tools.ShDate.YearOf(last);
            var client = OpenSheet("1004");
            // The sheet may open on a different month; up to three clicks on the previous-month
            // button are allowed until its label matches.
            for (int i = 0; i < 3 && client.TextOf("ctl00_ContentPlaceHolder1_lblMonth") != month; i++)
                ClickImage(client, "ctl00$ContentPlaceHolder1$BtnPreviousMonth");

            Assert.Equal(month, client.TextOf("ctl00_ContentPlaceHolder1_lblMonth"));
            string grid = client.TextOf("ctl00_ContentPlaceHolder1_GrdShowDataFile");
            Assert.StartsWith("ترددهای " + month + " (علی احمدی)", grid);
            // Every day row carries a ShamsiDate attribute, so there is one match per day, running
            // from first to last.
            MatchCollection days = Regex.Matches(client.Html, "ShamsiDate=\"([^\"]*)\"");
            Assert.Equal(Tools.ShDate.DayOf(last), days.Count);
            Assert.Equal(Tools.ShDate.DateToStr(first), days[0].Groups[1].Value);
            Assert.Equal(Tools.ShDate.DateToStr(last), days[days.Count - 1].Groups[1].Value);
            // the first row with punches, the month's first day but a Friday (OADate % 7 = 6):
            // in at 07:20 + (day + 1004) % 10, out at 15:30 + (day + 1004) % 7
            DateTime day = first.AddDays(first.ToOADate() % 7 == 6 ? 1 : 0);
            // n is the whole-day OADate plus the employee number 1004. For example, if n % 10 is 3
            // and n % 7 is 5, the row must read 07:23 and 15:35.
            int n = (int)day.ToOADate() + 1004;
            // The date cell drops the first two characters of the full date string, and each
            // &nbsp; is turned into a space before matching.
            Assert.Matches("^" + Tools.ShDate.DayName(Tools.ShDate.DayOfWeek(day)) + "\\s+" + Tools.ShDate.DateToStr(day).Substring(2)
                + "\\s+07:2" + n % 10 + "\\s+15:3" + n % 7 + "\\s", Regex.Replace(FirstRow(client.Html), "&nbsp;", " "));
        }

        [Fact]
        public void MonthlySheetFilesAnHourlyLeaveFromACellAndExportsToExcel()
        {
            var client = OpenSheet("1004");
            string day = Tools.ShDate.DateToStr(DateTime.Today.AddDays(12));

            // a cell's request as the sheet's script collects it: [card]#[operation]#[time]#[date]#[row]#[column]#[duration]#[auto]
            var fields = new Dictionary<string, string> { { "ctl00$ContentPlaceHolder1$HdnValues", "17#5#10:00#" + day + "#1#3#01:00#False" } };
            // An image button counts as clicked when its .x and .y coordinates are posted; the
            // sheet's values travel in the hidden field.
            fields["ctl00$ContentPlaceHolder1$BtnSave.x"] = fields["ctl00$ContentPlaceHolder1$BtnSave.y"] = "5";
            client.PostBack(null, fields);
            // Start 10:00 with a duration of 01:00 is stored as StartHour 1000 and EndHour 1100,
            // under card 17 and operation 5 from the posted string.
            Assert.Equal(1, Convert.ToInt32(SiteDb.Scalar(_site, "SELECT COUNT(*) FROM Requests WHERE EMP_NO = 1004 AND [Type] = 17 AND OperationsID = 5"
                + " AND StartHour = 1000 AND EndHour = 1100 AND StartDate = @p0", DateTime.Today.AddDays(12))));

            ClickImage(client, "ctl00$ContentPlaceHolder1$btnExportToExcel");
            // The export answers the same postback with the grid's markup, sent under an Excel
            // content type.
            Assert.StartsWith("application/ms-excel", client.ContentType);
            Assert.Contains("GrdShowDataFile", client.Html);
        }

        [Fact]
        public void MonthlySheetFilesARightClickedCellInTheBrowser()
        {
            using (var browser = new Browser())
            {
                // Login.aspx is loaded first so that the cookie below is set on the site's own
                // origin before the sheet is requested.
                browser.Open(_site.BaseUrl + "Login.aspx");
                browser.Eval("document.cookie = '" + TestSignInModule.CookieName + "=1004; path=/'");
                // Passing the navigation as the open action makes it run while action 11 is
                // granted; OpenSheet then returns null and the browser holds the page.
                OpenSheet("1004", () => browser.Open(_site.BaseUrl + "Employee/ShowDateFile.aspx"));

                // the page's script: the last punch cell of the month right-clicked, its hourly mission asked for an hour
                string cell = browser.Eval(@"(function () {
                    window.prompt = function () { return '01:00'; };
                    window.alert = function (m) { window.saved = m; };
                    var cells = document.querySelectorAll('td.context'), cell = cells[cells.length - 1];
                    cell.dispatchEvent(new MouseEvent('contextmenu', { bubbles: true }));
                    [].filter.call(document.querySelectorAll('#SheetCards div'), function (d) { return d.textContent == 'ماموریت ساعتی'; })[0].click();
                    document.querySelector(""input[id$='BtnSave']"").click();
                    return cell.parentNode.cells[0].getAttribute('ShamsiDate') + ' ' + cell.textContent.replace(':', '');
                })()");
                // The overridden alert stores its message in window.saved. This promise checks
                // every 100 ms and settles with that message, or with '' after 30 seconds.
                Assert.Equal("عملیات با موفقیت انجام شد", browser.Eval("new Promise(function (done) {"
                    + " setInterval(function () { if (window.saved) done(window.saved); }, 100); setTimeout(done, 30000, ''); })").Trim());

                // The script returned the row's date and the cell's time without its colon; for
                // example, a cell reading 09:30 gives StartHour 930. Type 21 with Duration '100'
                // is the one-hour request.
                string[] dayAndTime = cell.Split(' ');
                Assert.Equal(1, Convert.ToInt32(SiteDb.Scalar(_site, "SELECT COUNT(*) FROM Requests WHERE EMP_NO = 1004 AND [Type] = 21 AND StartDate = @p0"
                    + " AND StartHour = @p1 AND Duration = '100'", Tools.ShDate.StrToDate(dayAndTime[0]), int.Parse(dayAndTime[1]))));
            }
        }

        [Fact]
        public void MonthlySheetExportsToPdf()
        {
            var client = OpenSheet("1004");
            ClickImage(client, "ctl00$ContentPlaceHolder1$btnExportToPDF");

            Assert.Equal("application/pdf", client.ContentType);
            // A PDF file begins with the ASCII bytes %PDF-, so the first five bytes of the body
            // are compared with that text.
            Assert.StartsWith("%PDF-", Encoding.ASCII.GetString(client.Body, 0, 5));
            // the grid's Persian text in the embedded font
            Assert.Contains("/FontFile2", Encoding.ASCII.GetString(client.Body));
        }

        [Fact]
        public void ManagerPicksHisEmployeeOnTheMonthlySheet()
        {
            var client = OpenSheet("1002");
            // Option values pair the employee number with a second field after '#'; a manager's
            // list holds his staff.
            Assert.Contains("<option value=\"1004#1\">1004 علی احمدی</option>", client.Html);
            Assert.Contains("<option value=\"1005#1\">1005 زهرا حسینی</option>", client.Html);

            string employee = "ctl00$ContentPlaceHolder1$EditEmpNo";
            // Choosing 1005 is posted as the list's auto-postback; the grid heading then names the
            // chosen employee.
            client.PostBack(null, new Dictionary<string, string> { { "__EVENTTARGET", employee }, { employee, "1005#1" } });

            Assert.StartsWith("ترددهای " + client.TextOf("ctl00_ContentPlaceHolder1_lblMonth") + " (1005 زهرا حسینی)",
                client.TextOf("ctl00_ContentPlaceHolder1_GrdShowDataFile"));
        }

        [Theory]
        [InlineData("ForgottenInOutRequest", 8, "EditForgetDate", "EditTime")]
        [InlineData("TimeLeave", 3, "EditRequestDate", "EditStartTime")]
        [InlineData("TimeDuty", 9, "EditRequestDate", "EditStartTime")]
        public void PunchPickedFromTheDaysListFillsTheTimeBox(string page, int action, string dateBox, string timeBox)
        {
            var client = OpenNewRequest(page, action);
            // The date box is a user control; its text field's name ends in $AnotherDate2, and
            // that full name is read from the HTML.
            string date = Regex.Match(client.Html, "name=\"([^\"]*\\$" + dateBox + "\\$AnotherDate2)\"").Groups[1].Value;
            // The last day 1004 punched is posted, so the days list has at least one punch to
            // offer.
            client.PostBack(Regex.Match(client.Html, "name=\"([^\"]*\\$BtnSowHours)\"").Groups[1].Value,
                new Dictionary<string, string> { { date, Tools.ShDate.DateToStr(SiteDb.LastPunchDay(_site, 1004)) } });
            // Each listed punch is a __doPostBack link with HTML-escaped quotes; group 2 is its
            // HH:MM time and group 3 the rest of its argument.
            Match punch = Regex.Match(client.Html, "__doPostBack\\(&#39;([^&]*BtnOkHours)&#39;,&#39;(\\d\\d:\\d\\d)([^&]*)&#39;\\)");
            Assert.True(punch.Success, "no punch listed");

            // Posting the link's own target and argument stands for clicking the punch.
            client.PostBack(null, new Dictionary<string, string>
            {
                { "__EVENTTARGET", punch.Groups[1].Value },
                { "__EVENTARGUMENT", punch.Groups[2].Value + punch.Groups[3].Value }
            });

            // The picked time must fill the form's time box, and the punch list table must be gone
            // from the page.
            Assert.Matches("<input[^>]*value=\"" + punch.Groups[2].Value + "\"[^>]*name=\"[^\"]*\\$" + timeBox + "\"", client.Html);
            Assert.DoesNotContain("TBL_ShowHours", client.Html);
        }

        [Fact]
        public void PunchTypeCorrectionIsListedAndOpenedAsItsOwnKind()
        {
            string forgotten = "ctl00$ContentPlaceHolder1$ForgottenInOutRequest1$";
            // A forgotten-punch request is filed first, so the grid check below can tell the two
            // kinds apart.
            OpenNewRequest("ForgottenInOutRequest", 8).PostBack(forgotten + "BtnOk", new Dictionary<string, string>
            {
                { forgotten + "EditTime", "08:10" }, { forgotten + "Edit_Description", "m16 forgotten" }
            });
            string editor = "ctl00$ContentPlaceHolder1$InOutTypeCorrectionRequest1$";
            var client = OpenNewRequest("InOutTypeCorrectionRequest", 13).PostBack(editor + "BtnOk", new Dictionary<string, string>
            {
                { editor + "EditOldTime", "16:05" }, { editor + "Edit_Description", "m16 type correction" }
            });

            // the page's grid lists type corrections only
            string grid = client.TextOf("ctl00_ContentPlaceHolder1_Requests1_GrdRequestArchive");
            Assert.Contains("m16 type correction", grid);
            Assert.DoesNotContain("m16 forgotten", grid);

            // the archive opens it in the type-correction form
            int id = Convert.ToInt32(SiteDb.Scalar(_site, "SELECT RequestsID FROM Requests WHERE Description = N'm16 type correction'"));
            var archive = new SiteClient(_site.BaseUrl, "1004").Get("Employee/RequestsArchive.aspx");
            // The select button is again found by the request id in its title.
            archive.PostBack(Regex.Match(archive.Html, "name=\"([^\"]*\\$BtnOk)\"[^>]*title=\"انتخاب درخواست " + id + "\"").Groups[1].Value);
            Assert.Matches("<input[^>]*value=\"16:05\"[^>]*name=\"[^\"]*\\$EditOldTime\"", archive.Html);
            // The opened form has the type-correction old-time box and no overtime box.
            Assert.DoesNotContain("$EditOverTime\"", archive.Html);
        }

        [Fact]
        public void LeaveAdditionOpensWithItsOwnKindChecked()
        {
            string editor = "ctl00$ContentPlaceHolder1$LeaveAdditionRequest1$";
            var client = OpenNewRequest("LeaveAdditionRequest", 7);
            client.PostBack(editor + "BtnOk", new Dictionary<string, string>
            {
                { editor + "AdditionType", "RbDeduction" }, { editor + "EditDuration", "0001:00" }, { editor + "EditDescription", "m16 decrease" }
            });
            ClickImage(client, "ctl00$ContentPlaceHolder1$Requests1$BtnAdd");
            client.PostBack(editor + "BtnOk", new Dictionary<string, string>
            {
                { editor + "AdditionType", "RbAddition" }, { editor + "EditDuration", "0001:00" }, { editor + "EditDescription", "m16 increase" }
            });

            // Reopening the decrease request after the increase one shows whether the radio
            // follows each request rather than keeping the last one shown.
            foreach (string kind in new[] { "decrease", "increase", "decrease" })
            {
                int id = Convert.ToInt32(SiteDb.Scalar(_site, "SELECT RequestsID FROM Requests WHERE Description = @p0", "m16 " + kind));
                client.PostBack(Regex.Match(client.Html, "name=\"([^\"]*\\$BtnOk)\"[^>]*title=\"انتخاب درخواست " + id + "\"").Groups[1].Value);
                MatchCollection checkedBoxes = Regex.Matches(client.Html, "<input id=\"[^\"]*_(Rb\\w+)\" type=\"radio\"[^>]*checked=\"checked\"");
                // Exactly one radio may be checked, and its id suffix must match the kind that was
                // filed.
                Assert.Single(checkedBoxes);
                Assert.Equal(kind == "decrease" ? "RbDeduction" : "RbAddition", checkedBoxes[0].Groups[1].Value);
                client.PostBack(editor + "BtnCancel");
            }
        }

        [Fact]
        public void ArchiveListsTheEmployeesRequestsAndFiltersThemByStatus()
        {
            // Seeded requests 4 and 2 belong to 1005, and request 1 does not, so it must not be
            // listed.
            var client = new SiteClient(_site.BaseUrl, "1005").Get("Employee/RequestsArchive.aspx");
            Assert.Contains("title=\"انتخاب درخواست 4\"", client.Html);
            Assert.Contains("title=\"انتخاب درخواست 2\"", client.Html);
            Assert.DoesNotContain("title=\"انتخاب درخواست 1\"", client.Html);

            string status = "ctl00$ContentPlaceHolder1$RequestsArchive1$EditStatus";
            // Status 1, the value the approved-request test also uses, keeps request 2 and drops
            // request 4.
            client.PostBack(null, new Dictionary<string, string> { { "__EVENTTARGET", status }, { status, "1" } });

            Assert.Contains("title=\"انتخاب درخواست 2\"", client.Html);
            Assert.DoesNotContain("title=\"انتخاب درخواست 4\"", client.Html);
            Assert.Contains("ماموریت ساعتی", client.TextOf("ctl00_ContentPlaceHolder1_RequestsArchive1_GrdRequestArchive"));
        }

        [Fact]
        public void ManagersArchiveListsHisStaffsRequests()
        {
            var client = new SiteClient(_site.BaseUrl, "1002").Get("Employee/RequestsArchive.aspx");
            foreach (int id in new[] { 1, 2, 3, 4 })
                Assert.Contains("title=\"انتخاب درخواست " + id + "\"", client.Html);

            string view = "ctl00$ContentPlaceHolder1$RequestsArchive1$EditChangeView";
            // View 2 is posted as the view list's auto-postback; none of the four staff requests
            // may remain listed.
            client.PostBack(null, new Dictionary<string, string> { { "__EVENTTARGET", view }, { view, "2" } });

            foreach (int id in new[] { 1, 2, 3, 4 })
                Assert.DoesNotContain("title=\"انتخاب درخواست " + id + "\"", client.Html);
        }

        /// <summary>
        /// Opens the request page as 1004 and clicks the grid's new-request button. The action is granted as the
        /// administrator does it only while the page is first loaded: the session keeps the actions it read then.
        /// </summary>
        private SiteClient OpenNewRequest(string page, int action)
        {
            SiteClient client;
            // Execute returns the number of affected rows, which is 1 only when the INSERT ran; a
            // grant that was already there is neither added nor removed.
            bool granted = SiteDb.Execute(_site, "IF NOT EXISTS (SELECT * FROM EmpRequestActions WHERE ActionId = @p0 AND EmpNo = 1004) "
                + "INSERT INTO EmpRequestActions (ActionId, EmpNo) VALUES (@p0, 1004)", action) == 1;
            try
            {
                client = new SiteClient(_site.BaseUrl, "1004").Get("Employee/" + page + ".aspx");
            }
            finally
            {
                if (granted)
                    SiteDb.Execute(_site, "DELETE FROM EmpRequestActions WHERE ActionId = @p0 AND EmpNo = 1004", action);
            }
            // A page refused for lack of permission would redirect, so the path is checked before
            // the add button is pressed.
            Assert.EndsWith("/Employee/" + page + ".aspx", client.Url.AbsolutePath);
            ClickImage(client, "ctl00$ContentPlaceHolder1$Requests1$BtnAdd");
            // The editor's heading confirms it opened empty for a new request.
            Assert.StartsWith("ثبت درخواست جدید", client.TextOf("ctl00_ContentPlaceHolder1_LblDesc"));
            return client;
        }

        /// <summary>The attendance sheet: action 11, which the seed leaves without permission, granted while it opens (by <paramref name="open"/> when given).</summary>
        private SiteClient OpenSheet(string user, Action open = null)
        {
            // Only a flip from 0 to 1 counts as permitted, so the finally block resets the flag
            // only when this call set it.
            bool permitted = SiteDb.Execute(_site, "UPDATE [Action] SET IsPermission = 1 WHERE ActionId = 11 AND IsPermission = 0") == 1;
            // EmpNo is matched with user parsed as a number; the grant, like the flag, is undone
            // only if this call created it.
            bool granted = SiteDb.Execute(_site, "IF NOT EXISTS (SELECT * FROM EmpRequestActions WHERE ActionId = 11 AND EmpNo = @p0) "
                + "INSERT INTO EmpRequestActions (ActionId, EmpNo) VALUES (11, @p0)", double.Parse(user)) == 1;
            try
            {
                if (open != null)
                {
                    open();
                    return null;
                }
                return new SiteClient(_site.BaseUrl, user).Get("Employee/ShowDateFile.aspx");
            }
            finally
            {
                if (granted)
                    SiteDb.Execute(_site, "DELETE FROM EmpRequestActions WHERE ActionId = 11 AND EmpNo = @p0", double.Parse(user));
                if (permitted)
                    SiteDb.Execute(_site, "UPDATE [Action] SET IsPermission = 0 WHERE ActionId = 11");
            }
        }

        private static void ClickImage(SiteClient client, string name)
        {
            // ASP.NET treats an image button as clicked when name.x and name.y are posted; 5,5 is
            // a point inside the image.
            client.PostBack(null, new Dictionary<string, string> { { name + ".x", "5" }, { name + ".y", "5" } });
        }

        private static string FirstRow(string html)
        {
            // The first row whose cell has a ShamsiDate attribute, matched lazily up to its own
            // </tr>; Singleline lets '.' span line breaks.
            Match row = Regex.Match(html, "<tr>\\s*<td[^>]*ShamsiDate=.*?</tr>", RegexOptions.Singleline);
            // Tags become spaces so that the cells stay apart, and the ends are trimmed.
            return Regex.Replace(row.Value, "<[^>]*>", " ").Trim();
        }
    }
}
