using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;
using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.SqlDal.Tests
{
    /// <summary>
    /// The report queries on the seeded requests of 2026-11-22 .. 2026-12-03: 1004 daily leave (12-02, approved),
    /// 1005 hourly mission (12-01, approved), 1004 hourly leave (11-26, approved), all in section 2 under 1002.
    /// </summary>
    [Collection("db")]
    public class ReportsDbTests
    {
        private readonly WorkFlowsDatabase _db = WorkFlowsDatabase.Instance;
        private static readonly DateTime From = new DateTime(2026, 11, 22);
        private static readonly DateTime To = new DateTime(2026, 12, 3);

        public ReportsDbTests()
        {
            DbFixture.UseSession();
        }

        [Fact]
        public void GetRequest_KeepsTheRequestsOfTheAction()
        {
            var leave = _db.Report.GetRequest(From, To, (int)ActionEnum.DailyLeave);

            Assert.Single(leave);
            Assert.Equal(1004d, leave[0].EmpNo);
            Assert.Equal("اداری", leave[0].Title);
            Assert.Equal("1405/09/11", leave[0].ShamsyStartDate);
        }

        [Fact]
        public void GetRequestByEmp_CountsEachKind()
        {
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

            Assert.Equal(3, month.Rows.Count);
            Assert.All(month.Rows.Cast<DataRow>(), r => Assert.Equal("1405/09", r["PersianYearMonth"]));
            Assert.Equal(new[] { "1405/09/01", "1405/09/08" }, week.Rows.Cast<DataRow>().Select(r => (string)r["PersianYearWeek"]).Distinct());
        }

        [Fact]
        public void GetLog_ReturnsTheLogOfTheDays()
        {
            var log = _db.Report.GetLog(new DateTime(2026, 12, 1), new DateTime(2026, 12, 5));

            Assert.Equal(2, log.Count);
        }
    }
}
