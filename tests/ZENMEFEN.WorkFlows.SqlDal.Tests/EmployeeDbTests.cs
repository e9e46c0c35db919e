/*
 * Tests employee logins and manager and supervisor lookups against the scratch database of the
 * "db" collection. The collection fixture creates that database and sets the connection before any
 * test runs, and each test first gets a session on its thread. The last test changes the shared
 * data, since it writes quotas for every employee who has no manager.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace ZENMEFEN.WorkFlows.SqlDal.Tests
{
    /// <summary>
    /// Logins and employee lookups on the seed data (user name = employee number = password).
    /// </summary>
    [Collection("db")]
    public class EmployeeDbTests
    {
        /// <summary>
        /// The shared instance reaches the database through SqlHelper.ConStr, which DbFixture sets.
        /// </summary>
        private readonly WorkFlowsDatabase _db = WorkFlowsDatabase.Instance;

        public EmployeeDbTests()
        {
            // xUnit builds a new instance for each test, so every test runs with
            // HttpContext.Current set on its own thread.
            DbFixture.UseSession();
        }

        [Fact]
        public void GetByIdAndPassword_FindsTheEmployee_AndRefusesAWrongPassword()
        {
            var user = _db.Employee.GetByIdAndPassword("1004", "1004");

            Assert.NotNull(user);
            Assert.Equal(1004d, user.EmpNo);
            Assert.Equal(2, user.SecNo);
            Assert.Equal("اداری", user.Section);
            Assert.False(user.IsManager);
            // Both a wrong password and a wrong user name return null rather than throwing.
            Assert.Null(_db.Employee.GetByIdAndPassword("1004", "1005"));
            Assert.Null(_db.Employee.GetByIdAndPassword("1005", "1004"));
        }

        [Fact]
        public void LoginReaders_SetTheRoleFlagsFromSectionsDelegationsAndSupervision()
        {
            // Each of the three login readers (employee number, national id, and id with password)
            // must set the role flags.
            var manager = _db.Employee.GetDataByEmpNoForLogin(1002);
            var delegate_ = _db.Employee.GetByNationalId("0010000077");
            var supervisor = _db.Employee.GetByIdAndPassword("1009", "1009");

            Assert.True(manager.IsManager);
            Assert.True(manager.IsEmpMngr);
            Assert.False(manager.IsConferment);
            // The national id lookup resolves to employee 1007, who holds a delegation.
            Assert.Equal(1007d, delegate_.EmpNo);
            Assert.True(delegate_.IsConferment);
            Assert.True(supervisor.IsSupervisor);
            Assert.True(supervisor.IsWarden);
            Assert.Equal(30, supervisor.WardenDayCount);
        }

        [Fact]
        public void Supervisor_ListsTheEmployeesAssignedToHim()
        {
            // GetUnSelect must leave out both the employees already assigned to 1009 and 1009
            // himself, for the same second argument 6 used by GetDataByManager.
            var supervisors = _db.Employee.BySupervisor(true);
            var assigned = _db.EmployeeManagers.GetDataByManager(1009, 6);
            var unassigned = _db.Employee.GetUnSelect(1009, 6);

            Assert.Equal(new[] { 1009d }, supervisors.Rows.Cast<DataRow>().Select(r => (double)r["EMP_NO"]));
            // The rows are sorted before comparing because no row order is asserted.
            Assert.Equal(new[] { 1004d, 1005d }, assigned.Rows.Cast<DataRow>().Select(r => (double)r["EMP_NO"]).OrderBy(x => x));
            var free = unassigned.Rows.Cast<DataRow>().Select(r => (double)r["EMP_NO"]).ToList();
            Assert.DoesNotContain(1004d, free);
            Assert.DoesNotContain(1009d, free);
            Assert.Contains(1006d, free);
        }

        [Fact]
        public void GetEmpMngr_ListsTheEmployeesOthersReportTo()
        {
            var dt = _db.Employee.GetEmpMngr();

            Assert.Equal(new[] { 0d, 1002d }, dt.Rows.Cast<DataRow>().Select(r => System.Convert.ToDouble(r["EMP_NO"])).OrderBy(x => x));
            // FullName is made as family, name and employee number joined with " - ".
            Assert.Contains(dt.Rows.Cast<DataRow>(), r => (string)r["FullName"] == "کریمی - مریم - 1002");
        }

        [Fact]
        public void ByEmpMngr_ListsThoseWhoReportToHim_AndAResetWithNoManagerRuns()
        {
            // Only 1004 reports to 1002. The reset that follows must touch at least one row.
            Assert.Equal(new[] { 1004d }, _db.Employee.ByEmpMngr(1002).Rows.Cast<DataRow>().Select(r => System.Convert.ToDouble(r["EMP_NO"])).OrderBy(x => x));

            // the employees who report to nobody lose their quotas
            Assert.True(_db.Employee.UpdateAllEmpMngr(null, true, 0, 0, 0) > 0);
        }
    }
}
