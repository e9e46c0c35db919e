using System;
using System.Data;
using System.Linq;
using Xunit;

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
            // 1008 went from group 2 (shift 2 / rest, every other day) to group 1 (shift 1, Fridays off) on 2026-12-07.
            int shift = 0;
            Assert.Equal(2, _db.Groups.FindGrpsByEmpAndDate(1008, new DateTime(2026, 12, 5), 2, ref shift));
            Assert.Equal(2, shift);
            Assert.Equal(1, _db.Groups.FindGrpsByEmpAndDate(1008, new DateTime(2026, 12, 8), 2, ref shift));
            Assert.Equal(1, shift);
            Assert.Equal(1, _db.Groups.FindGrpsByEmpAndDate(1004, new DateTime(2026, 12, 11), ref shift));
            Assert.Equal(50, shift);
        }

        [Fact]
        public void LeaveUsedAndRemaining_ComeFromTheLeaveRecords()
        {
            // 1004: 2 days of leave on 2026-12-02..03; 1003: 1 day and 0:45 this year, of 26 days of 7:20.
            Assert.Equal(2d, _db.MorMam.UsedMorMam(1004, 57, new DateTime(2026, 12, 1).ToOADate(), new DateTime(2026, 12, 5).ToOADate()));
            Assert.Equal(0d, _db.MorMam.UsedMorMam(1005, 57, new DateTime(2026, 12, 1).ToOADate(), new DateTime(2026, 12, 5).ToOADate()));

            var dt = _db.MorMam.GetRemainKardex(1003);
            Assert.Equal(18235, dt.Rows[0]["RemainKardex"]);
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
