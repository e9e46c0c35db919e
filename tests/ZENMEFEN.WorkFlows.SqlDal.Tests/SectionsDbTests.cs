/*
 * Tests section managers, substitutes and delegations against the shared seed database of the "db"
 * collection. Each test first gets a session on its thread. Two of the tests add or toggle rows,
 * and the later assertions in those tests depend on those changes.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace ZENMEFEN.WorkFlows.SqlDal.Tests
{
    /// <summary>
    /// Section managers, substitutes and delegations (conferments) of the seed data.
    /// </summary>
    [Collection("db")]
    public class SectionsDbTests
    {
        private readonly WorkFlowsDatabase _db = WorkFlowsDatabase.Instance;

        public SectionsDbTests()
        {
            DbFixture.UseSession();
        }

        /// <summary>
        /// The section number goes in and comes back by ref. For 1004 in section 2, the manager is
        /// 1002 and sec stays 2. For 1002, who manages section 2 himself, the lookup moves up to
        /// section 1 and returns 1001.
        /// </summary>
        [Fact]
        public void GetManagerOfSection_GoesUpWhenTheEmployeeManagesHisOwnSection()
        {
            int sec = 2;
            Assert.Equal(1002d, _db.Sections.GetManagerOfSection(1004, ref sec));
            Assert.Equal(2, sec);

            sec = 2;
            Assert.Equal(1001d, _db.Sections.GetManagerOfSection(1002, ref sec));
            Assert.Equal(1, sec);
        }

        [Fact]
        public void SubsetOfManagerZero_IsEmpty()
        {
            // an admin signs in without an employee row, so his employee number is 0
            Assert.Empty(_db.Sections.GetSubsetSection(0).Rows.Cast<DataRow>());
            // For manager 0, the section subset is an empty table while the employee subset is
            // null.
            Assert.Null(_db.Sections.GetSubsetEmployee(0));
        }

        [Fact]
        public void Substitute_StandsInOnlyWhileActiveAndInItsDates()
        {
            // 1006 currently stands in for section 3, and his login row shows IsSubstitute.
            var sections = _db.Substitute.GetSubstitute(1006);
            Assert.Equal(new[] { 3d }, sections.Rows.Cast<DataRow>().Select(r => Convert.ToDouble(r["SEC_NO"])));
            Assert.True(_db.Employee.GetDataByEmpNoForLogin(1006).IsSubstitute);

            // 1004 stood in for 1002 in June only
            Assert.Empty(_db.Substitute.GetSubstitute(1004).Rows.Cast<DataRow>());
            Assert.False(_db.Employee.GetDataByEmpNoForLogin(1004).IsSubstitute);

            // The new record's dates cover today, but both flags are false, so GetSubstitute(1008)
            // still lists nothing.
            Assert.True(_db.Substitute.Insert(1007, 1008, DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1), false, false));
            Assert.Empty(_db.Substitute.GetSubstitute(1008).Rows.Cast<DataRow>());
        }

        [Fact]
        public void Conferment_IsFoundForTheManagerAndAction_UntilItIsToggledOff()
        {
            // The delegation is keyed by manager and action: action 1 finds 1007 and action 3
            // finds none.
            var row = _db.Conferment.GetConferment(1002, 1, 2);
            Assert.NotNull(row);
            Assert.Equal(1007d, Convert.ToDouble(row["EMP_NO"]));
            Assert.Null(_db.Conferment.GetConferment(1002, 3, 2));

            // Delete flips the delegation off and, when called again, back on. Both calls return
            // true, so the final state depends on how many calls were made.
            Assert.True(_db.Conferment.Delete(1002, 1007, 2, 1));
            Assert.Null(_db.Conferment.GetConferment(1002, 1, 2));
            Assert.True(_db.Conferment.Delete(1002, 1007, 2, 1));
            Assert.NotNull(_db.Conferment.GetConferment(1002, 1, 2));

            // the page stores the end as a date: the delegation holds through its last day
            Assert.True(_db.Conferment.Insert(1002, 1010, 2, 3, 1, DateTime.Today.AddDays(-1), DateTime.Today));
            Assert.Equal(1010d, Convert.ToDouble(_db.Conferment.GetConferment(1002, 3, 2)["EMP_NO"]));
            // The new delegation also sets IsConferment on 1010's login row.
            Assert.True(_db.Employee.GetDataByEmpNoForLogin(1010).IsConferment);
        }
    }
}
