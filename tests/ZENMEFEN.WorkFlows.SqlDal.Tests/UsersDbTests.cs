/*
 * Tests attendance-system users, workflow-user login and the access-time check. Some tests rewrite
 * access group 2, shift 1 and group 1's shift rows, then write the seed values back so the other
 * tests in the "db" collection find the data as seeded.
 */
using System;
using System.Data;
using Microsoft.ApplicationBlocks.Data;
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
            // An unknown user id returns null.
            Assert.NotNull(_db.Users.GetById("admin"));
            Assert.Null(_db.Users.GetById("nobody"));
            Assert.NotNull(_db.Users.GetByIdAndPassword("admin", "123456"));
            Assert.Null(_db.Users.GetByIdAndPassword("admin", "654321"));
        }

        [Fact]
        public void WorkflowUser_LogsInOnlyWhenNamedWF()
        {
            // The user "hr" maps to employee 1001, and his Family holds the user name.
            // GetPwkaraUsers with the same credentials resolves to the same employee.
            var user = _db.Users.GetByIdAndPassword("hr", "4321");

            Assert.Equal(1001d, user.EmpNo);
            Assert.Equal("hr", user.Family);
            Assert.Equal("hr", _db.Users.GetUsers().Rows[0]["USERS_ID"]);
            Assert.Equal(1001d, _db.Employee.GetPwkaraUsers("hr", "4321").EmpNo);
        }

        [Fact]
        public void AccessTimeGroup_AllowsTheHoursOfItsWindowOnly()
        {
            // 1006 is in group 2 (a time window), 1004 in none.
            Assert.True(_db.Users.GetUserAccessTimeGroup(1004));

            // The values 2359 and 0 cover the whole day, so 1006 is let in at any hour. The reset
            // below puts back 1600 and 700, so the fourth argument is the end and the fifth is the
            // start, both as HHmm.
            _db.AccessTimeGroup.Update(2, "window", 3, 2359, 0);
            Assert.True(_db.Users.GetUserAccessTimeGroup(1006));

            bool afternoon = DateTime.Now.Hour >= 12;
            // The window is moved away from the current time: in the afternoon it becomes 00:00 to
            // 00:01, in the morning 23:58 to 23:59. At 00:00, for example, the hour is 0, so the
            // window is 23:58 to 23:59 and the current time falls outside it.
            _db.AccessTimeGroup.Update(2, "window", 3, (short)(afternoon ? 1 : 2359), (short)(afternoon ? 0 : 2358));
            Assert.False(_db.Users.GetUserAccessTimeGroup(1006));
            _db.AccessTimeGroup.Update(2, "ساعات اداری", 3, 1600, 700);
        }

        [Fact]
        public void AccessTimeGroup_OfTheShift_LetsANightShiftInOnBothSidesOfMidnight()
        {
            // 1006 (group 1, shift 1 every day here) on a shift that began in an hour's time yesterday and ends in half an hour
            string start = DateTime.Now.AddHours(1).ToString("HHmm"), end = DateTime.Now.AddMinutes(30).ToString("HHmm");
            // The start is one hour ahead and the end is 30 minutes ahead, so the start is later
            // than the end and the shift crosses midnight. At 10:00, for example, the shift runs
            // from 1100 to 1030. The HHmm text goes into the SQL as a number, so "0930" reads as
            // 930.
            Sql("UPDATE SHIFTS SET START_TIME = " + start + ", End_time = " + end + ", END5_TIME = " + end + " WHERE SHIFT_NO = 1");
            // Every day of group 1, including day 6, is put on shift 1.
            Sql("UPDATE GRP_SHIFTS SET SHIFT_NO = 1 WHERE GRP_NO = 1");
            try
            {
                // Type 1 with zero times makes the window come from the employee's shift.
                _db.AccessTimeGroup.Update(2, "shift", 1, 0, 0);
                Assert.True(_db.Users.GetUserAccessTimeGroup(1006));
            }
            finally
            {
                // The finally block restores the seed even when the assertion fails.
                _db.AccessTimeGroup.Update(2, "ساعات اداری", 3, 1600, 700);
                Sql("UPDATE SHIFTS SET START_TIME = 730, End_time = 1530, END5_TIME = 1330 WHERE SHIFT_NO = 1");
                // Only day 6 goes back to shift 50, and the other days of group 1 keep shift 1.
                Sql("UPDATE GRP_SHIFTS SET SHIFT_NO = 50 WHERE GRP_NO = 1 AND DAY_NO = 6");
            }
        }

        [Fact]
        public void ShiftEnd_IsTheThursdayEndOnThursdaysOnly()
        {
            // shift 1 ends at 15:30, on Thursdays at 13:30; the seed's Ramadan lies weeks ahead
            DateTime thursday = DateTime.Today.AddDays(((int)DayOfWeek.Thursday - (int)DateTime.Today.DayOfWeek + 7) % 7);
            // The date is the next Thursday, or today if today is Thursday. Element 1 of the
            // result is the end time, which is 13:30 on Thursday and 15:30 on the Friday after.
            Assert.Equal(new TimeSpan(13, 30, 0), _db.Users.GetStartTimeAndEndTimeByShiftNo(1, null, thursday.ToOADate())[1]);
            Assert.Equal(new TimeSpan(15, 30, 0), _db.Users.GetStartTimeAndEndTimeByShiftNo(1, null, thursday.AddDays(1).ToOADate())[1]);
        }

        private static void Sql(string text)
        {
            // The command runs on the connection string that DbFixture set.
            SqlHelper.ExecuteNonQuery(SqlHelper.ConStr.ConnectionString, CommandType.Text, text);
        }
    }
}
