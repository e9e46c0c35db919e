/*
 * Uses the admin's role pages through SiteClient sessions by building WebForms postbacks by hand,
 * then checks the stored result with SiteDb queries. RowBox finds a grid row's selection check box
 * by the employee number shown in it, ListBox finds the generated name of a check-box-list item by
 * its value, and Click builds an image button's click fields. Each response supplies the control
 * names and selection state that the next postback needs, so steps run in order. Tests that
 * replace seeded managers put them back before finishing, and the last test shows a user without
 * admin rights being redirected to NotAccess.aspx.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace ZENMEFEN.WorkFlows.Web.Site.Tests
{
    /// <summary>
    /// The admin's pages for section managers and their limits, supervisors, print viewers, wardens,
    /// access-time groups and news, used as the admin uses them.
    /// </summary>
    [Collection("site")]
    public class AdminRolesPageTests
    {
        /// <summary>
        /// Name prefix of controls in the master page's content placeholder. Nested user controls
        /// add their own id and '$' after it.
        /// </summary>
        private const string P = "ctl00$ContentPlaceHolder1$";
        private readonly SiteFixture _site;

        public AdminRolesPageTests(SiteFixture site)
        {
            _site = site;
        }

        [Fact]
        public void AdminSetsTheManagerOfASection()
        {
            const string uc = P + "InsertManagers1$";
            var client = new SiteClient(_site.BaseUrl, "admin").Get("Admin/InsertManagers.aspx");
            // Selects grid row 0. The queries below read SEC_NO 1, so the test relies on that
            // section being listed first.
            client.PostBack(null, new Dictionary<string, string> { { "__EVENTTARGET", uc + "GrdManager" }, { "__EVENTARGUMENT", "Select$0" } });
            Assert.Equal("مدیریت", client.TextOf("ctl00_ContentPlaceHolder1_InsertManagers1_lblSec"));

            // The overtime limit is typed as hours:minutes and stored as its digits, so "005:00"
            // becomes 500.
            client.PostBack(uc + "BtnOk", new Dictionary<string, string> { { uc + "Edit_EmpManager", "1002" }, { uc + "Edit_LimitOvertime", "005:00" } });
            Assert.Equal("با موفقیت انجام شد", client.TextOf("ctl00_ContentPlaceHolder1_InsertManagers1_lblConfirm"));
            Assert.Equal(1002.0, Convert.ToDouble(SiteDb.Scalar(_site, "SELECT EmpManager FROM SECTIONS WHERE SEC_NO = 1")));
            Assert.Equal(500, Convert.ToInt32(SiteDb.Scalar(_site, "SELECT WF_LimitOverTime FROM SECTIONS WHERE SEC_NO = 1")));
            // Replacing manager 1001 with 1002 must also log one ManagerReplace row with the old
            // and new numbers.
            Assert.Equal(1, Convert.ToInt32(SiteDb.Scalar(_site, "SELECT COUNT(*) FROM ManagerReplace WHERE SecNo = 1 AND OldManagerEmpNo = 1001 AND NewManagerEmpNo = 1002")));

            // the seeded manager back
            client.PostBack(uc + "BtnOk", new Dictionary<string, string> { { uc + "Edit_EmpManager", "1001" }, { uc + "Edit_LimitOvertime", "000:00" } });
            // The restore is asserted so that a failed put-back shows up here rather than in other
            // tests.
            Assert.Equal(1001.0, Convert.ToDouble(SiteDb.Scalar(_site, "SELECT EmpManager FROM SECTIONS WHERE SEC_NO = 1")));
        }

        [Fact]
        public void ReplacingAManagerRevokesHisDelegationsAndLeavesRevokedOnesRevoked()
        {
            const string uc = P + "InsertManagers1$";
            // Two delegations by manager 1003 in section 3: this one is live (IsDelete 0) and the
            // next one is already revoked (IsDelete 1).
            SiteDb.Execute(_site, "INSERT INTO Conferment (EmpManager, EMP_NO, SEC_NO, ActionID, PermitValue, StartDate, EndDate, IsDelete) "
                + "VALUES (1003, 1006, 3, 3, 100, '2026-01-01', '2030-01-01', 0)");
            SiteDb.Execute(_site, "INSERT INTO Conferment (EmpManager, EMP_NO, SEC_NO, ActionID, PermitValue, StartDate, EndDate, IsDelete) "
                + "VALUES (1003, 1009, 3, 1, 1, '2026-01-01', '2030-01-01', 1)");
            try
            {
                var client = new SiteClient(_site.BaseUrl, "admin").Get("Admin/InsertManagers.aspx");
                // Row 2 is expected to be section 3, which lblSec confirms before anything is
                // saved.
                client.PostBack(null, new Dictionary<string, string> { { "__EVENTTARGET", uc + "GrdManager" }, { "__EVENTARGUMENT", "Select$2" } });
                Assert.Equal("فنی", client.TextOf("ctl00_ContentPlaceHolder1_InsertManagers1_lblSec"));

                // With chbRevokeConferment ticked, replacing 1003 with 1006 must mark the live
                // delegation deleted and leave the revoked one as it is, giving 2 rows with
                // IsDelete 1.
                client.PostBack(uc + "BtnOk", new Dictionary<string, string> { { uc + "Edit_EmpManager", "1006" }, { uc + "Edit_LimitOvertime", "001:00" }, { uc + "chbRevokeConferment", "on" } });

                Assert.Equal("با موفقیت انجام شد", client.TextOf("ctl00_ContentPlaceHolder1_InsertManagers1_lblConfirm"));
                Assert.Equal(2, Convert.ToInt32(SiteDb.Scalar(_site, "SELECT COUNT(*) FROM Conferment WHERE SEC_NO = 3 AND IsDelete = 1")));
            }
            finally
            {
                // the seeded manager back
                var client = new SiteClient(_site.BaseUrl, "admin").Get("Admin/InsertManagers.aspx");
                // The restore selects the row again in a new session, so it works even if the body
                // failed partway through.
                client.PostBack(null, new Dictionary<string, string> { { "__EVENTTARGET", uc + "GrdManager" }, { "__EVENTARGUMENT", "Select$2" } });
                client.PostBack(uc + "BtnOk", new Dictionary<string, string> { { uc + "Edit_EmpManager", "1003" }, { uc + "Edit_LimitOvertime", "001:00" } });
                // Removes both inserted delegations.
                SiteDb.Execute(_site, "DELETE FROM Conferment WHERE SEC_NO = 3");
            }
            // Runs only when the body passed, since an exception leaves after the finally block.
            // It confirms that the restore brought 1003 back.
            Assert.Equal(1003.0, Convert.ToDouble(SiteDb.Scalar(_site, "SELECT EmpManager FROM SECTIONS WHERE SEC_NO = 3")));
        }

        [Fact]
        public void AdminSetsTheLimitsOfAManagerForHisSection()
        {
            var client = new SiteClient(_site.BaseUrl, "admin").Get("Admin/LimitManager.aspx");
            // Choosing manager 1003 posts back first, so that the page loads his section before
            // the limits are saved.
            client.PostBack(null, new Dictionary<string, string> { { "__EVENTTARGET", P + "Edit_ManagerNo" }, { P + "Edit_ManagerNo", "1003" } });
            client.PostBack(P + "Btn_Save", new Dictionary<string, string> { { P + "Edit_DailyLeave", "4" }, { P + "Edit_TimeLeave", "02:30" } });

            Assert.Contains("jAlert('با موفقیت ثبت شد!'", client.Html);
            // The save writes 11 LimitedManager rows for 1003 in section 3. Daily leave is stored
            // under action 1 as 4, and hourly leave under action 3 as 230, taken from "02:30".
            Assert.Equal(11, Convert.ToInt32(SiteDb.Scalar(_site, "SELECT COUNT(*) FROM LimitedManager WHERE Manager_EmpNO = 1003 AND Sec_No = 3")));
            Assert.Equal("4", SiteDb.Scalar(_site, "SELECT LimitDuration FROM LimitedManager WHERE Manager_EmpNO = 1003 AND Sec_No = 3 AND ActionID = 1").ToString());
            Assert.Equal("230", SiteDb.Scalar(_site, "SELECT LimitDuration FROM LimitedManager WHERE Manager_EmpNO = 1003 AND Sec_No = 3 AND ActionID = 3").ToString());
        }

        [Fact]
        public void AdminMarksASupervisorAndAssignsEmployeesToHim()
        {
            var client = new SiteClient(_site.BaseUrl, "admin").Get("Admin/InsertSupervisor.aspx");
            // Adding 1005 as supervisor sets IS_KARMAND to 2, and removing him from the supervisor
            // grid sets it back to 0.
            client.PostBack(null, Click(P + "InsertSupervisor1$btnAdd", RowBox(client, "GrdEmployee", "1005")));
            Assert.Equal(2, Convert.ToInt32(SiteDb.Scalar(_site, "SELECT IS_KARMAND FROM EMPLOYEE WHERE EMP_NO = 1005")));
            client.PostBack(null, Click(P + "InsertSupervisor1$btnDel", RowBox(client, "GrdSupervisor", "1005")));
            Assert.Equal(0, Convert.ToInt32(SiteDb.Scalar(_site, "SELECT IS_KARMAND FROM EMPLOYEE WHERE EMP_NO = 1005")));

            const string uc = P + "EmployeeSupervisor1$";
            client.Get("Admin/EmployeeSupervisor.aspx");
            // The supervisor is chosen through a list postback, so that the employee grids are
            // rebuilt for 1009 before 1006 is added.
            client.PostBack(null, new Dictionary<string, string> { { "__EVENTTARGET", uc + "EditSupervisor" }, { uc + "EditSupervisor", "1009" } });
            client.PostBack(null, Click(uc + "btnAdd", RowBox(client, "GrdEmployees", "1006")));
            // The assignment is an EmployeeManagers row with OperationsID 6.
            Assert.Equal(1, Convert.ToInt32(SiteDb.Scalar(_site, "SELECT COUNT(*) FROM EmployeeManagers WHERE ManagerEmpNo = 1009 AND OperationsID = 6 AND EMP_NO = 1006")));
            Assert.NotNull(RowBox(client, "GrdSelectedEmployees", "1006"));
        }

        [Fact]
        public void AdminMarksAPrintViewerAndAssignsEmployeesToHim()
        {
            var client = new SiteClient(_site.BaseUrl, "admin").Get("Admin/InsertPrintViewer.aspx");
            client.PostBack(null, Click(P + "InsertPrintViewer1$btnAdd", RowBox(client, "GrdEmployee", "1003")));
            Assert.True(Convert.ToBoolean(SiteDb.Scalar(_site, "SELECT IsPrintViewer FROM EMPLOYEE WHERE EMP_NO = 1003")));

            const string uc = P + "EmployeePrintViewer1$";
            client.Get("Admin/EmployeePrintViewer.aspx");
            client.PostBack(null, new Dictionary<string, string> { { "__EVENTTARGET", uc + "EditSupervisor" }, { uc + "EditSupervisor", "1003" } });
            client.PostBack(null, Click(uc + "btnAdd", RowBox(client, "GrdEmployees", "1006")));
            // Print viewers use the same table as supervisors and are told apart by OperationsID
            // 7.
            Assert.Equal(1, Convert.ToInt32(SiteDb.Scalar(_site, "SELECT COUNT(*) FROM EmployeeManagers WHERE ManagerEmpNo = 1003 AND OperationsID = 7 AND EMP_NO = 1006")));
        }

        [Fact]
        public void AdminMarksAWardenAndGivesHimSectionsAndCards()
        {
            var client = new SiteClient(_site.BaseUrl, "admin").Get("Admin/InsertWarden.aspx");
            client.PostBack(null, Click(P + "InsertWarden1$btnAdd", RowBox(client, "GrdEmployee", "1007")));
            Assert.True(Convert.ToBoolean(SiteDb.Scalar(_site, "SELECT IsWarden FROM EMPLOYEE WHERE EMP_NO = 1007")));

            client.Get("Admin/SetAccessWarden.aspx");
            // After warden 1007 is chosen, the list items are posted under their generated names,
            // found by value. The saved rows keep the part before '#', so they hold section 4 and
            // card 57.
            client.PostBack(null, new Dictionary<string, string> { { "__EVENTTARGET", P + "Cmb_Warden" }, { P + "Cmb_Warden", "1007" } });
            client.PostBack(P + "BtnSave", new Dictionary<string, string>
            {
                { ListBox(client, "CHL_Sections", "4#0"), "4#0" },
                { ListBox(client, "CHL_Cards", "57#0"), "57#0" },
                { P + "Txt_DayCount", "30" }
            });

            Assert.Equal("با موفقیت ثبت شد", client.TextOf("ctl00_ContentPlaceHolder1_lblErr"));
            Assert.Equal(1, Convert.ToInt32(SiteDb.Scalar(_site, "SELECT COUNT(*) FROM WardenSection WHERE WardenEmp_NO = 1007 AND SecNo = 4")));
            Assert.Equal(1, Convert.ToInt32(SiteDb.Scalar(_site, "SELECT COUNT(*) FROM WardenCards WHERE WardenEmp_NO = 1007 AND CardNo = 57")));
            Assert.Equal(30, Convert.ToInt32(SiteDb.Scalar(_site, "SELECT WardenDayCount FROM EMPLOYEE WHERE EMP_NO = 1007")));
        }

        [Fact]
        public void AdminCreatesAnAccessTimeGroupWithHoursAndPutsAnEmployeeInIt()
        {
            var client = new SiteClient(_site.BaseUrl, "admin").Get("Admin/AccessTimeGroup.aspx");
            // Click with a null box posts only BtnAddGroup's x and y.
            client.PostBack(null, Click(P + "BtnAddGroup", null));
            client.PostBack(null, new Dictionary<string, string>
            {
                { "__EVENTTARGET", P + "EditGroupStatus" }, { P + "EditGroupStatus", "2" }, { P + "EditGroupName", "گروه آزمایشی" }
            });
            // Friday (the 7th row) off
            client.PostBack(null, new Dictionary<string, string> { { "__EVENTTARGET", P + "UserAccessTime1$gridViewTimes$ctl08$LBtnDayNo" } });
            // Saves the group with day 7 turned off by the postback above and no other field
            // posted.
            client.PostBack(P + "BtnSave", null);

            // The new group is found by its name and status 2. Day 7 must have none of hours 1, 12
            // and 24 set, and the other six days must have all three.
            int group = Convert.ToInt32(SiteDb.Scalar(_site, "SELECT AccessTimeGroupID FROM WFAccessTimeGroup WHERE GroupName = N'گروه آزمایشی' AND GroupStatus = 2"));
            Assert.Equal(0, Convert.ToInt32(SiteDb.Scalar(_site, "SELECT COUNT(*) FROM WFUserAccessTime WHERE AccessTimeGroupID = @p0 AND DayNo = 7 AND (H1 = 1 OR H12 = 1 OR H24 = 1)", group)));
            Assert.Equal(6, Convert.ToInt32(SiteDb.Scalar(_site, "SELECT COUNT(*) FROM WFUserAccessTime WHERE AccessTimeGroupID = @p0 AND H1 = 1 AND H12 = 1 AND H24 = 1", group)));

            // 1008's current group is kept so that the second AddToGroup call can move him back.
            int seeded = Convert.ToInt32(SiteDb.Scalar(_site, "SELECT AccessTimeGroupID FROM EMPLOYEE WHERE EMP_NO = 1008"));
            client.Get("Admin/UsersAccessTimeGroup.aspx");
            AddToGroup(client, group, "1008");
            Assert.Equal(group, Convert.ToInt32(SiteDb.Scalar(_site, "SELECT AccessTimeGroupID FROM EMPLOYEE WHERE EMP_NO = 1008")));
            // The label must show the status text for status 2 of the group just chosen.
            Assert.Equal("نوع بازه : بر اساس بازه زماني", client.TextOf("ctl00_ContentPlaceHolder1_LblGroupStatus"));
            AddToGroup(client, seeded, "1008");
            Assert.Equal(seeded, Convert.ToInt32(SiteDb.Scalar(_site, "SELECT AccessTimeGroupID FROM EMPLOYEE WHERE EMP_NO = 1008")));
        }

        [Fact]
        public void AdminAddsNewsThatTheHomePageShows()
        {
            var client = new SiteClient(_site.BaseUrl, "admin").Get("Admin/ManageNews.aspx");
            client.PostBack(null, Click(P + "BtnAdd", null));
            // The start date is yesterday and the end date a week ahead, so today falls inside the
            // range the home page shows.
            client.PostBack(P + "BtnSave", new Dictionary<string, string>
            {
                { P + "EditLead", "خبر آزمایشی مدیر" },
                { P + "EditNewsValue", "متن خبر آزمایشی" },
                { P + "EditStartDate$AnotherDate2", Tools.ShDate.DateToStr(DateTime.Today.AddDays(-1)) },
                { P + "EditEndDate$AnotherDate2", Tools.ShDate.DateToStr(DateTime.Today.AddDays(7)) },
                { P + "EditIsActive", "on" }
            });
            Assert.Contains("خبر آزمایشی مدیر", client.TextOf("ctl00_ContentPlaceHolder1_GrdNews"));

            // The news must appear on the home page of user 1004, a user who is not the admin.
            client = new SiteClient(_site.BaseUrl, "1004").Get("Default.aspx");
            Assert.Contains("خبر آزمایشی مدیر", client.Html);
            Assert.Contains("متن خبر آزمایشی", client.Html);
        }

        [Fact]
        public void AManagerIsSentAwayFromTheAdminPagesAndReports()
        {
            var client = new SiteClient(_site.BaseUrl, "1002");
            // Each page fetched as user 1002 must end on NotAccess.aspx.
            foreach (string page in new[] { "Admin/InsertManagers.aspx", "Admin/LimitManager.aspx", "Admin/SetAccessWarden.aspx", "Admin/ManageNews.aspx", "WFReports/RPTTurnoverManager.aspx" })
                Assert.EndsWith("/NotAccess.aspx", client.Get(page).Url.AbsolutePath);
        }

        private void AddToGroup(SiteClient client, int group, string empNo)
        {
            // Group options carry values that start with "<id>#". The full value is read from the
            // page and posted to select the group, then the employee's box is ticked and btnAdd
            // clicked.
            string value = Regex.Match(client.Html, "<option[^>]*value=\"(" + group + "#[^\"]*)\"").Groups[1].Value;
            client.PostBack(null, new Dictionary<string, string> { { "__EVENTTARGET", P + "EditAccessTimeGroup" }, { P + "EditAccessTimeGroup", value } });
            client.PostBack(null, Click(P + "btnAdd", RowBox(client, "GrdFreeEmployees", empNo)));
        }

        /// <summary>Name of the select box of the grid row that shows the employee number.</summary>
        internal static string RowBox(SiteClient client, string grid, string empNo)
        {
            // Only rows written as a bare <tr> are scanned. A row qualifies when it names a $grid$
            // control and has a cell whose text, spaces aside, is exactly the number, so 100 does
            // not match ">1005<".
            foreach (Match row in Regex.Matches(client.Html, "<tr>(.*?)</tr>", RegexOptions.Singleline))
                if (row.Value.Contains("$" + grid + "$") && Regex.IsMatch(row.Value, ">\\s*" + empNo + "\\s*<"))
                    return Regex.Match(row.Value, "name=\"([^\"]+chbSelect)\"").Groups[1].Value;
            // Null when no row qualifies. A row without a chbSelect name gives an empty string
            // instead.
            return null;
        }

        private static string ListBox(SiteClient client, string list, string value)
        {
            // Check-box-list items are named list$<index>, and the pattern needs the value
            // attribute to come right after the name. It gives an empty string when nothing
            // matches.
            return Regex.Match(client.Html, "name=\"([^\"]*" + list + "\\$\\d+)\" value=\"" + value + "\"").Groups[1].Value;
        }

        /// <summary>The fields an image button's click posts (its x and y), plus a ticked box.</summary>
        internal static Dictionary<string, string> Click(string imageButton, string box)
        {
            // WebForms takes the posted name.x as the image button's click. A null box leaves only
            // the two coordinates.
            var fields = new Dictionary<string, string> { { imageButton + ".x", "5" }, { imageButton + ".y", "5" } };
            if (box != null)
                fields[box] = "on";
            return fields;
        }
    }
}
