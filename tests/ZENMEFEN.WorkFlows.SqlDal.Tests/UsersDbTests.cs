using System;
using Xunit;

namespace ZENMEFEN.WorkFlows.SqlDal.Tests
{
    /// <summary>
    /// The attendance system's users and the access-time groups of the seed data.
    /// </summary>
    [Collection("db")]
    public class UsersDbTests
    {
        private readonly WorkFlowsDatabase _db = WorkFlowsDatabase.Instance;

        public UsersDbTests()
        {
            DbFixture.UseSession();
        }

        [Fact]
        public void Admin_IsFoundById_AndByItsPassword()
        {
            Assert.NotNull(_db.Users.GetById("admin"));
            Assert.Null(_db.Users.GetById("nobody"));
            Assert.NotNull(_db.Users.GetByIdAndPassword("admin", "123456"));
            Assert.Null(_db.Users.GetByIdAndPassword("admin", "654321"));
        }

        [Fact]
        public void WorkflowUser_LogsInOnlyWhenNamedWF()
        {
            var user = _db.Users.GetByIdAndPassword("hr", "4321");

            Assert.Equal(1001d, user.EmpNo);
            Assert.Equal("hr", user.Family);
            // hr is the first row GetUsers returns.
            Assert.Equal("hr", _db.Users.GetUsers().Rows[0]["USERS_ID"]);
            Assert.Equal(1001d, _db.Employee.GetPwkaraUsers("hr", "4321").EmpNo);
        }

        [Fact]
        public void AccessTimeGroup_AllowsTheHoursOfItsWindowOnly()
        {
            // 1006 is in group 2 (a time window), 1004 in none.
            Assert.True(_db.Users.GetUserAccessTimeGroup(1004));

            // The window 0 .. 2359 takes in any hour, so 1006 is let in.
            _db.AccessTimeGroup.Update(2, "window", 3, 2359, 0);
            Assert.True(_db.Users.GetUserAccessTimeGroup(1006));

            bool afternoon = DateTime.Now.Hour >= 12;
            // A one-minute window away from now: 00:00 .. 00:01 in the afternoon or 23:58 .. 23:59
            // in the morning, so the current time is outside it.
            _db.AccessTimeGroup.Update(2, "window", 3, (short)(afternoon ? 1 : 2359), (short)(afternoon ? 0 : 2358));
            Assert.False(_db.Users.GetUserAccessTimeGroup(1006));
            // Puts back the seed's name and 700 .. 1600 window for the other tests.
            _db.AccessTimeGroup.Update(2, "ساعات اداری", 3, 1600, 700);
        }
    }
}
