/*
 * Runs BaseDAL.GetDuration over a table of request kinds and checks the three strings it rewrites
 * in place: duration, requested time and card title. The rows cover several cases. In/out and
 * hourly numbers are padded to HH:MM. Daily amounts get a day suffix. A correction shows the old
 * and new hours, or a removal text when the new end hour is 0. An empty duration is left empty.
 */
using Xunit;

namespace ZENMEFEN.WorkFlows.SqlDal.Tests
{
    public class BaseDALTests
    {
        /// <summary>
        /// One static instance serves every row. The class is not in the "db" collection, so it
        /// gets no fixture and no session.
        /// </summary>
        private static readonly BaseDAL Dal = new BaseDAL(new WorkFlowsDatabase());

        // operationsId: 1 overtime, 2 in/out, 3 duty, 4 duty without return, 5 leave.
        [Theory]
        [InlineData(2, 60, false, null, "", "", "830", "1030", "کارت", "08:30", "10:30", "کارت")]
        [InlineData(5, 60, true, null, "", "", "2", "2", "کارت", "2روز", "2روز", "کارت")]
        [InlineData(5, 60, false, null, "", "", "130", "0", "کارت", "01:30", "00:00", "کارت")]
        [InlineData(3, 40, false, null, "", "", "45", "45", "کارت", "00:45", "00:45", "کارت")]
        [InlineData(4, 10, false, true, "", "", "130", "0", "ماموریت", "01:30", "01:30", "ماموریت بدون بازگشت")]
        [InlineData(1, 101, false, true, "08:00", "915", "800", "0", "کارت", "قدیم:08:00 جدید:09:15", "800", "کارت")]
        [InlineData(1, 101, false, null, "08:00", "0", "800", "0", "کارت", "حذف 08:00", "", "کارت")]
        [InlineData(1, 5, false, null, "", "1700", "5", "0", "کارت", "17:00", "0", "اصلاح نوع ورودوخروج-اضافه کار نامجاز")]
        [InlineData(1, 104, false, true, "", "", "130", "0", "کارت", "1:30", "1:30", "کارت")]
        [InlineData(2, 60, false, null, "", "", "", "1030", "کارت", "", "1030", "کارت")]
        public void GetDuration_FormatsPerCardType(int operationsId, int typeNo, bool isDay, bool? isFinalApproved,
            string startHour, string endHour, string duration, string requestedTime, string cardTitle,
            string expDuration, string expRequestedTime, string expCardTitle)
        {
            // duration, requestedTime and cardTitle go in by ref and are read back as the results.
            // For example, the first row turns "830" into "08:30" and "1030" into "10:30".
            Dal.GetDuration(operationsId, typeNo, isDay, isFinalApproved, startHour, endHour,
                ref duration, ref requestedTime, ref cardTitle);

            Assert.Equal(expDuration, duration);
            Assert.Equal(expRequestedTime, requestedTime);
            Assert.Equal(expCardTitle, cardTitle);
        }
    }
}
