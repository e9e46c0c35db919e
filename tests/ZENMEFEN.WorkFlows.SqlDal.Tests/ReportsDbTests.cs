/*
 * Checks the report queries over one window, from 22 to 11 days ago, against the seeded requests.
 * Shamsi month and week keys are built with ShDate, so the expectations follow wherever the
 * calendar's boundaries fall. No test writes data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.SqlDal.Tests
{
    /// <summary>
    /// The report queries on the seeded requests of 22 .. 11 days ago: 1004 daily leave (12 days ago, approved),
    /// 1005 hourly mission (13 days ago, approved), 1004 hourly leave (18 days ago, approved), all in section 2 under 1002.
    /// </summary>
    [Collection("db")]
    public class ReportsDbTests
    {
        private readonly WorkFlowsDatabase _db = WorkFlowsDatabase.Instance;
        /// <summary>
        /// From and To are static, so they are computed once and every test shares the same window.
        /// </summary>
        private static readonly DateTime From = DateTime.Today.AddDays(-22);
        private static readonly DateTime To = DateTime.Today.AddDays(-11);

        public ReportsDbTests()
        {
            DbFixture.UseSession();
        }

        [Fact]
        public void GetRequest_KeepsTheRequestsOfTheAction()
        {
            // In the window, DailyLeave keeps only 1004's request, with its seeded title and the
            // Shamsi date of 12 days ago.
            var leave = _db.Report.GetRequest(From, To, (int)ActionEnum.DailyLeave);

            Assert.Single(leave);
            Assert.Equal(1004d, leave[0].EmpNo);
            Assert.Equal("اداری", leave[0].Title);
            Assert.Equal(ShDate.DateToStr(DateTime.Today.AddDays(-12)), leave[0].ShamsyStartDate);
        }

        [Fact]
        public void GetRequestByEmp_CountsEachKind()
        {
            // Only the two listed employees come back. 1004 has two leave requests, daily and
            // hourly, as its total. 1005 has one mission and no leave.
            var rows = _db.Report.GetRequestByEmp(From, To, new List<double> { 1004, 1005 });

            Assert.Equal(2, rows.Count);
            var a = rows.Single(r => r.EmpNo == 1004);
            var b = rows.Single(r => r.EmpNo == 1005);
            Assert.Equal(2, a.Leave);
            Assert.Equal(2, a.TotalCount);
            Assert.Equal(1, b.Duty);
            Assert.Equal(0, b.Leave);
        }

        [Fact]
        public void GetTurnoverManager_CountsTheManagersDecisions()
        {
            // 1002 accepted all three seeded requests of section 2 and has none waiting; 1003 gets
            // the second row.
            var dt = _db.Report.GetTurnoverManager(From, To, "1002,1003", 0, false, new DateTime(2026, 1, 1));

            Assert.Equal(2, dt.Rows.Count);
            var row = dt.Rows.Cast<DataRow>().Single(r => Convert.ToDouble(r["Emp_No"]) == 1002);
            Assert.Equal(3, Convert.ToInt32(row["AcceptCount"]));
            Assert.Equal(0, Convert.ToInt32(row["InKartablCount"]));
            Assert.Equal(3, Convert.ToInt32(row["TotalRequest"]));
        }

        [Fact]
        public void CountRequestForSections_GroupsByMonthAndByWeek()
        {
            var cards = new List<int> { 57, 17, 21 };
            var month = _db.Report.GetCountRequestInMonthForSections(From, To, 2, cards);
            var week = _db.Report.GetCountRequestInWeekForSections(From, To, 2, cards);

            // each card in the month of its request; 1005's daily leave 6 days ahead too when it falls in To's month
            Func<int, string> monthOf = days => ShDate.DateToStr(DateTime.Today.AddDays(days)).Substring(0, 7);
            // For example, monthOf(-18) is the first seven characters of the Shamsi date of 18
            // days ago, the year and month, paired with hourly card 17.
            var expected = new[] { monthOf(-18) + " 17", monthOf(-13) + " 21", monthOf(-12) + " 57" }.ToList();
            // 1005's daily leave 6 days ahead is expected only when it shares To's Shamsi month.
            // Distinct then merges it with the −12 entry if both name the same month and card 57.
            if (monthOf(6) == monthOf(-11))
                expected.Add(monthOf(6) + " 57");
            Assert.Equal(expected.Distinct().OrderBy(m => m), month.Rows.Cast<DataRow>().Select(r => r["PersianYearMonth"] + " " + r["Card_No"]).OrderBy(m => m));
            // Week keys are the Shamsi dates of From and From + 7, because the 12-day window spans
            // two weeks counted from From.
            Assert.Equal(new[] { ShDate.DateToStr(From), ShDate.DateToStr(From.AddDays(7)) }, week.Rows.Cast<DataRow>().Select(r => (string)r["PersianYearWeek"]).Distinct());
        }

        [Fact]
        public void GetLog_ReturnsTheLogOfTheDays()
        {
            // Two log entries fall between 13 and 9 days ago.
            var log = _db.Report.GetLog(DateTime.Today.AddDays(-13), DateTime.Today.AddDays(-9));

            Assert.Equal(2, log.Count);
        }
    }
}
