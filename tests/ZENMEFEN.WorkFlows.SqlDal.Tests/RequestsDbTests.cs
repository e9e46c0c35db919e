/*
 * Follows requests through the data layer on the seeded database. Each test files a new request
 * today through FileRequest, which gives back the id and the manager it reached. The test then
 * drives the request with accept, reject, move-up, review or parallel-approval calls and reads
 * back the request, kartabl lists, counts and punches. Tests use different employees, or different
 * hours for 1004, so one test's request stays outside another's overlap checks. Counts that other
 * requests can raise are compared with a value read first, or with at least 1.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;
using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.SqlDal.Tests
{
    /// <summary>
    /// Requests through their life on the seed data: filed into the manager's kartabl, accepted into the
    /// punches, rejected, moved up, reviewed, refused when they overlap, approved in parallel.
    /// Sections: 2 (manager 1002) holds 1004 and 1005, 3 (1003) holds 1006 and 1009, 4 (1007) holds 1008.
    /// </summary>
    [Collection("db")]
    public class RequestsDbTests
    {
        private readonly WorkFlowsDatabase _db = WorkFlowsDatabase.Instance;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own session from
        /// UseSession.
        /// </summary>
        public RequestsDbTests(DbFixture fixture)
        {
            DbFixture.UseSession();
        }

        /// <summary>
        /// Files the request with empNo and day each passed twice. Cards 21 and 61 go under
        /// operation 3, and all other cards under 5.
        /// </summary>
        private int FileRequest(double empNo, short card, ActionEnum action, DateTime day, string duration, int? startHour, int? endHour,
                         out double curEmpNo, out int curSec)
        {
            // Both are zeroed before going in by ref; Insert fills them with the section and
            // manager the request reached.
            curSec = 0;
            curEmpNo = 0;
            int operations = card == 21 || card == 61 ? 3 : 5;
            int id = _db.Requests.Insert(ref curSec, ref curEmpNo, empNo, card, action, day, empNo, operations, duration,
                                         day, "test", startHour, endHour);
            // A non-positive id means the insert was refused; the failure message shows the
            // returned code.
            Assert.True(id > 0, "Insert returned " + id);
            return id;
        }

        /// <summary>
        /// Pulls RequestsID out of a kartabl table for Contains checks.
        /// </summary>
        private static int[] Ids(DataTable dt)
        {
            return dt.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["RequestsID"])).ToArray();
        }

        [Fact]
        public void Insert_RoutesTheRequestToTheSectionManagersKartabl()
        {
            double cur;
            int sec;
            // 1004 is in section 2, so the request lands with manager 1002, still undecided
            // (IsFinalApproved null).
            int id = FileRequest(1004, 17, ActionEnum.TimeLeave, DateTime.Today, "100", 800, 900, out cur, out sec);

            Assert.Equal(1002d, cur);
            Assert.Equal(2, sec);
            var row = _db.Requests.GetDataById(id);
            Assert.Equal(1002d, row.CurEmpNo);
            Assert.Null(row.IsFinalApproved);
            // A null decision argument lists the request whatever its state; 1003's kartabl does
            // not hold it.
            Assert.Contains(id, Ids(_db.Requests.GetByManagerEmpNo(1002, DateTime.Today, DateTime.Today, null)));
            Assert.DoesNotContain(id, Ids(_db.Requests.GetByManagerEmpNo(1003, DateTime.Today, DateTime.Today, null)));
            // Compared with at least 1 rather than an exact count, because other tests also file
            // requests to 1002.
            Assert.True(_db.Requests.GetSubmitCount("1002", DateTime.Today.AddDays(-1).ToOADate().ToString()).RequestCount >= 1);
        }

        [Fact]
        public void SaveToPwKara_AcceptsAnHourlyLeaveAndMarksThePunch()
        {
            double day = DateTime.Today.ToOADate();
            // A punch at 1005, inside the 1000 .. 1100 leave filed next.
            Assert.True(_db.DataFile.Insert(0, day, 1005, 1004, false, 1));
            double cur;
            int sec;
            int id = FileRequest(1004, 17, ActionEnum.TimeLeave, DateTime.Today, "100", 1000, 1100, out cur, out sec);

            string msg = "";
            // msg is passed by ref and used as the assertion message, so a refusal shows its text.
            Assert.True(_db.Requests.SaveToPwKara(_db.Requests.GetDataById(id), 1002, "pw", ref msg, 0), msg);

            var punch = _db.DataFile.GetDataByDateAndTime(1004, day, 1005);
            // The punch inside the leave hours gets status 17, the leave card. The request becomes
            // final, with accept code 0 and approver 1002.
            Assert.Equal(17, Convert.ToInt32(punch.Rows[0]["STATUS"]));
            Assert.Equal(DateTime.Today, Convert.ToDateTime(punch.Rows[0]["DATE_"]));
            var row = _db.Requests.GetDataById(id);
            Assert.True(row.IsFinalApproved);
            Assert.Equal(0, row.AcceptCode);
            Assert.Equal(1002d, row.ApprovalByManagerEmpNo);
        }

        [Fact]
        public void AcceptRequest_RejectingTakesTheRequestOutOfTheOpenKartabl()
        {
            double cur;
            int sec;
            int id = FileRequest(1008, 17, ActionEnum.TimeLeave, DateTime.Today, "100", 1500, 1600, out cur, out sec);
            // 1008 is in section 4, so its manager 1007 receives the request.
            Assert.Equal(1007d, cur);

            // false rejects the request. It is then final but not approved, and it moves from the
            // undecided list (2) to the rejected list (0).
            Assert.True(_db.Requests.AcceptRequest(false, 1007, id, "no", 0));

            Assert.False(_db.Requests.GetDataById(id).IsFinalApproved);
            // the manager's list: 2 = not decided yet, 0 = rejected
            Assert.DoesNotContain(id, Ids(_db.Requests.GetByManagerEmpNo(1007, DateTime.Today, DateTime.Today, 2)));
            Assert.Contains(id, Ids(_db.Requests.GetByManagerEmpNo(1007, DateTime.Today, DateTime.Today, 0)));
        }

        [Fact]
        public void MoveUp_HandsTheRequestToTheHigherManagerAndKeepsTheFlow()
        {
            double cur;
            int sec;
            int id = FileRequest(1006, 17, ActionEnum.TimeLeave, DateTime.Today, "100", 800, 900, out cur, out sec);
            Assert.Equal(1003d, cur);

            // MoveUp.Insert records the hand-off from 1003 to 1001, and Requests.MoveUp then puts
            // the request in 1001's kartabl. The flow has two rows, the second ending at 1001.
            Assert.True(_db.MoveUp.Insert(id, 1003, 1001, 17, 3, 1));
            Assert.True(_db.Requests.MoveUp(1001, 1, id));

            Assert.Contains(id, Ids(_db.Requests.GetByManagerEmpNo(1001, DateTime.Today, DateTime.Today, null)));
            Assert.DoesNotContain(id, Ids(_db.Requests.GetByManagerEmpNo(1003, DateTime.Today, DateTime.Today, null)));
            // 1003 no longer holds the request but still finds it among the requests it moved up.
            Assert.Contains(id, Ids(_db.Requests.GetMoveUpByManagerEmpNo(1003, new DateTime(1900, 1, 1))));
            var flow = _db.MoveUp.GetFlows(id);
            Assert.Equal(2, flow.Rows.Count);
            Assert.Equal(1001d, Convert.ToDouble(flow.Rows[1]["ToMgrNo"]));
        }

        [Fact]
        public void Review_AskedOfAnotherManagerThenAnswered()
        {
            double cur;
            int sec;
            int id = FileRequest(1009, 17, ActionEnum.TimeLeave, DateTime.Today, "100", 800, 900, out cur, out sec);

            // Manager 1002, outside 1009's section 3, is asked to review; the call reports 1 row
            // written.
            Assert.Equal(1, _db.Reviews.Insert(id, 1002, "?", (short)ReviewStatuses.None, DateTime.Now, true));
            Assert.Contains(id, Ids(_db.Requests.GetReviews(1002, null, DateTime.Today)));
            // ReviewCount is read before the answer so that the drop can be checked exactly.
            int before = _db.Requests.GetSubmitCount("1002", DateTime.Today.ToOADate().ToString()).ReviewCount;
            Assert.True(before >= 1);

            int reviewId = Convert.ToInt32(_db.Reviews.GetManagerReviewsByRequestId(id, false).Rows[0]["ID"]);
            // Answering with Approved lowers 1002's ReviewCount by one. The answered list (true)
            // then shows the text and the status.
            Assert.Equal(1, _db.Reviews.Update(reviewId, 1002, "ok", (short)ReviewStatuses.Approved, DateTime.Now, true));

            var answer = _db.Reviews.GetManagerReviewsByRequestId(id, true).Rows[0];
            Assert.Equal("ok", answer["Description"]);
            Assert.Equal((int)ReviewStatuses.Approved, Convert.ToInt32(answer["ReviewStatus"]));
            Assert.Equal(before - 1, _db.Requests.GetSubmitCount("1002", DateTime.Today.ToOADate().ToString()).ReviewCount);
        }

        [Fact]
        public void IsExist_CountsOverlappingRequestsByDecision()
        {
            double cur;
            int sec;
            // The request covers 1300 .. 1400. It overlaps 1330 .. 1430 but not 1400 .. 1500,
            // which only meets its end. Passing its own id leaves it out of the count.
            int id = FileRequest(1004, 17, ActionEnum.TimeLeave, DateTime.Today, "100", 1300, 1400, out cur, out sec);

            Assert.Equal(1, _db.Requests.RequestsHourlyIsExist(DateTime.Today, 1004, 1330, 1430).NullTrueCount);
            Assert.Equal(0, _db.Requests.RequestsHourlyIsExist(DateTime.Today, 1004, 1400, 1500).NullTrueCount);
            Assert.Equal(0, _db.Requests.RequestsHourlyIsExist(DateTime.Today, 1004, 1330, 1430, id).NullTrueCount);

            // seed: 1004's approved daily leave 12 .. 11 days ago and 1006's rejected forgotten punch at 15:30 6 days ago
            var daily = _db.Requests.RequestsIsExist(DateTime.Today.AddDays(-11), DateTime.Today.AddDays(-8), 1004);
            // 11 to 8 days ago meets the seeded approved leave on its first day and counts in
            // TrueCount; from 10 days ago nothing overlaps.
            Assert.Equal(1, daily.TrueCount);
            Assert.Equal(0, daily.NullCount);
            Assert.Equal(0, _db.Requests.RequestsIsExist(DateTime.Today.AddDays(-10), DateTime.Today.AddDays(-8), 1004).NullTrueCount);
            // Card 100 at 1530 six days ago finds 1006's rejected request in FalseCount, with none
            // open or approved.
            var forgotten = _db.Requests.RequestsIsExistByType(DateTime.Today.AddDays(-6), 1006, 100, 2, 1530, 0);
            Assert.Equal(1, forgotten.FalseCount);
            Assert.Equal(0, forgotten.NullTrueCount);
        }

        [Fact]
        public void ParallelApproval_IsWaitedForAndCounted()
        {
            // daily leave (card 57) of section 2 needs expert 1001
            double cur;
            int sec;
            // The waiting count is read first, so the checks compare with it rather than with a
            // fixed number.
            int waiting = _db.ParallelApprove.GetDataByEmpNo(1001, true);
            int id = FileRequest(1005, 57, ActionEnum.DailyLeave, DateTime.Today, "1", null, null, out cur, out sec);

            // Filing card 57 in section 2 adds one request waiting for 1001, seen by HaveNotAccept
            // and by both counts.
            Assert.True(_db.ParallelApprove.HaveNotAccept(id, 57));
            Assert.Equal(waiting + 1, _db.ParallelApprove.GetDataByEmpNo(1001, true));
            Assert.Equal(waiting + 1, _db.ParallelApprove.CountNewRequestByApprovalEmpNo(1001).RequestCount);

            // the expert moves the leave two days on
            DateTime from = DateTime.Today.AddDays(2);
            // The expert approves and moves the start two days on. The request leaves the waiting
            // count, and the approval row keeps that FromDate.
            Assert.True(_db.RequestParallelApproval.Insert(id, 1001, true, from, 1, true));

            Assert.False(_db.ParallelApprove.HaveNotAccept(id, 57));
            Assert.Equal(waiting, _db.ParallelApprove.GetDataByEmpNo(1001, true));
            Assert.True(_db.ParallelApprove.CountNewRequestByApprovalEmpNo(1001).ApproveCount >= 1);
            var expert = _db.ParallelApprove.GetDataByCardNo(id, 57).Single();
            Assert.Equal(1001d, expert.EmpNo);
            Assert.True(expert.IsApprove);
            Assert.Equal(from, expert.FromDate);

            // the leave record is written on the expert's day
            int duration = 0;
            // The leave record is written on the expert's FromDate, not the filing day; the
            // duration returned by ref is not checked.
            Assert.True(_db.MorMam.Insert(_db.Requests.GetDataById(id), "u", "p", "", false, ref duration));
            Assert.Equal(1, _db.MorMam.IsExist(from.ToOADate(), from.ToOADate(), 1005));
            Assert.Equal(0, _db.MorMam.IsExist(DateTime.Today.ToOADate(), DateTime.Today.ToOADate(), 1005));
        }
    }
}
