using System;
using System.Data;
using System.Linq;
using Xunit;
using ZENMEFEN.Tools;

namespace ZENMEFEN.WorkFlows.SqlDal.Tests
{
    /// <summary>
    /// The host procedures (shift rotation, leave used and remaining) and paging, on the seed data.
    /// </summary>
    [Collection("db")]
    public class HostDbTests
    {
        private readonly WorkFlowsDatabase _db = WorkFlowsDatabase.Instance;

        public HostDbTests()
        {
            DbFixture.UseSession();
        }

        [Fact]
        public void FindGrpsByEmpAndDate_FollowsTheGroupChangeAndTheRotation()
        {
            // 1008 went from group 2 (shift 2 / rest, every other day from its rotation start 46025) to group 1
            // (shift 1, Fridays off) 7 days ago.
            DateTime groupTwoWorks = DateTime.Today.AddDays(-9 - ((int)DateTime.Today.AddDays(-9).ToOADate() - 46025) % 2);
            DateTime weekday = DateTime.Today.AddDays(DateTime.Today.AddDays(-6).DayOfWeek == DayOfWeek.Friday ? -5 : -6);
            DateTime friday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 2) % 7));
            int shift = 0;
            Assert.Equal(2, _db.Groups.FindGrpsByEmpAndDate(1008, groupTwoWorks, 2, ref shift));
            Assert.Equal(2, shift);
            Assert.Equal(1, _db.Groups.FindGrpsByEmpAndDate(1008, weekday, 2, ref shift));
            Assert.Equal(1, shift);
            Assert.Equal(1, _db.Groups.FindGrpsByEmpAndDate(1004, friday, ref shift));
            Assert.Equal(50, shift);
        }

        [Fact]
        public void LeaveUsedAndRemaining_ComeFromTheLeaveRecords()
        {
            // 1004: 2 days of leave 12 .. 11 days ago; 1003: 1 day 20 days ago and 0:45 19 days ago, of 26 days of 7:20
            // (11440 minutes), counted when they fall in this Shamsi year.
            double from = DateTime.Today.AddDays(-13).ToOADate(), to = DateTime.Today.AddDays(-9).ToOADate();
            Assert.Equal(2d, _db.MorMam.UsedMorMam(1004, 57, from, to));
            Assert.Equal(0d, _db.MorMam.UsedMorMam(1005, 57, from, to));

            DateTime yearStart = ShDate.FirstDayOfYear(DateTime.Today);
            int remain = 11440 - (DateTime.Today.AddDays(-20) >= yearStart ? 440 : 0) - (DateTime.Today.AddDays(-19) >= yearStart ? 45 : 0);
            var dt = _db.MorMam.GetRemainKardex(1003);
            Assert.Equal(remain / 60 * 100 + remain % 60, dt.Rows[0]["RemainKardex"]);
            Assert.Equal(0, dt.Rows[0]["IS_MOR_DAY"]);
        }

        [Fact]
        public void GetPagingData_FiltersSortsAndCounts()
        {
            int total = 0;
            var page1 = _db.Employee.GetPagingData("WF_GetEmployee_VI", "WF_GetEmployee_VI.EMP_NO", "EMP_NO DESC", 1, 2, "*", "SEC_NO = 2", ref total);
            var page2 = _db.Employee.GetPagingData("WF_GetEmployee_VI", "WF_GetEmployee_VI.EMP_NO", "EMP_NO DESC", 2, 2, "*", "SEC_NO = 2", ref total);

            Assert.Equal(3, total);
            Assert.Equal(new[] { 1005d, 1004d }, page1.Rows.Cast<DataRow>().Select(r => (double)r["EMP_NO"]));
            Assert.Equal(new[] { 1002d }, page2.Rows.Cast<DataRow>().Select(r => (double)r["EMP_NO"]));
        }
    }
}
