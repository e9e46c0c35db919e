/*
 * Drives the employee request pages over HTTP the way a browser would, then checks both the
 * rendered grid and the Requests table. Most tests go through File, which chains Open, Add and
 * Save. Open grants the page's action to the user in EmpRequestActions only for the GET, Add
 * clicks the grid's add button, and Save posts the editor fields under their full control names.
 * Save then asserts that the client stayed on the page. Name, Link and Fields turn short control
 * paths into generated names by matching the current HTML, so they must run on the page that holds
 * the control. Day and CurEmpNo supply dates and inbox holders.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;
using ZENMEFEN.Tools;

namespace ZENMEFEN.WorkFlows.Web.Site.Tests
{
    /// <summary>
    /// The employee request pages (request grid + editor popup): an employee of section 2 (1004, 1005) files a
    /// request, which lands in his grid and in the inbox of his manager 1002; he edits and deletes his own pending one.
    /// </summary>
    [Collection("site")]
    public class LeaveMissionPageTests
    {
        /// <summary>
        /// The shared "site" fixture, which supplies the base URL and the database that SiteDb
        /// queries.
        /// </summary>
        private readonly SiteFixture _site;

        public LeaveMissionPageTests(SiteFixture site)
        {
            _site = site;
        }

        [Fact]
        public void DailyLeaveIsFiledShownInTheGridAndSentToTheDelegate()
        {
            // Both ends are Day(1), so this is a one-day leave. The description is the key that
            // the later queries use to find the row.
            var c = File("1004", "Employee/DailyRequest.aspx", 1, "DailyRequest1$BtnOk", new Dictionary<string, string>
            {
                { "EditStartDate$AnotherDate2", Day(1) }, { "EditEndDate$AnotherDate2", Day(1) }, { "EditDescription", "m2 daily leave" }
            });

            Assert.Contains("m2 daily leave", Grid(c));
            // the seed has manager 1002 delegating section 2's daily leave to 1007 (Conferment)
            Assert.Equal(1007.0, CurEmpNo(1004, "m2 daily leave"));

            // a ten-character start that is no date is refused and nothing is filed
            c = File("1004", "Employee/DailyRequest.aspx", 1, "DailyRequest1$BtnOk", new Dictionary<string, string>
            {
                { "EditStartDate$AnotherDate2", Day(1).Substring(0, 5) + "13/01" }, { "EditEndDate$AnotherDate2", Day(1) }, { "EditDescription", "m2 no date" }
            });
            // The start keeps the year and slash of a real date and then adds month 13, day 01. It
            // has the same length as a valid date but an impossible month, so the page shows its
            // start-date error.
            Assert.Contains("تاریخ شروع را درست وارد نمایید.", c.Html);
            // Counting rows by the description proves the refused post wrote nothing. The extra
            // Scalar argument is bound as @p0.
            Assert.Equal(0, Convert.ToInt32(SiteDb.Scalar(_site, "SELECT COUNT(*) FROM Requests WHERE Description = @p0", "m2 no date")));
        }

        [Fact]
        public void ManagerFilesADailyLeaveForAGroupAndStillEditsHisOwn()
        {
            // The finally block deletes all three descriptions whichever assertion fails, so a
            // rerun starts without these rows.
            try
            {
                const string page = "Employee/DailyRequest.aspx";
                // 1002 files his own leave first. Its id is read next so that the request can be
                // picked from the grid after a group has been chosen.
                var c = File("1002", page, 1, "DailyRequest1$BtnOk", new Dictionary<string, string>
                {
                    { "EditStartDate$AnotherDate2", Day(13) }, { "EditEndDate$AnotherDate2", Day(13) }, { "EditDescription", "m2 own leave" }
                });
                int id = Convert.ToInt32(SiteDb.Scalar(_site, "SELECT RequestsID FROM Requests WHERE EMP_NO = 1002 AND Description = @p0", "m2 own leave"));

                // he picks 1004 and 1005 in the group popup; opened again, it shows them ticked
                Add(c).PostBack(null, AdminPageTests.Event(Link(c, "DailyRequest1$showModalPopup"), ""));
                // The group popup is opened through a link button's __doPostBack target, found by
                // Link. The OK post sends both checkbox values under names resolved from the HTML
                // with the popup open, since the dictionary is built before PostBack runs.
                c.PostBack(null, new Dictionary<string, string>(AdminPageTests.Event(Link(c, "DailyRequest1$BtnGroupOk"), ""))
                {
                    { Name(c, "EditGroupEmpNo$1"), "1004" }, { Name(c, "EditGroupEmpNo$2"), "1005" }
                });
                c.PostBack(null, AdminPageTests.Event(Link(c, "DailyRequest1$showModalPopup"), ""));
                // The pattern counts input tags whose name holds EditGroupEmpNo$ and a digit and
                // that carry checked. A count of 2 means both picks survived the round trip.
                Assert.Equal(2, Regex.Matches(c.Html, "<input[^>]*EditGroupEmpNo\\$\\d[^>]*checked").Count);
                // OK closes the reopened popup, so the editor is in front again before saving.
                c.PostBack(null, AdminPageTests.Event(Link(c, "DailyRequest1$BtnGroupOk"), ""));

                // Save is used rather than File because the editor is already open with the group
                // chosen. One save writes a request for each chosen employee, counted as 2 next.
                Save(c, page, "DailyRequest1$BtnOk", new Dictionary<string, string>
                {
                    { "EditStartDate$AnotherDate2", Day(14) }, { "EditEndDate$AnotherDate2", Day(14) }, { "EditDescription", "m2 group leave" }
                });
                Assert.Equal(2, Convert.ToInt32(SiteDb.Scalar(_site, "SELECT COUNT(*) FROM Requests WHERE EMP_NO IN (1004, 1005) AND Description = @p0", "m2 group leave")));

                // the group stays chosen, yet editing his own request saves the edit
                Select(c, id).PostBack(Name(c, "DailyRequest1$BtnOk"), Fields(c, new Dictionary<string, string> { { "EditDescription", "m2 own leave edited" } }));
                // Select reopens the editor on his own request by id, and only the description is
                // posted. Reading it back by RequestsID shows the edit landed on that row even
                // though a group is still chosen.
                Assert.Equal("m2 own leave edited", SiteDb.Scalar(_site, "SELECT Description FROM Requests WHERE RequestsID = @p0", id));
            }
            finally
            {
                // Deleting by the three descriptions also covers the edited text, so the cleanup
                // holds whether or not the edit step ran.
                SiteDb.Execute(_site, "DELETE FROM Requests WHERE Description IN (@p0, @p1, @p2)", "m2 own leave", "m2 own leave edited", "m2 group leave");
            }
        }

        [Fact]
        public void ManagerFilesAShiftReplaceForAGroupFromEachOnesOwnGroup()
        {
            // The save below posts no description, so the rows are found and deleted by this text,
            // which the page writes itself.
            const string description = "ثبت جابجایی در شیفت";
            // Moves 1005 into group 2 so that the two chosen employees sit in different groups.
            // The finally block puts him back in group 1.
            SiteDb.Execute(_site, "UPDATE EMPLOYEE SET GRP_NO = 2 WHERE EMP_NO = 1005");
            try
            {
                const string page = "Employee/ShiftReplaceRequest.aspx";
                // Open and Add are called by hand instead of File because the group has to be
                // picked between opening the editor and saving.
                var c = Add(Open("1002", page, 6));
                c.PostBack(null, AdminPageTests.Event(Link(c, "UC_ShiftReplaceRequest1$showModalPopup"), ""));
                c.PostBack(null, new Dictionary<string, string>(AdminPageTests.Event(Link(c, "UC_ShiftReplaceRequest1$BtnGroupOk"), ""))
                {
                    { Name(c, "EditGroupEmpNo$1"), "1004" }, { Name(c, "EditGroupEmpNo$2"), "1005" }
                });
                // EditNewGroup is 2 for the whole save. The StartHour check afterwards expects
                // each row to hold its employee's own group instead: 1 for 1004, 2 for 1005.
                Save(c, page, "UC_ShiftReplaceRequest1$BtnOk", new Dictionary<string, string>
                {
                    { "EditRequestDate$AnotherDate2", Day(15) }, { "EditDuration", "1" }, { "EditNewGroup", "2" }
                });

                // each request moves its employee from the group he is in (1004 in group 1, 1005 in group 2)
                foreach (double empNo in new[] { 1004d, 1005d })
                    Assert.Equal(empNo == 1004 ? 1 : 2, Convert.ToInt32(SiteDb.Scalar(_site, "SELECT StartHour FROM Requests WHERE EMP_NO = @p0 AND Description = @p1", empNo, description)));
            }
            finally
            {
                // Restores the group first, then removes the rows by the page's description,
                // whether the test passed or not.
                SiteDb.Execute(_site, "UPDATE EMPLOYEE SET GRP_NO = 1 WHERE EMP_NO = 1005");
                SiteDb.Execute(_site, "DELETE FROM Requests WHERE Description = @p0", description);
            }
        }

        [Fact]
        public void DailyLeaveOverAFridayIsFiledAndTheEditorNamesOnlyThatHoliday()
        {
            // Starts ten days out and steps one day at a time to the first Friday on or after it,
            // which takes at most six steps.
            DateTime friday = DateTime.Today.AddDays(10);
            while (friday.DayOfWeek != DayOfWeek.Friday)
                friday = friday.AddDays(1);
            // The start is the Thursday before and the end is the Friday. Both are formatted with
            // ShDate.DateToStr, as Day does.
            var c = File("1004", "Employee/DailyRequest.aspx", 1, "DailyRequest1$BtnOk", new Dictionary<string, string>
            {
                { "EditStartDate$AnotherDate2", ShDate.DateToStr(friday.AddDays(-1)) }, { "EditEndDate$AnotherDate2", ShDate.DateToStr(friday) },
                { "EditDescription", "m2 over friday" }
            });

            // the group's Friday shift is the rest shift: the notice stays open over the editor, the request is filed
            Assert.Equal("تاریخ " + ShDate.DateToStr(friday) + " استراحت میباشد", c.TextOf(Regex.Match(c.Html, "id=\"([^\"]*_TdHoliday)\"").Groups[1].Value));
            // Duration is stored as text. "2" counts both days, the Friday included, even though
            // the editor showed the rest-day notice.
            Assert.Equal("2", SiteDb.Scalar(_site, "SELECT Duration FROM Requests WHERE EMP_NO = 1004 AND Description = @p0", "m2 over friday"));
        }

        [Fact]
        public void DailyMissionIsFiledShownInTheGridAndSentToTheManager()
        {
            var c = File("1004", "Employee/DailyDuty.aspx", 2, "DailyDuty1$BtnOk", new Dictionary<string, string>
            {
                { "EditStartDate$AnotherDate2", Day(2) }, { "EditEndDate$AnotherDate2", Day(2) },
                { "Edit_Source", "تهران" }, { "Edit_Distination", "قم" }, { "Edit_Description", "m2 daily mission" }
            });

            Assert.Contains("m2 daily mission", Grid(c));
            // No delegation covers the daily mission, so this request waits with 1002, unlike the
            // daily leave, which goes to 1007.
            Assert.Equal(1002.0, CurEmpNo(1004, "m2 daily mission"));
        }

        [Fact]
        public void HourlyLeaveIsFiledShownInTheGridAndSentToTheManager()
        {
            // The three time fields agree with each other: 10:00 plus 01:30 gives 11:30.
            var c = File("1005", "Employee/TimeLeave.aspx", 3, "TimeLeave1$BtnOK", new Dictionary<string, string>
            {
                { "EditRequestDate$AnotherDate2", Day(4) }, { "EditStartTime", "10:00" }, { "EditDuration", "01:30" },
                { "EditEndTime", "11:30" }, { "Edit_Description", "m2 hourly leave" }
            });

            Assert.Contains("m2 hourly leave", Grid(c));
            Assert.Equal(1002.0, CurEmpNo(1005, "m2 hourly leave"));
        }

        [Fact]
        public void HourlyMissionIsFiledShownInTheGridAndSentToTheManager()
        {
            // Same consistency as the hourly leave: 09:00 plus 02:00 gives 11:00.
            var c = File("1005", "Employee/TimeDuty.aspx", 9, "TimeDuty1$BtnOk", new Dictionary<string, string>
            {
                { "EditRequestDate$AnotherDate2", Day(5) }, { "EditStartTime", "09:00" }, { "EditDuration", "02:00" },
                { "EditEndTime", "11:00" }, { "Edit_Description", "m2 hourly mission" }
            });

            Assert.Contains("m2 hourly mission", Grid(c));
            Assert.Equal(1002.0, CurEmpNo(1005, "m2 hourly mission"));
        }

        [Fact]
        public void ExitWithoutReturnIsFiledShownInTheGridAndSentToTheManager()
        {
            // Only a start and an end time are posted here, with no duration field.
            var c = File("1005", "Employee/TimeDutyNoReturn.aspx", 12, "TimeDutyNoReturn1$BtnOk", new Dictionary<string, string>
            {
                { "EditRequestDate$AnotherDate2", Day(6) }, { "EditStartTime", "14:00" }, { "EditEndTime", "16:00" },
                { "Edit_Description", "m2 no return" }
            });

            Assert.Contains("m2 no return", Grid(c));
            Assert.Equal(1002.0, CurEmpNo(1005, "m2 no return"));
        }

        [Fact]
        public void OwnPendingRequestIsEditedThenDeletedFromTheGrid()
        {
            // 1004 files a mission to get a pending request of his own to edit and delete.
            var c = File("1004", "Employee/TimeDuty.aspx", 9, "TimeDuty1$BtnOk", new Dictionary<string, string>
            {
                { "EditRequestDate$AnotherDate2", Day(8) }, { "EditStartTime", "08:00" }, { "EditDuration", "01:00" },
                { "EditEndTime", "09:00" }, { "Edit_Description", "m2 to edit" }
            });
            // The id is needed to find the row's select button by its title.
            int id = Convert.ToInt32(SiteDb.Scalar(_site, "SELECT RequestsID FROM Requests WHERE EMP_NO = 1004 AND Description = @p0", "m2 to edit"));

            // Select opens the editor on the request. The save carries only the changed
            // description, mapped to its full control name.
            Select(c, id).PostBack(Name(c, "TimeDuty1$BtnOk"), Fields(c, new Dictionary<string, string> { { "Edit_Description", "m2 edited" } }));
            Assert.Equal("m2 edited", SiteDb.Scalar(_site, "SELECT Description FROM Requests WHERE RequestsID = @p0", id));
            Assert.Contains("m2 edited", Grid(c));

            // Delete goes through the same select-then-click path. Both the row count and the grid
            // text must lose the request.
            Select(c, id).PostBack(Name(c, "TimeDuty1$BtnDelete"));
            Assert.Equal(0, Convert.ToInt32(SiteDb.Scalar(_site, "SELECT COUNT(*) FROM Requests WHERE RequestsID = @p0", id)));
            Assert.DoesNotContain("m2 edited", Grid(c));
        }

        [Fact]
        public void AfterViewingAnApprovedMissionANewOneCanStillBeFiled()
        {
            // Opens as 1005 on the hourly mission page with action 9 granted during the GET.
            var c = Open("1005", "Employee/TimeDuty.aspx", 9);
            string status = Name(c, "Requests1$EditStatus");
            // The status filter is an autopostback list, so it is sent as __EVENTTARGET along with
            // its value 1, and the grid reloads under that status.
            c.PostBack(null, new Dictionary<string, string> { { "__EVENTTARGET", status }, { status, "1" } });
            // Takes the first select button of the filtered grid. The editor it opens has no save
            // button, which the next line checks.
            c.PostBack(Regex.Match(c.Html, "name=\"([^\"]*\\$GrdRequestArchive\\$[^\"]*\\$BtnOk)\"").Groups[1].Value);
            Assert.DoesNotContain("TimeDuty1$BtnOk", c.Html);
            // Cancel closes the read-only editor. The add and save that follow on the same client
            // must then still produce a filed request.
            c.PostBack(Name(c, "TimeDuty1$BtnCancel"));

            Save(Add(c), "Employee/TimeDuty.aspx", "TimeDuty1$BtnOk", new Dictionary<string, string>
            {
                { "EditRequestDate$AnotherDate2", Day(7) }, { "EditStartTime", "13:00" }, { "EditDuration", "01:00" },
                { "EditEndTime", "14:00" }, { "Edit_Description", "m2 after view" }
            });
            Assert.Equal(1002.0, CurEmpNo(1005, "m2 after view"));
        }

        /// <summary>
        /// As the user: GETs the page, opens the editor for a new request (the grid's add button), fills the editor's
        /// fields (named by the end of their names) and clicks its save button.
        /// </summary>
        private SiteClient File(string user, string page, int action, string button, Dictionary<string, string> fields)
        {
            // Any control missing along the chain fails in Name with the field and URL in its
            // message.
            return Save(Add(Open(user, page, action)), page, button, fields);
        }

        /// <summary>GETs the page as the user, allowed the page's action (as the administrator grants it) meanwhile.</summary>
        private SiteClient Open(string user, string page, int action)
        {
            // The IF NOT EXISTS insert affects one row only when the grant was missing. So granted
            // is true only then, and only a grant made here is removed while a seeded grant stays.
            // The user string is parsed to a double for EmpNo.
            bool granted = SiteDb.Execute(_site, "IF NOT EXISTS (SELECT * FROM EmpRequestActions WHERE ActionId = @p0 AND EmpNo = @p1) "
                + "INSERT INTO EmpRequestActions (ActionId, EmpNo) VALUES (@p0, @p1)", action, double.Parse(user)) == 1;
            try
            {
                // The page is fetched while the grant exists. Later postbacks on the returned
                // client run after the grant has been removed.
                return new SiteClient(_site.BaseUrl, user).Get(page);
            }
            finally
            {
                if (granted)
                    SiteDb.Execute(_site, "DELETE FROM EmpRequestActions WHERE ActionId = @p0 AND EmpNo = @p1", action, double.Parse(user));
            }
        }

        private static SiteClient Add(SiteClient c)
        {
            // The add control is an image button, so its click is posted as name.x and name.y, not
            // as a plain button name.
            string add = Name(c, "Requests1$BtnAdd");
            return c.PostBack(null, new Dictionary<string, string> { { add + ".x", "1" }, { add + ".y", "1" } });
        }

        private static SiteClient Save(SiteClient c, string page, string button, Dictionary<string, string> fields)
        {
            c.PostBack(Name(c, button), Fields(c, fields));
            // If the post ended on another URL, the failure message adds the texts of the
            // Lbl_ErrorTypeName, Lbl_ErrorMessageEng and Txt_ErrorDetail elements found there.
            Assert.True(c.Url.AbsolutePath.EndsWith(page), c.Url + ": " + c.TextOf("Lbl_ErrorTypeName") + " " + c.TextOf("Lbl_ErrorMessageEng") + " " + c.TextOf("Txt_ErrorDetail"));
            return c;
        }

        /// <summary>Clicks the grid's select button of the request: the editor opens on it.</summary>
        private static SiteClient Select(SiteClient c, int requestId)
        {
            // Each select button carries a title naming its request id. Requiring that title picks
            // this request's row rather than the first row in the grid.
            Match m = Regex.Match(c.Html, "name=\"([^\"]*\\$GrdRequestArchive\\$[^\"]*\\$BtnOk)\"[^>]*title=\"انتخاب درخواست " + requestId + "\"");
            Assert.True(m.Success, "request " + requestId + " not in the grid");
            return c.PostBack(m.Groups[1].Value);
        }

        /// <summary>Text of the request grid.</summary>
        private static string Grid(SiteClient c)
        {
            // The grid is found by an id ending in _GrdRequestArchive. TextOf then returns its
            // text content.
            Match m = Regex.Match(c.Html, "id=\"([^\"]*_GrdRequestArchive)\"");
            Assert.True(m.Success, "no request grid on " + c.Url);
            return c.TextOf(m.Groups[1].Value);
        }

        private static Dictionary<string, string> Fields(SiteClient c, Dictionary<string, string> bySuffix)
        {
            // Each key is resolved against the current HTML, so a field absent from the page fails
            // in Name before anything is posted.
            var fields = new Dictionary<string, string>();
            foreach (var f in bySuffix)
                fields[Name(c, f.Key)] = f.Value;
            return fields;
        }

        /// <summary>Full name of the form field whose name ends with the given control path.</summary>
        private static string Name(SiteClient c, string suffix)
        {
            // The $ before the suffix means only whole trailing segments of a control path match.
            // The first match in the HTML wins.
            Match m = Regex.Match(c.Html, "name=\"([^\"]*\\$" + Regex.Escape(suffix) + ")\"");
            Assert.True(m.Success, "no field " + suffix + " on " + c.Url);
            return m.Groups[1].Value;
        }

        /// <summary>Event target of the link button whose name ends with the given control path.</summary>
        private static string Link(SiteClient c, string suffix)
        {
            // The target is accepted in __doPostBack whether it is quoted with plain quotes or
            // with &#39;, as it is when rendered inside an attribute.
            Match m = Regex.Match(c.Html, "__doPostBack\\((?:'|&#39;)([^'&]*\\$" + Regex.Escape(suffix) + ")(?:'|&#39;)");
            Assert.True(m.Success, "no link " + suffix + " on " + c.Url);
            return m.Groups[1].Value;
        }

        /// <summary>A Shamsi date some days ahead that is not a Friday.</summary>
        private static string Day(int ahead)
        {
            DateTime d = DateTime.Today.AddDays(ahead);
            // Twenty days is 6 mod 7, so a Friday moves to a Thursday, and the result is never a
            // Friday.
            if (d.DayOfWeek == DayOfWeek.Friday)
                d = d.AddDays(20);
            return ShDate.DateToStr(d);
        }

        private double CurEmpNo(double empNo, string description)
        {
            // CurEmp_NO is the employee whose inbox the request is in. The row is picked by
            // employee and description, which assumes one such row.
            return Convert.ToDouble(SiteDb.Scalar(_site, "SELECT CurEmp_NO FROM Requests WHERE EMP_NO = @p0 AND Description = @p1", empNo, description));
        }
    }
}
