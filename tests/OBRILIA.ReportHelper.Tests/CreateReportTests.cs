/*
 * Checks the report builder end to end: each built report is exported to HTML, decoded as UTF-8
 * and searched for titles, captions and rows in the expected order. The constructor points the
 * builder's static template and theme folders at ReportsContents before every test. xUnit makes a
 * new instance for each test, so a folder moved by one test does not carry over to the next.
 * People gives three rows out of Emp_No order so that a sort is visible, and Today gives the
 * Persian-calendar date the reports print. The tests cover table reports from a DataTable or from
 * objects, charts, a named template, the error report and all six exports.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using OBRILIA.ReportHelper.Base;
using Stimulsoft.Report;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Dictionary;
using Xunit;

namespace OBRILIA.ReportHelper.Tests
{
    public class CreateReportTests
    {
        public CreateReportTests()
        {
            // as the web site's Global.asax sets it
            CreateReport.DirectoryReportPath = "ReportsContents";
            CreateReport.DirectoryThemesPath = "ReportsContents";
            // CompanyName is static, so it is cleared here rather than left at whatever an earlier
            // test set.
            CreateReport.CompanyName = null;
        }

        public class Person
        {
            public int Emp_No { get; set; }
            public string NameFamily { get; set; }
        }

        private static string Html(StiReport report)
        {
            // MemoryStream.ToArray copies the whole content whatever the stream's position, and
            // the stream is disposed once its bytes are out.
            using (var stream = ExportReportService.ExportReportHtml(report))
                return Encoding.UTF8.GetString(stream.ToArray());
        }

        private static DataTable People()
        {
            var table = new DataTable("People");
            table.Columns.Add("Emp_No", typeof(int));
            table.Columns.Add("NameFamily", typeof(string));
            table.Columns.Add("Leave", typeof(int));
            table.Columns.Add("R2TLeave", typeof(string));
            // Rows go in as 30, 10, 20, so an ascending sort on Emp_No has to reorder them. Reza's
            // empty R2TLeave exercises DayFormat with no time part.
            table.Rows.Add(30, "Sara Ahmadi", 2, "03:30");
            table.Rows.Add(10, "Ali Rezaei", 0, "01:15");
            table.Rows.Add(20, "Reza Karimi", 1, "");
            return table;
        }

        private static string Today()
        {
            var c = new PersianCalendar();
            var now = DateTime.Now;
            // Pads to four, two and two digits: the 5th day of month 1 of 1404 gives 1404/01/05,
            // the form the report's date field is expected to show.
            return string.Format("{0:0000}/{1:00}/{2:00}", c.GetYear(now), c.GetMonth(now), c.GetDayOfMonth(now));
        }

        [Fact]
        public void TableReport_ShowsTitleCaptionsAndSortedRows()
        {
            var cells = new List<ReportCell>
            {
                new ReportCell { DataBoundName = "Line", Width = 1, Title = "ردیف" },
                new ReportCell { DataBoundName = "Emp_No", Width = 2, Title = "شماره کارت" },
                new ReportCell { DataBoundName = "NameFamily", Width = 5 } // caption from the resources
            };
            // The sort argument is a pair, direction then column. Line has no column in People and
            // is expected to number the rows 1 to 3 in sorted order.
            var report = CreateReport.GetReportWithDataTable(People(), cells, "گزارش", "از 1403/01/01", new[] { "ASC", "Emp_No" });
            var html = Html(report);

            Assert.Contains(">گزارش<", html);
            Assert.Contains(">از 1403/01/01<", html);
            Assert.Contains(">" + Today() + "<", html);
            Assert.Contains("<th>نام و نام خانوادگی</th>", html);
            // Each row is searched with its row number. The three positions must rise Ali, Reza,
            // Sara, that is Emp_No 10, 20, 30, which proves both numbering and sort.
            var ali = html.IndexOf("<td>1</td><td>10</td><td>Ali Rezaei</td>", StringComparison.Ordinal);
            var reza = html.IndexOf("<td>2</td><td>20</td><td>Reza Karimi</td>", StringComparison.Ordinal);
            var sara = html.IndexOf("<td>3</td><td>30</td><td>Sara Ahmadi</td>", StringComparison.Ordinal);
            // Passing the markup as the message shows the whole HTML when the order check fails.
            Assert.True(ali > 0 && reza > ali && sara > reza, html);
        }

        [Fact]
        public void TableReport_DayFormatColumnJoinsDaysAndTime()
        {
            var cells = new List<ReportCell>
            {
                new ReportCell { DataBoundName = "Emp_No", Width = 2, Title = "شماره کارت" },
                new ReportCell { DataBoundName = "Leave", Width = 3, Title = "مرخصی", FunctionName = "DayFormat" }
            };
            var html = Html(CreateReport.GetReportWithDataTable(People(), cells, "مرخصی", "", new[] { "ASC", "Emp_No" }));

            // Worked cases from People: Leave 0 with 01:15 shows only the time, Leave 1 with an
            // empty time shows only the day count, and Leave 2 with 03:30 shows both joined.
            Assert.Contains("<td>10</td><td>01:15</td>", html);
            Assert.Contains("<td>20</td><td>1 روز</td>", html);
            Assert.Contains("<td>30</td><td>2 روز و 03:30</td>", html);
        }

        [Fact]
        public void TableReport_WideWithoutTitleUsesLandscapeTemplateWithoutTitle()
        {
            var cells = new List<ReportCell>
            {
                new ReportCell { DataBoundName = "Emp_No", Width = 10, Title = "شماره کارت" },
                new ReportCell { DataBoundName = "NameFamily", Width = 12, Title = "نام" }
            };
            // The widths add up to 22 and the title is turned off. The test expects the landscape
            // template and a name lookup for txtTitle that gives null.
            var report = CreateReport.GetReportWithDataTable(People(), cells, "عریض", "", isShowTitle: false);

            Assert.Equal(StiPageOrientation.Landscape, report.Pages.Items[0].Orientation);
            Assert.Null(report.GetComponents()["txtTitle"]);
            Assert.Contains("<td>Sara Ahmadi</td>", Html(report));
        }

        [Fact]
        public void SectionChart_ShowsTitleAndEverySeriesColumn()
        {
            var table = new DataTable("Counts");
            table.Columns.Add("PersianYearMonth", typeof(string));
            table.Columns.Add("Cnt", typeof(int));
            table.Columns.Add("Card_No", typeof(int));
            table.Columns.Add("CardTitle", typeof(string));
            table.Rows.Add("1403/01", 4, 7, "مرخصی");
            table.Rows.Add("1403/02", 6, 8, "ماموریت");
            // This overload takes the argument and value column names plus two more column names.
            // The expected header lists all four columns in table order.
            var html = Html(CreateReport.GetChart(table, "PersianYearMonth", "Cnt", "Card_No", "CardTitle", "نمودار آمار بخش", "از تا"));

            Assert.Contains(">نمودار آمار بخش<", html);
            Assert.Contains("<th>PersianYearMonth</th><th>Cnt</th><th>Card_No</th><th>CardTitle</th>", html);
            Assert.Contains("<td>1403/02</td><td>6</td><td>8</td><td>ماموریت</td>", html);
        }

        [Fact]
        public void PieChart_ShowsArgumentsAndValues()
        {
            var table = new DataTable("Pie");
            table.Columns.Add("CardTitle", typeof(string));
            table.Columns.Add("Cnt", typeof(int));
            table.Rows.Add("مرخصی", 12);
            // The pie takes its argument as a column name and its value as a ReportCell whose
            // DataBoundName is the value column.
            var report = CreateReport.GetPieChart(table, "CardTitle", new ReportCell { DataBoundName = "Cnt" }, "سهم", "");

            Assert.Contains("<td>مرخصی</td><td>12</td>", Html(report));
        }

        [Fact]
        public void MissingTemplate_ChartGivesNullAndAutoSeriesChartThrows()
        {
            // With the template folder pointing nowhere, the two chart overloads part ways. The
            // one taking cells returns null, while the one taking column names throws.
            // Assert.Throws matches the exact type, so only a plain Exception passes.
            CreateReport.DirectoryReportPath = "NoSuchFolder";
            var table = new DataTable("T");
            Assert.Null(CreateReport.GetChart(table, "A", new List<ReportCell>(), "t", "s"));
            Assert.Throws<Exception>(() => CreateReport.GetChart(table, "A", "B", "C", "D", "t", "s"));
        }

        [Fact]
        public void ReportFromObjects_ShowsRowsSorted()
        {
            var people = new List<Person>
            {
                new Person { Emp_No = 2, NameFamily = "Reza Karimi" },
                new Person { Emp_No = 1, NameFamily = "Ali Rezaei" }
            };
            var cells = new List<ReportCell>
            {
                new ReportCell { DataBoundName = "Emp_No", Width = 2, Title = "شماره" },
                new ReportCell { DataBoundName = "NameFamily", Width = 5, Title = "نام" }
            };
            // The same sort pair works on a list of objects, ordering by the Emp_No property.
            var html = Html(CreateReport.GetReportWithDynamic(people, cells, "اشخاص", "", new[] { "ASC", "Emp_No" }));

            Assert.Contains(">اشخاص<", html);
            Assert.True(html.IndexOf("<td>1</td><td>Ali Rezaei</td>", StringComparison.Ordinal) > 0, html);
            Assert.True(html.IndexOf("<td>2</td><td>Reza Karimi</td>", StringComparison.Ordinal) >
                        html.IndexOf("<td>1</td><td>Ali Rezaei</td>", StringComparison.Ordinal));
        }

        [Fact]
        public void NamedTemplate_SetsVariablesFromParametersAndShowsData()
        {
            var parameters = new StiVariablesCollection();
            parameters.Add("Title", "کارکرد ماهانه");
            // Unknown matches no variable in the template; the test expects it to be passed over
            // without failing.
            parameters.Add("Unknown", "skipped");
            var report = CreateReport.GetReportWithMRT("TitleReport-Landscape.mrt", People(), parameters);

            Assert.Equal("کارکرد ماهانه", report.Dictionary.Variables["Title"].Value);
            var html = Html(report);
            Assert.Contains(">کارکرد ماهانه<", html);
            Assert.Contains(">" + Today() + "<", html);
            // The template lists every People column in table order, so Sara's row reads Emp_No,
            // name, Leave, R2TLeave.
            Assert.Contains("<td>30</td><td>Sara Ahmadi</td><td>2</td><td>03:30</td>", html);
            // A template file that does not exist gives null rather than an exception.
            Assert.Null(CreateReport.GetReportWithMRT("NoSuch.mrt", People()));
        }

        [Fact]
        public void ErrorReport_ShowsTheMessage()
        {
            var report = CreateReport.GetErrorReport(new InvalidOperationException("database is down"), "خطا", "");
            // errorItem is expected to be a text component whose Text value carries the exception
            // message.
            var text = ((StiText)report.GetComponents()["errorItem"]).Text.Value;

            Assert.Contains("database is down", text);
            Assert.Contains("database is down", Html(report));
        }

        /// <summary>
        /// Each export is a delegate, so the theory runs once per format. Every format is expected
        /// to hold the rows as HTML table cells when read as UTF-8.
        /// </summary>
        public static IEnumerable<object[]> Exports()
        {
            yield return new object[] { new Func<StiReport, MemoryStream>(ExportReportService.ExportReportPdf) };
            yield return new object[] { new Func<StiReport, MemoryStream>(ExportReportService.ExportReportHtml) };
            yield return new object[] { new Func<StiReport, MemoryStream>(ExportReportService.ExportReportExcel) };
            yield return new object[] { new Func<StiReport, MemoryStream>(ExportReportService.ExportReportJpg) };
            yield return new object[] { new Func<StiReport, MemoryStream>(ExportReportService.ExportReportTif) };
            yield return new object[] { new Func<StiReport, MemoryStream>(ExportReportService.ExportReportWord) };
        }

        [Theory]
        [MemberData(nameof(Exports))]
        public void EachExport_WritesTheReportRows(Func<StiReport, MemoryStream> export)
        {
            var cells = new List<ReportCell> { new ReportCell { DataBoundName = "NameFamily", Width = 5, Title = "نام" } };
            // No sort is given here, so only the presence of the rows is checked, not their order.
            var report = CreateReport.GetReportWithDataTable(People(), cells, "گزارش", "");
            using (var stream = export(report))
            {
                var text = Encoding.UTF8.GetString(stream.ToArray());
                Assert.Contains("<td>Sara Ahmadi</td>", text);
                Assert.Contains("<td>Reza Karimi</td>", text);
            }
        }
    }
}
