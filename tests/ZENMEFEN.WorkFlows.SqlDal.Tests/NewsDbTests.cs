/*
 * Runs the news, quotation, print-setting, parameter-row and base-info calls against the seeded
 * database of the "db" collection. Each test starts with a session on its thread. Rows that a test
 * inserts are read back and, where a delete call exists, deleted again.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace ZENMEFEN.WorkFlows.SqlDal.Tests
{
    /// <summary>
    /// News, quotation, print settings, base info and the parameter row.
    /// </summary>
    [Collection("db")]
    public class NewsDbTests
    {
        private readonly WorkFlowsDatabase _db = WorkFlowsDatabase.Instance;

        /// <summary>
        /// There is no fixture parameter, but the class attribute still puts it in the "db"
        /// collection, so the database exists before it runs.
        /// </summary>
        public NewsDbTests()
        {
            DbFixture.UseSession();
        }

        /// <summary>
        /// Returns the one row whose Lead equals lead, or null when none matches; two matches would
        /// throw.
        /// </summary>
        private DataRow FindNews(DataTable dt, string lead)
        {
            return dt.Rows.Cast<DataRow>().SingleOrDefault(r => (string)r["Lead"] == lead);
        }

        [Fact]
        public void News_IsInsertedUpdatedListedOpenWithinItsDatesAndDeleted()
        {
            // News dated 3 .. 5 days ahead is stored but is not open today. Moving it to yesterday
            // .. tomorrow makes it open.
            Assert.True(_db.News.Insert("test-lead", "body", DateTime.Today.AddDays(3), DateTime.Today.AddDays(5), true));
            var row = FindNews(_db.News.GetNews(), "test-lead");
            // StartDate and IsActive come back typed as DateTime and bool, not as strings.
            Assert.IsType<DateTime>(row["StartDate"]);
            Assert.IsType<bool>(row["IsActive"]);
            Assert.Null(FindNews(_db.News.GetOpenNews(), "test-lead"));

            int id = Convert.ToInt32(row["NewsId"]);
            Assert.True(_db.News.Update(id, "test-lead", "body 2", DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1), true));
            Assert.Equal("body 2", FindNews(_db.News.GetOpenNews(), "test-lead")["News"]);
            // The seeded lead checked here is absent from the open list.
            Assert.Null(FindNews(_db.News.GetOpenNews(), "پیش نویس"));

            Assert.True(_db.News.Delete(id));
            Assert.Null(FindNews(_db.News.GetNews(), "test-lead"));
            // A second delete of the same id finds nothing and returns false.
            Assert.False(_db.News.Delete(id));
        }

        [Fact]
        public void Quotation_OfTheDayIsOneOfTheStoredOnes()
        {
            var row = _db.Quotation.GetData();

            // Either seeded author may be returned, so only membership is checked.
            Assert.Contains((string)row["Author"], new[] { "فردوسی", "سعدی" });
        }

        [Fact]
        public void PrintSetting_IsSavedAndReadForItsAction()
        {
            // Action 3 gets a single header row, while action 1 keeps its seeded header.
            Assert.True(_db.PrintSeting.Insert(3, "hourly leave", "text"));

            var rows = _db.PrintSeting.GetByActioId(3).Rows.Cast<DataRow>().ToList();
            Assert.Single(rows);
            Assert.Equal("hourly leave", rows[0]["HeaderName"]);
            Assert.Equal("برگ مرخصی", _db.PrintSeting.GetByActioId(1).Rows[0]["HeaderName"]);
        }

        [Fact]
        public void Parmfile_RowIsRead()
        {
            var p = _db.Parmfile.GetDataRow();

            // All values come from the seeded parameter row; StartDateRamedan is today + 56 as an
            // OADate.
            Assert.Equal(1L, p.CodePlace);
            Assert.Equal(720, p.KasrEsth);
            Assert.Equal(1, p.StartDay);
            Assert.False(p.IsMorDay);
            Assert.True(p.ShowRemainKardex);
            Assert.Equal(DateTime.Today.AddDays(56).ToOADate(), p.StartDateRamedan);
        }

        [Fact]
        public void BaseInfo_IsInsertedUpdatedAndDeleted()
        {
            // Insert, Update and Delete each return 1 row changed. After the update, code 7 is
            // gone, and after the delete, code 8 is gone too.
            Assert.Equal(1, _db.BaseInfo.Insert(7, "قطار"));
            Assert.True(_db.BaseInfo.IsExist(7));
            var row = _db.BaseInfo.GetData().Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["BaseCode"]) == 7);
            int id = Convert.ToInt32(row["BaseId"]);

            Assert.Equal(1, _db.BaseInfo.Update(id, 8, "هواپیما"));
            Assert.False(_db.BaseInfo.IsExist(7));
            Assert.Equal(1, _db.BaseInfo.Delete(id));
            Assert.False(_db.BaseInfo.IsExist(8));
        }
    }
}
