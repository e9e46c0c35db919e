/*
 * Runs the punch, month-sheet, leave-record, card, overtime and group-change calls against the
 * seeded database of the "db" collection. Each test first gets an HttpContext session on its
 * thread. The tests keep to separate employees or days: 1006 two days back and three to four days
 * ahead, 1004's seeded fortnight, 1005's cards, 1007 yesterday and about four weeks ahead. The
 * card test removes a seeded link and inserts it again before it ends.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;
using ZENMEFEN.Tools;

namespace ZENMEFEN.WorkFlows.SqlDal.Tests
{
    /// <summary>
    /// The attendance records the workflow writes and reads: punches, the month's sheet, leave records,
    /// cards, overtime permits and group changes (days are OLE-Automation numbers).
    /// </summary>
    [Collection("db")]
    public class DataFileDbTests
    {
        /// <summary>
        /// The shared instance connects through SqlHelper.ConStr, which DbFixture sets before any
        /// test in the collection runs.
        /// </summary>
        private readonly WorkFlowsDatabase _db = WorkFlowsDatabase.Instance;

        /// <summary>
        /// Taking the fixture as a parameter makes xUnit create the database before this class
        /// runs; the fixture object itself is not kept.
        /// </summary>
        public DataFileDbTests(DbFixture fixture)
        {
            DbFixture.UseSession();
        }

        [Fact]
        public void Punch_InsertedMovedAndDeleted()
        {
            double day = DateTime.Today.AddDays(-2).ToOADate();
            // Writes a punch at time 1111 for 1006 two days ago, and the test expects the same
            // call repeated to return true as well.
            Assert.True(_db.DataFile.Insert(0, day, 1111, 1006, true, 1));
            // the same punch again is taken as done (duplicate key 2627)
            Assert.True(_db.DataFile.Insert(0, day, 1111, 1006, true, 1));
            // DATE_ is read back as a DateTime equal to the day whose OADate was written.
            Assert.Equal(DateTime.Today.AddDays(-2), Convert.ToDateTime(_db.DataFile.GetDataByDateAndTime(1006, day, 1111).Rows[0]["DATE_"]));

            // UpdateByModify moves the punch from 1111 to 1122 with status 17, the hourly card of
            // these tests. The reread row carries that card's title, and no punch remains at 1111.
            Assert.True(_db.DataFile.UpdateByModify(day, 1111, 1122, 1006, 17, true));
            var punches = _db.DataFile.GetDataByEmpNo(1006, day).Rows.Cast<DataRow>().ToList();
            var moved = punches.Single(r => Convert.ToInt32(r["TIME_"]) == 1122);
            Assert.Equal("مرخصی ساعتی", moved["CARDSTITLE"]);
            Assert.DoesNotContain(punches, r => Convert.ToInt32(r["TIME_"]) == 1111);

            // Delete returns true only when a row went. The repeat finds none and returns false.
            Assert.True(_db.DataFile.Delete(day, 1122, 1006));
            Assert.False(_db.DataFile.Delete(day, 1122, 1006));
        }

        [Fact]
        public void MonthSheet_PlacesPunchesAndLeaveDays()
        {
            // 1004 over the days 22 .. 8 days ago: two punches a working day (none on Fridays, OADate % 7 = 6),
            // daily leave 12 and 11 days ago
            double from = DateTime.Today.AddDays(-22).ToOADate();
            int maxCol;
            // The sheet has one row per day from `from` to `from` + 14 inclusive, hence 15 rows;
            // maxCol comes back as 12 on this seed.
            var sheet = _db.DataFile.GetDataByEmpNo(1004, from, 1, from + 14, out maxCol);

            Assert.Equal(12, maxCol);
            Assert.Equal(15, sheet.Rows.Count);
            Assert.Equal(ShDate.DateToStr(DateTime.Today.AddDays(-22)), sheet.Rows[0]["ShamsiDate"]);
            for (int i = 0; i < 15; i++)
            {
                // DF1 and DF2 are null exactly on Fridays. OADate 0 is a Saturday, so for example
                // 46031 % 7 = 6 falls on a Friday. DF3 stays null on every day.
                Assert.Equal((from + i) % 7 == 6, sheet.Rows[i]["DF1"] is DBNull);
                Assert.Equal((from + i) % 7 == 6, sheet.Rows[i]["DF2"] is DBNull);
                Assert.True(sheet.Rows[i]["DF3"] is DBNull);
            }
            // Row 10 is 22 − 10 = 12 days ago and row 11 is 11 days ago, the seeded daily leave.
            // Row 12 carries no status.
            Assert.Equal("مرخصی روزانه", sheet.Rows[10]["DayStatus"]);
            Assert.Equal("مرخصی روزانه", sheet.Rows[11]["DayStatus"]);
            Assert.True(sheet.Rows[12]["DayStatus"] is DBNull);
        }

        [Fact]
        public void LeaveRecord_InsertedCountedAndRemoved()
        {
            double s = DateTime.Today.AddDays(3).ToOADate(), e = DateTime.Today.AddDays(4).ToOADate();
            // Usage is read first, so the check holds whatever 1006 already has in the range.
            double before = _db.MorMam.UsedMorMam(1006, 57, s, e);
            Assert.True(_db.MorMam.Insert(1006, null, 2, null, 57, "leave", null, "u", "p", null, "1200", null, 0,
                                          DateTime.Today.ToOADate(), s, e, DateTime.Today.ToOADate()));

            // Card 57's usage over s .. e rises by exactly 2 after the insert.
            Assert.Equal(before + 2, _db.MorMam.UsedMorMam(1006, 57, s, e));
            // IsExist counts records that touch the range: e .. e + 3 overlaps the new record only
            // on e and still returns 1.
            Assert.Equal(1, _db.MorMam.IsExist(e, e + 3, 1006));
            var record = _db.MorMam.MamGetDataByEmpNo(e, s, 1006).Rows.Cast<DataRow>().Single();
            long refNumber = Convert.ToInt64(record["RefNumber"]);
            Assert.True(refNumber > 0);

            // Delete hands back the removed row, so its RefNumber can be matched with the one read
            // before. Afterwards nothing overlaps s .. e.
            var removed = _db.MorMam.Delete(1006, 57, "p", s, e);
            Assert.Equal(refNumber, Convert.ToInt64(removed["RefNumber"]));
            Assert.Equal(0, _db.MorMam.IsExist(s, e, 1006));
        }

        [Fact]
        public void Cards_ForDailyAndHourlyRequests_WithoutTheCardsTakenFromTheEmployee()
        {
            // For operation 5 and employee 1005, daily requests offer only card 57 and hourly ones
            // only card 17, in line with IsDayByCardNo.
            Assert.Equal(new[] { 57 }, _db.Cards.GetAccessData(5, true, 1005).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["CARD_NO"])));
            Assert.Equal(new[] { 17 }, _db.Cards.GetAccessData(5, false, 1005).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["CARD_NO"])));
            Assert.True(_db.Cards.IsDayByCardNo(57));
            Assert.False(_db.Cards.IsDayByCardNo(17));

            // Dropping 1005's link to card 17 removes the card from both the request list and the
            // punch cards. The link is inserted again at the end, so the seed is as before.
            _db.WfEmpCard.Delete(17, 1005);
            Assert.Empty(_db.Cards.GetAccessData(5, false, 1005).Rows.Cast<DataRow>());
            var punchCards = _db.Cards.GetCardsData(false, 0, 1005);
            Assert.Equal("عادی", punchCards.Rows[0]["TITLE"]);
            Assert.DoesNotContain(punchCards.Rows.Cast<DataRow>(), r => Convert.ToInt32(r["CARD_NO"]) == 17);
            _db.WfEmpCard.Insert(17, 1005);
            Assert.Single(_db.Cards.GetAccessData(5, false, 1005).Rows.Cast<DataRow>());
        }

        [Fact]
        public void Overtime_PermitWrittenAndChanged()
        {
            double day = DateTime.Today.AddDays(-1).ToOADate();
            // Overtime of 130 for 1007 yesterday; the row reads back with that day and time.
            Assert.True(_db.Overs.Insert(1007, day, 130, DateTime.Today.ToOADate(), "1002"));
            var row = _db.Overs.GetDataByEmpNo(1007, day).Rows[0];
            Assert.Equal(DateTime.Today.AddDays(-1), Convert.ToDateTime(row["DATE_"]));
            Assert.Equal(130, Convert.ToInt32(row["TIME_"]));

            // The last argument repeats the old time, 130, next to the new 200.
            Assert.True(_db.Overs.Update(1007, day, 200, DateTime.Today.ToOADate(), "1002", 130));
            Assert.Equal(200, Convert.ToInt32(_db.Overs.GetDataByEmpNo(1007, day).Rows[0]["TIME_"]));
        }

        [Fact]
        public void ShiftSwap_ChangesTheGroupFromItsDayOn()
        {
            // 1007 works in group 2 (shift 2 one day, rest the next); from the swap day on, in group 1
            var swap = DateTime.Today.AddDays(27);
            // Moves off a Friday, since group 1's shift rests on Fridays.
            if (swap.DayOfWeek == DayOfWeek.Friday)
                swap = swap.AddDays(1);
            int shift = 0;
            // Before any change, 1007 is in group 2 on the swap day.
            Assert.Equal(2, _db.Groups.FindGrpsByEmpAndDate(1007, swap, 2, ref shift));
            // The insert is refused when the previous group is null and accepted with previous
            // group 2, which GrpsGetData later shows as PREV_GRP.
            Assert.False(_db.EmpGrps.Insert(1007, swap.ToOADate(), 1, null));
            Assert.True(_db.EmpGrps.Insert(1007, swap.ToOADate(), 1, 2));

            // From the swap day on the group is 1 with shift 1, while the day before still reports
            // group 2.
            Assert.Equal(1, _db.Groups.FindGrpsByEmpAndDate(1007, swap, 2, ref shift));
            Assert.Equal(1, shift);
            Assert.Equal(2, _db.Groups.FindGrpsByEmpAndDate(1007, swap.AddDays(-1), 2, ref shift));
            Assert.Contains(_db.EmpGrps.GrpsGetData().Rows.Cast<DataRow>(),
                            r => Convert.ToDouble(r["EMP_NO"]) == 1007 && Convert.ToInt32(r["PREV_GRP"]) == 2);
        }
    }
}
