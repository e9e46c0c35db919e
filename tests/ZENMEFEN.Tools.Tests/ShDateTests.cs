/*
 * Pins down the Persian-calendar helpers in ShDate and their extension forms. Covered are
 * conversion between DateTime and yyyy/MM/dd strings, leap years and validity checks, month ends,
 * day arithmetic and week days. Also covered are current periods starting on a given day, and
 * times written as hhmm integers.
 */
using System;
using System.Globalization;
using Xunit;
using ZENMEFEN.Tools.Tools;

namespace ZENMEFEN.Tools.Tests
{
    public class ShDateTests
    {
        [Theory]
        [InlineData(2025, 3, 20, "1403/12/30")]
        public void GregorianToShamsiAndBack(int y, int m, int d, string shamsi)
        {
            var date = new DateTime(y, m, d);
            Assert.Equal(shamsi, ShDate.DateToStr(date));
            // A time late on the same day, with the second argument set, must still give the same
            // date.
            Assert.Equal(shamsi, ShDate.DateToStr(date.AddHours(23), true));
            Assert.Equal(shamsi, date.ToShamsiDate());
            Assert.Equal(date, ShDate.StrToDate(shamsi));
            Assert.Equal(date, shamsi.ToDate());
        }

        [Fact]
        public void LeapYearsDecideWhetherEsfand30Exists()
        {
            // 1403 is leap, so its month 12 has a 30th day; 1404 is not, making 1404/12/30
            // invalid.
            Assert.True(ShDate.IsLeapYear(1403));
            Assert.False(ShDate.IsLeapYear(1404));
            Assert.True(ShDate.IsDateValid("1403/12/30"));
            Assert.False(ShDate.IsDateValid("1404/12/30"));
            // Month 7 has only 30 days, 13 is no month, and a letter in a field fails, while a
            // one-digit month is accepted.
            Assert.False(ShDate.IsDateValid("1403/07/31"));
            Assert.False(ShDate.IsDateValid("1403/13/01"));
            Assert.False(ShDate.IsDateValid("1403/1a/01"));
            Assert.True(ShDate.IsDateValid("1403/6/31"));
        }

        [Theory]
        [InlineData("1403/06/05", "1403/06/31")]
        [InlineData("1403/12/10", "1403/12/30")]
        public void LastDayOfMoon(string day, string last)
        {
            Assert.Equal(last, ShDate.DateToStr(ShDate.LastDayOfMoon(ShDate.StrToDate(day))));
        }

        // Callers build "y/(m-1)/d", "y/(m+1)/d" and "y/m/(startDay-1)" without checking the bounds.
        [Theory]
        [InlineData("1403/00/21", "1402/12/21")]
        [InlineData("1403/13/21", "1404/01/21")]
        [InlineData("1403/02/00", "1403/01/31")]
        public void StrToDateCarriesMonthAndDayOverflow(string built, string meant)
        {
            // Month 00 falls back to month 12 of the year before, and month 13 moves on to month 1
            // of the next year. Day 00 becomes the last day of the month before, 31 for month 1.
            Assert.Equal(meant, ShDate.DateToStr(ShDate.StrToDate(built)));
        }

        [Fact]
        public void DayDifferences()
        {
            var from = ShDate.StrToDate("1403/12/25");
            var to = ShDate.StrToDate("1404/01/05");
            // 1403 is leap, so 25 to 30 of month 12 is 5 days, plus 5 into 1404: 10. The static
            // form is signed (first minus second), while the extension form gives 10 either way.
            Assert.Equal(10, ShDate.DifDays(to, from));
            Assert.Equal(-10, ShDate.DifDays(from, to));
            Assert.Equal(10, to.DifDays(from));
            Assert.Equal(10, from.DifDays(to));
            Assert.Equal("1404/01/05", ShDate.AddDays("1403/12/25", 10));
            Assert.Equal(ShDate.StrToDate("1404/01/01"), ShDate.FirstDayOfYear(to));
        }

        [Fact]
        public void WeekStartsOnSaturday()
        {
            var saturday = new DateTime(2025, 3, 22);
            // The week counts Saturday as day 1, so the following Friday is day 7.
            Assert.Equal(1, ShDate.DayOfWeek(saturday));
            Assert.Equal(7, ShDate.DayOfWeek(saturday.AddDays(6)));
            Assert.Equal("شنبه 2 فروردین 1404", ShDate.CompleteDateName(saturday));
            Assert.Equal("اسفند", ShDate.MonthName(12));
        }

        [Theory]
        [InlineData(1)]
        [InlineData(21)]
        public void CurrentPeriodRunsFromStartDayToDayBeforeNextStartDay(int startDay)
        {
            var period = ShDate.GetCurrentStartAndEndPeriod(startDay);
            var today = DateTime.Now.Date;
            Assert.InRange(today, period[0], period[1]);
            Assert.Equal(startDay, ShDate.DayOf(period[0]));
            // When the period starts in month 12, month + 1 is 13, which relies on the overflow
            // carry checked above.
            var next = ShDate.StrToDate(ShDate.YearOf(period[0]) + "/" + (ShDate.MonthOf(period[0]) + 1) + "/" + startDay);
            Assert.Equal(next.AddDays(-1), period[1]);
        }

        [Theory]
        [InlineData(730, 450)]
        public void Time2Min(int hhmm, int minutes)
        {
            // 730 stands for 7:30, giving 7 × 60 + 30 = 450 minutes.
            Assert.Equal(minutes, ShDate.Time2Min(hhmm));
        }

        [Theory]
        [InlineData(845, 45, 930)]
        public void TimePlusCarriesMinutes(int a, int b, int sum)
        {
            // 8:45 plus 45 minutes carries past 60 to 9:30, written 930 rather than 890.
            Assert.Equal(sum, ShDate.TimePlus(a, b));
        }
    }
}
