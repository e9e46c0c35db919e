/*
 * Opens each report page as admin, presses its show button with form fields built by
 * AdminRolesPageTests' helpers, and reads the viewer's HTML table back through Rows, Row and
 * RowWith as arrays of cell texts. The expected counts are recomputed from the Requests table
 * through Count over the same From to today range that the pages open on, so the assertions hold
 * wherever the seeded dates fall.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;
using ZENMEFEN.Tools;

namespace ZENMEFEN.WorkFlows.Web.Site.Tests
{
    /// <summary>
    /// The WFReports pages: each shows the rows its report computes from the seeded requests
    /// (19 days ago .. 7 days ahead) and the seeded log, in the report viewer's table.
    /// </summary>
    [Collection("site")]
    public class ReportPageTests
    {
        /// <summary>
        /// The prefix of every content field name on these pages.
        /// </summary>
        private const string P = "ctl00$ContentPlaceHolder1$";
        private readonly SiteFixture _site;

        public ReportPageTests(SiteFixture site)
        {
            _site = site;
        }

        /// <summary>The pages open on the first day of last month .. today.</summary>
        private static DateTime From
        {
            // Uses the Gregorian calendar: on any day in March this gives 1 February of the same
            // year.
            get { return new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1); }
        }

        [Fact]
        public void LogReportListsTheSeededLog()
        {
            var client = new SiteClient(_site.BaseUrl, "admin").Get("WFReports/RPTLog.aspx");

            string[] row = RowWith(client, r => r.Contains("ثبت کاربر جدید"));
            // The first cell is skipped; the rest must be the seeded log entry 13 days ago at
            // 09:15, with the user, the page, the text and the name of 1001.
            Assert.Equal(new[] { ShDate.DateToStr(DateTime.Today.AddDays(-13)) + " 09:15", "1001", "/Admin/InsertRoles.aspx", "ثبت کاربر جدید", "1", "احمد رضایی" }, row.Skip(1));
        }

        [Fact]
        public void RequestReportListsTheRequestsOfTheChosenAction()
        {
            var client = new SiteClient(_site.BaseUrl, "admin").Get("WFReports/RPTRequest.aspx");
            client.PostBack(null, AdminRolesPageTests.Click(P + "BtnShowReport", null));

            // the first action is the daily leave: 1004's daily leave of 12 days ago shows, his hourly leave of 18 days ago doesn't
            Assert.Contains(Rows(client), r => r[0] == "1004" && r[3] == ShDate.DateToStr(DateTime.Today.AddDays(-12)) && r[5] == "تایید");
            Assert.DoesNotContain(Rows(client), r => r[3] == ShDate.DateToStr(DateTime.Today.AddDays(-18)));
        }

        [Fact]
        public void RequestByEmployeeReportCountsEachEmployeesRequests()
        {
            var client = new SiteClient(_site.BaseUrl, "admin").Get("WFReports/RPTRequestByEmp.aspx");
            var fields = AdminRolesPageTests.Click(P + "BtnShowReport", null);
            // Checking the header's select-all box (ctl01 is the header row) includes every
            // employee in the report.
            fields[P + "GrdEmployee$ctl01$chbAll"] = "on";
            client.PostBack(null, fields);

            string[] row = Row(client, r => r[0] == "1004");
            // The same From to tomorrow range as the page. Column 4 must hold the operation 5
            // count, and column 7 the count of all the employee's requests.
            int leave = Count("SELECT COUNT(*) FROM Requests WHERE EMP_NO = 1004 AND OperationsID = 5 AND StartDate >= @p0 AND StartDate < @p1");
            int all = Count("SELECT COUNT(*) FROM Requests WHERE EMP_NO = 1004 AND StartDate >= @p0 AND StartDate < @p1");
            // At least two requests keep the comparison meaningful, because a zero count cannot
            // tell a missing row from an empty one.
            Assert.True(leave >= 2, leave.ToString());
            Assert.Equal(leave.ToString(), row[4]);
            Assert.Equal(all.ToString(), row[7]);
        }

        [Fact]
        public void TurnoverReportCountsWhatEachManagerApproved()
        {
            var client = new SiteClient(_site.BaseUrl, "admin").Get("WFReports/RPTTurnoverManager.aspx");
            // Only manager 1002's row box is sent, so the table has its header and a single row,
            // which makes two rows.
            client.PostBack(null, AdminRolesPageTests.Click(P + "BtnShowReport", AdminRolesPageTests.RowBox(client, "GrdManager", "1002")));

            string[] row = Row(client, r => r[1] == "1002");
            int accepted = Count("SELECT COUNT(*) FROM Requests WHERE ApprovalByManagerEmp_No = 1002 AND IsFinalApproved = 1 AND StartDate >= @p0 AND StartDate < @p1");
            Assert.True(accepted >= 3, accepted.ToString());
            Assert.Equal(accepted.ToString(), row[4]);
            Assert.Equal(2, Rows(client).Count);
        }

        [Fact]
        public void SectionChartCountsTheRequestsOfEverySectionPerMonthAndCard()
        {
            var client = new SiteClient(_site.BaseUrl, "admin").Get("WFReports/RPTChartRequestForSections.aspx");
            var fields = AdminRolesPageTests.Click(P + "BtnShowReport", null);
            // "همه" (all sections), from the month of the seed's daily leave of 12 days ago to that of 6 days ahead, whole months
            DateTime from = DateTime.Today.AddDays(-12), to = DateTime.Today.AddDays(6);
            // -1 picks every section.
            fields[P + "EditSections"] = "-1";
            fields[P + "EditYearMonthFrom"] = ShDate.YearOf(from).ToString();
            fields[P + "EditMonthFrom"] = ShDate.MonthOf(from).ToString();
            fields[P + "EditYearMonthTo"] = ShDate.YearOf(to).ToString();
            fields[P + "EditMonthTo"] = ShDate.MonthOf(to).ToString();
            // Every card checkbox is ticked with its own value, so no card is left out of the
            // chart.
            foreach (Match box in Regex.Matches(client.Html, "name=\"([^\"]*EditCards\\$\\d+)\" value=\"(\\d+)\""))
                fields[box.Groups[1].Value] = box.Groups[2].Value;
            client.PostBack(null, fields);

            // The range runs from the first day of from's month to the day after the last day of
            // to's month. For example, if DayOf(from) is 5, the start is from − 4 days.
            int leave = Convert.ToInt32(SiteDb.Scalar(_site, "SELECT COUNT(*) FROM Requests r"
                + " WHERE r.Type = 57 AND r.StartDate >= @p0 AND r.StartDate < @p1",
                from.AddDays(1 - ShDate.DayOf(from)), ShDate.LastDayOfMoon(to).AddDays(1)));
            Assert.True(leave >= 2, leave.ToString());
            var leaveRows = Rows(client).Where(r => r[2] == "57").ToList();
            // The first leave row is for from's month: its first cell equals the first seven
            // characters of from's date string.
            Assert.Equal(ShDate.DateToStr(from).Substring(0, 7), leaveRows[0][0]);
            Assert.All(leaveRows, r => Assert.Equal("مرخصی روزانه", r[3]));
            // The per-month counts in column 1 must add up to the database total for type 57.
            Assert.Equal(leave, leaveRows.Sum(r => int.Parse(r[1])));
        }

        private int Count(string sql)
        {
            // Tomorrow is the exclusive upper bound, so requests dated today are counted.
            return Convert.ToInt32(SiteDb.Scalar(_site, sql, From, DateTime.Today.AddDays(1)));
        }

        /// <summary>Rows of the report viewer's table (header first), as cell texts.</summary>
        private static List<string[]> Rows(SiteClient client)
        {
            // The viewer's first table, matched lazily up to its first </table>.
            Match viewer = Regex.Match(client.Html, "id=\"ctl00_ContentPlaceHolder1_StiWebViewer1\".*?</table>", RegexOptions.Singleline);
            Assert.True(viewer.Success, "no report table");
            // Each <tr> gives one array of its td or th contents, HTML-decoded and trimmed, with
            // the header row first.
            return Regex.Matches(viewer.Value, "<tr>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>()
                .Select(tr => Regex.Matches(tr.Groups[1].Value, "<t[dh][^>]*>(.*?)</t[dh]>", RegexOptions.Singleline).Cast<Match>()
                    .Select(td => HttpUtility.HtmlDecode(td.Groups[1].Value).Trim()).ToArray())
                .ToList();
        }

        private static string[] Row(SiteClient client, Func<string[], bool> match)
        {
            // Skips the header and returns the first matching row, failing the test if no row
            // matches.
            string[] row = Rows(client).Skip(1).FirstOrDefault(match);
            Assert.True(row != null, "no such row in the report");
            return row;
        }

        private static string[] RowWith(SiteClient client, Func<string, bool> match)
        {
            // Joins the cells with '|' so the predicate can search the whole row as one string.
            return Row(client, r => match(string.Join("|", r)));
        }
    }
}
