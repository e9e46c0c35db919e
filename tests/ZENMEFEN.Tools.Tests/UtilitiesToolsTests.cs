/*
 * xUnit tests for the string and number extensions in UtilitiesTools: time text built from HHmm
 * digits, left zero padding, minutes shown as work days plus a remainder, and filter expressions
 * for DataTable.Select. Each case pairs an input with the exact text expected back, so spacing
 * inside the expected strings is part of the contract.
 */
using System;
using System.Data;
using Xunit;

namespace ZENMEFEN.Tools.Tests
{
    public class UtilitiesToolsTests
    {
        /// <summary>
        /// The last two digits are taken as minutes and the rest is padded to two hour digits:
        /// "930" gives "09:30", "5" gives "00:05", and empty input still gives "00:00".
        /// </summary>
        [Theory]
        [InlineData("", "00:00")]
        [InlineData("5", "00:05")]
        [InlineData("45", "00:45")]
        [InlineData("930", "09:30")]
        [InlineData("1230", "12:30")]
        public void MakeTimeFormat(string hhmm, string shown)
        {
            Assert.Equal(shown, hhmm.MakeTimeFormat());
        }

        /// <summary>
        /// Text that already has a colon is left as it is, and only the last two digits are split
        /// off: "00930" keeps its three-digit hour part as "009:30".
        /// </summary>
        [Theory]
        [InlineData("930", "09:30")]
        [InlineData("12:30", "12:30")]
        [InlineData("00930", "009:30")]
        public void ConvertToTimeFormat(string hhmm, string shown)
        {
            Assert.Equal(shown, hhmm.ConvertToTimeFormat());
        }

        [Fact]
        public void DigitPadding()
        {
            Assert.Equal("0045", "45".ConvertToFourDigitNumber());
            Assert.Equal("07", 7.ConvertToTowDigitNumber());
            Assert.Equal("00930", "930".ConvertToFiveDigitNumber());
        }

        /// <summary>
        /// With a 450-minute day, 540 is 1 day plus 90 minutes (01:30), 900 is exactly 2 days with
        /// no time part, and 90 is under a day, so only " و 01:30" is shown.
        /// </summary>
        [Theory]
        [InlineData(540, "1 روز  و 01:30")]
        [InlineData(900, "2 روز ")]
        [InlineData(90, " و 01:30")]
        public void ConvertMinToTimeFormatKeepsDaysAndRemainder(int minutes, string shown)
        {
            Assert.Equal(shown, UtilitiesTools.ConvertMinToTimeFormat(minutes, 450));
        }

        /// <summary>
        /// With a 480-minute day, 510 is 1 day plus 00:30, and -30 keeps its minus sign in front of
        /// a zero day count.
        /// </summary>
        [Theory]
        [InlineData(510, "1 روز 00:30")]
        [InlineData(-30, "- 0 روز 00:30")]
        public void ConvertMinutesToDayShowsTheSignOfARemainderUnderADay(int minutes, string shown)
        {
            Assert.Equal(shown, UtilitiesTools.ConvertMinutesToDay(minutes, 480));
        }

        [Fact]
        public void FarsiFilterWithThreeArgumentsFiltersATable()
        {
            // One row holds a two-word Farsi name, one a single word, and one an apostrophe, so
            // quoting inside the filter text is exercised.
            var table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Rows.Add("علی رضایی");
            table.Rows.Add("مریم");
            table.Rows.Add("O'Neil");
            Assert.Single(table.Select("علی".GetFarsiAlternatesFiletr("like", "Name")));
            // The apostrophe in the keyword must be escaped, or the filter text would not parse.
            Assert.Single(table.Select("O'Ne".GetFarsiAlternatesFiletr("like", "Name")));
            // any other operation compares with the keyword as a quoted literal
            Assert.Single(table.Select("O'Neil".GetFarsiAlternatesFiletr("=", "Name", typeof(string))));
            // "<>" drops only the row equal to the keyword, which leaves 2 of the 3 rows.
            Assert.Equal(2, table.Select("مریم".GetFarsiAlternatesFiletr("<>", "Name")).Length);
        }
    }
}
