/*
 * Builds Stimulsoft reports at run time from a shared title template: bar charts, a pie chart and
 * an error page. Each builder loads TitleReport.mrt from the report directory under the
 * application base folder and fills the Title, SubTitle, ReportDate and ReportTime variables. It
 * then adds an OBRILIA.ReportHelper.dll reference, sets up the first page and adds the chart or
 * text component. Chart builders register the DataTable and synchronize the dictionary before
 * rendering. GetReport renders a prepared report against a new data view and, depending on
 * BaseReport.UsePrinter, adds its pages to the original report or returns the separate copy.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Stimulsoft.Base.Drawing;
using Stimulsoft.Report;
using Stimulsoft.Report.Chart;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Engine;
using Stimulsoft.Report.Dictionary;
using MD.PersianDateTime;

namespace OBRILIA.ReportHelper.Base
{
    public partial class CreateReport
    {
        /// <summary>
        /// Backing stores for DirectoryReportPath and DirectoryThemesPath; a null or empty value
        /// makes the getter return the built-in folder name instead.
        /// </summary>
        private static string _directoryReportPath;
        private static string _directoryThemesPath;
        /// <summary>
        /// Raw image bytes for the logo in the second GetChart overload; when null, that overload
        /// draws a plain "LOGO" picture instead.
        /// </summary>
        public static byte[] Logo { get; set; }
        /// <summary>
        /// Builds a clustered column chart with one series for each entry in valueDataColumns, all
        /// sharing the same argument column, and returns the rendered report. It returns null if
        /// the template file is missing, unlike the other builders, which throw. Sort, when given,
        /// replaces the chart's empty sort list.
        /// </summary>
        public static StiReport GetChart(DataTable data, string argumentDataColumn,
            List<ReportCell> valueDataColumns, string ReportTitle, string ReportSubTitle, string[] Sort = null)
        {

            var report = new StiReport { ScriptLanguage = StiReportLanguageType.CSharp };
            // The report folder is relative to the application base directory; if
            // DirectoryReportPath is set to an absolute path, Path.Combine returns that path
            // unchanged.
            string reportPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(DirectoryReportPath, "TitleReport.mrt"));
            if (!File.Exists(reportPath))
            {
                return null;
            }
            report.Load(reportPath);

            report.EngineVersion = StiEngineVersion.EngineV2;
            report.AutoLocalizeReportOnRun = true;
            // A fresh GUID on each call gives every built report its own identity even though all
            // of them load the same template file.
            report.ReportGuid = Guid.NewGuid().ToString();
            report.ReportName = "Report";
            report.ReportAlias = "mainRep";
            // Makes sure a folder for the current runtime version exists under local application
            // data before the report is filled in.
            string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            path = Path.Combine(path, @"Stimulsoft\CompiledReports");
            path = Path.Combine(path, RuntimeEnvironment.GetSystemVersion());
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);

            (report.Dictionary.Variables["Title"] as StiExpression).Value = ReportTitle;
            (report.Dictionary.Variables["SubTitle"] as StiExpression).Value = ReportSubTitle;
            (report.Dictionary.Variables["ReportDate"] as StiExpression).Value = PersianDateTime.Now.ToShortDateString();
            (report.Dictionary.Variables["ReportTime"] as StiExpression).Value = DateTime.Now.ToString("HH:mm");
            // Keeps the template's own referenced assemblies and adds this helper library to them,
            // so the report's compiled C# script can resolve it.
            var assemblies = new List<string>();
            assemblies.AddRange(report.ReferencedAssemblies);
            assemblies.Add("OBRILIA.ReportHelper.dll");
            report.ReferencedAssemblies = assemblies.ToArray();

            // Only the template's first page is changed; the chart is placed on it.
            var page = report.Pages.Items[0];
            page.PaperSize = System.Drawing.Printing.PaperKind.A4;
            page.CanBreak = true;
            page.Margins.Left = 1;
            page.Margins.Right = 1;
            page.RightToLeft = false;
            report.ReportUnit = StiReportUnitType.Centimeters;
            // Only columns not marked NotShowInReport count toward the width. For example, if the
            // visible widths are 8, 7 and 9 (24 in total) and the page width is 19, the page turns
            // to landscape; a total of 19 or less keeps portrait.
            if (valueDataColumns.Where(x => (!x.NotShowInReport)).Sum(c => c.Width) > page.Width)
            {
                page.Orientation = StiPageOrientation.Landscape;
            }
            StiChart chart = new StiChart();
            chart.AllowApplyStyle = true;

            chart.DockStyle = StiDockStyle.Top;
            chart.Height = 9;
            // Starts with an empty sort list so the chart never has a null Sort, even when the
            // caller passes none.
            chart.Sort = new string[0];
            chart.CustomStyleName = @"Style2";
            if (Sort != null)
            {
                chart.Sort = Sort;
            }
            chart.Series.Clear();
            chart.MasterComponent = null;
            // The legend and chart point at each other through Chart and Legend, and both links
            // are set.
            var legend = new StiLegend { MarkerSize = new Size(10, 10), Font = new System.Drawing.Font("Tahoma", 10F), TitleFont = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold) };
            legend.Direction = StiLegendDirection.LeftToRight;
            chart.Legend = legend;
            legend.Chart = chart;
            // Each ReportCell becomes a separate series, so three cells give three bars per
            // argument value. Hidden cells (NotShowInReport) are charted too; the flag only
            // affects the width check above.
            foreach (var valueDataColumn in valueDataColumns)
            {
                StiClusteredColumnSeries series1 = new StiClusteredColumnSeries();
                // Column references take the form "TableName.Column" so they match the data source
                // that RegData registers under the table's name and Synchronize adds to the
                // dictionary.
                series1.ArgumentDataColumn = $"{data.TableName}.{argumentDataColumn}";
                series1.ValueDataColumn = $"{data.TableName}.{valueDataColumn.DataBoundName}";
                series1.TitleValue = "Chart in Run Time";
                series1.ShowZeros = true;
                series1.Chart = chart;
                // The legend shows the cell's Title for each series rather than its bound column
                // name.
                series1.Title = new StiTitleExpression(valueDataColumn.Title);
                StiCenterAxisLabels series1Labels = new StiCenterAxisLabels();
                series1Labels.BorderColor = System.Drawing.Color.Black;
                series1Labels.LabelColor = System.Drawing.Color.Black;
                series1Labels.MarkerSize = new Size(12, 8);
                series1Labels.ValueTypeSeparator = "-";
                series1Labels.Brush = new StiSolidBrush(System.Drawing.Color.Red);
                series1Labels.Font = new Font("Tahoma", 15F);
                series1Labels.Chart = chart;
                series1.SeriesLabels = series1Labels;
                chart.Series.Add(series1);
            }
            page.ExcelSheetValue = null;
            page.Interaction = null;
            page.Components.Add(chart);
            // RegData must come before Synchronize, and both before Render; otherwise the series
            // references point at a data source the dictionary does not contain.
            report.RegData(data);
            report.Dictionary.Synchronize();
            // Rendering without a progress display fills RenderedPages before the report is
            // returned.
            report.Render(false);
            return report;
        }

        /// <summary>
        /// Builds a single column series whose rows are split into several series by
        /// autoSeriesKeyDataColumn, each titled from autoSeriesTitleDataColumn. This overload
        /// throws if the template is missing. It also adds the company name and logo, and sets all
        /// four page margins to zero.
        /// </summary>
        public static StiReport GetChart(DataTable data, string argumentDataColumn, string valueDataColumns, string autoSeriesKeyDataColumn, string autoSeriesTitleDataColumn, string reportTitle, string reportSubTitle)
        {
            var report = new StiReport { ScriptLanguage = StiReportLanguageType.CSharp };
            var reportPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(DirectoryReportPath, "TitleReport.mrt"));
            if (!File.Exists(reportPath))
            {
                throw new Exception("reportPath not exist");
            }
            report.Load(reportPath);

            report.EngineVersion = StiEngineVersion.EngineV2;
            report.AutoLocalizeReportOnRun = true;
            report.ReportGuid = Guid.NewGuid().ToString();
            report.ReportName = "Report";
            report.ReportAlias = "mainRep";

            // With CompanyName "North" and reportTitle "Sales", Title becomes "North", a line
            // break, then "Sales"; a null or empty CompanyName leaves the title as given.
            if (!string.IsNullOrEmpty(CompanyName))
                reportTitle = CompanyName + Environment.NewLine + reportTitle;
            (report.Dictionary.Variables["Title"] as StiExpression).Value = reportTitle;
            (report.Dictionary.Variables["SubTitle"] as StiExpression).Value = reportSubTitle;
            (report.Dictionary.Variables["ReportDate"] as StiExpression).Value = PersianDateTime.Now.ToShortDateString();
            (report.Dictionary.Variables["ReportTime"] as StiExpression).Value = DateTime.Now.ToString("HH:mm");

            // The logo is placed only when the template contains a component named imgReportLogo
            // that is an StiImage; otherwise this step is skipped.
            var image = report.GetComponents()["imgReportLogo"] as StiImage;
            if (image != null)
            {
                Image logo;
                // Without Logo bytes, a black-on-white "LOGO" picture is drawn in bold 25pt
                // Tahoma; with them, the bytes are decoded as an image.
                if (Logo == null)
                    logo = DrawText("LOGO", new Font("Tahoma", 25f, FontStyle.Bold), Color.Black, Color.White);
                else
                    logo = Image.FromStream(new MemoryStream(Logo));
                image.Image = logo;
            }
            var assemblies = new List<string>();
            assemblies.AddRange(report.ReferencedAssemblies);
            assemblies.Add("OBRILIA.ReportHelper.dll");
            report.ReferencedAssemblies = assemblies.ToArray();

            var page = report.Pages.Items[0];
            page.PaperSize = System.Drawing.Printing.PaperKind.A4;
            page.CanBreak = true;
            page.Margins.Left = 0;
            page.Margins.Right = 0;
            page.Margins.Top = 0;
            page.Margins.Bottom = 0;
            page.RightToLeft = false;
            report.ReportUnit = StiReportUnitType.Centimeters;

            StiChart chart = new StiChart();
            chart.AllowApplyStyle = true;

            chart.DockStyle = StiDockStyle.Top;
            chart.Height = 9;
            chart.Sort = new string[0];
            chart.CustomStyleName = @"Style2";

            chart.Series.Clear();

            var legend = new StiLegend { MarkerSize = new Size(10, 10), Font = new Font("Tahoma", 10F), TitleFont = new Font("Tahoma", 14F, FontStyle.Bold) };
            chart.MasterComponent = null;
            legend.Direction = StiLegendDirection.LeftToRight;
            chart.Legend = legend;
            legend.Chart = chart;

            StiClusteredColumnSeries series1 = new StiClusteredColumnSeries();
            // valueDataColumns here is a single column name, not a list; it is joined to the table
            // name like the other three references.
            series1.ValueDataColumn = $"{data.TableName}.{valueDataColumns}";
            series1.ArgumentDataColumn = $"{data.TableName}.{argumentDataColumn}";
            series1.AutoSeriesKeyDataColumn = $"{data.TableName}.{autoSeriesKeyDataColumn}";
            series1.AutoSeriesTitleDataColumn = $"{data.TableName}.{autoSeriesTitleDataColumn}";
            series1.ShowZeros = true;
            series1.Chart = chart;

            chart.Series.Add(series1);
            page.ExcelSheetValue = null;
            page.Interaction = null;
            page.Components.Add(chart);
            report.RegData(data);
            report.Dictionary.Synchronize();
            report.Render(false);
            return report;
        }
        /// <summary>
        /// Builds a pie chart of one value column against an argument column and returns the
        /// rendered report, or null when the template file is missing. Here the chart's size and
        /// position are set explicitly instead of taking the default size used by the column
        /// charts.
        /// </summary>
        public static StiReport GetPieChart(DataTable data, string argumentDataColumn,
            ReportCell valueDataColumn, string ReportTitle, string ReportSubTitle)
        {

            var report = new StiReport { ScriptLanguage = StiReportLanguageType.CSharp };
            string reportPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(DirectoryReportPath, "TitleReport.mrt"));
            if (!File.Exists(reportPath))
            {
                return null;
            }
            report.Load(reportPath);

            report.EngineVersion = StiEngineVersion.EngineV2;
            report.AutoLocalizeReportOnRun = true;
            report.ReportGuid = Guid.NewGuid().ToString();
            report.ReportName = "Report";
            report.ReportAlias = "mainRep";
            string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            path = Path.Combine(path, @"Stimulsoft\CompiledReports");
            path = Path.Combine(path, RuntimeEnvironment.GetSystemVersion());
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);

            (report.Dictionary.Variables["Title"] as StiExpression).Value = ReportTitle;
            (report.Dictionary.Variables["SubTitle"] as StiExpression).Value = ReportSubTitle;
            (report.Dictionary.Variables["ReportDate"] as StiExpression).Value = PersianDateTime.Now.ToShortDateString();
            (report.Dictionary.Variables["ReportTime"] as StiExpression).Value = DateTime.Now.ToString("HH:mm");
            var assemblies = new List<string>();
            assemblies.AddRange(report.ReferencedAssemblies);
            assemblies.Add("OBRILIA.ReportHelper.dll");
            report.ReferencedAssemblies = assemblies.ToArray();

            var page = report.Pages.Items[0];
            page.PaperSize = System.Drawing.Printing.PaperKind.A4;
            page.CanBreak = true;
            // Margins of 0.39 on every side, in place of the zero or one used by the other
            // builders.
            page.Margins = new StiMargins(0.39, 0.39, 0.39, 0.39);
            page.RightToLeft = false;
            report.ReportUnit = StiReportUnitType.Centimeters;
            page.ExcelSheetValue = null;
            page.Interaction = null;
            #region object_list

            StiChart mainChart1 = new StiChart();
            // The chart starts one unit below the top of the page and is 17.7 wide and 15.1 high;
            // docking to the top is set right after this.
            mainChart1.ClientRectangle = new RectangleD(0, 1, 17.7, 15.1);
            mainChart1.CustomStyleName = "";
            mainChart1.IsAnimation = false;
            mainChart1.Name = "mainChart";
            mainChart1.Sort = new string[0];
            mainChart1.DockStyle = StiDockStyle.Top;
            StiPieArea area1 = new StiPieArea();
            mainChart1.Guid = null;
            mainChart1.Interaction = null;
            StiLegend legend2 = new StiLegend();
            // The legend lays its entries out in three columns, filled from top to bottom, above
            // the chart area.
            legend2.Columns = 3;
            legend2.Direction = StiLegendDirection.TopToBottom;
            legend2.HorSpacing = 10;
            legend2.MarkerSize = new System.Drawing.Size(10, 10);
            legend2.ShowShadow = false;
            legend2.VertAlignment = StiLegendVertAlignment.TopOutside;
            legend2.VertSpacing = 8;

            legend2.Font = new System.Drawing.Font("Tahoma", 10f);
            legend2.TitleFont = new System.Drawing.Font("Tahoma", 14f, System.Drawing.FontStyle.Bold);
            mainChart1.MasterComponent = null;
            StiPieSeries series1 = new StiPieSeries();
            series1.ArgumentDataColumn = $"{data.TableName}.{argumentDataColumn}";
            series1.ValueDataColumn = $"{data.TableName}.{valueDataColumn.DataBoundName}";
            series1.DrillDownPageGuid = null;
            // These labels attach to the series and draw white-filled markers in small 7pt text.
            StiCenterAxisLabels series1Labels = new StiCenterAxisLabels();
            series1Labels.MarkerSize = new System.Drawing.Size(8, 6);
            series1Labels.ValueTypeSeparator = "-";
            series1Labels.Width = 0;
            series1Labels.Brush = new StiSolidBrush(System.Drawing.Color.White);

            series1Labels.Font = new System.Drawing.Font("Tahoma", 7f);
            // These labels attach to the chart and sit outside the pie slices. The legend text
            // comes from the argument and the label text from the value, joined by "-".
            StiOutsidePieLabels series1SeriesLabels1 = new StiOutsidePieLabels();
            series1SeriesLabels1.LegendValueType = StiSeriesLabelsValueType.Argument;
            series1SeriesLabels1.ValueType = StiSeriesLabelsValueType.Value;
            series1SeriesLabels1.ValueTypeSeparator = "-";
            series1SeriesLabels1.Brush = new StiSolidBrush(System.Drawing.Color.Transparent);


            series1SeriesLabels1.Font = new System.Drawing.Font("Tahoma", 10f);
            mainChart1.Area = area1;
            mainChart1.Legend = legend2;
            // Page and Parent are set here as well as through Components.Add below.
            mainChart1.Page = page;
            mainChart1.Parent = page;
            mainChart1.SeriesLabels = series1SeriesLabels1;
            area1.Chart = mainChart1;
            legend2.Chart = mainChart1;
            series1.Chart = mainChart1;
            series1.SeriesLabels = series1Labels;
            series1SeriesLabels1.Chart = mainChart1;
            // Clearing before AddRange makes the single pie series the chart's only series.
            mainChart1.Series.Clear();
            mainChart1.Series.AddRange(new Stimulsoft.Report.Chart.IStiSeries[] {
            series1});

            #endregion
            page.Components.Add(mainChart1);
            report.RegData(data);
            report.Dictionary.Synchronize();
            report.Render(false);
            return report;
        }

        /// <summary>
        /// Full path of the style sheet that GetErrorReport loads, resolved under the themes folder
        /// in the application base directory.
        /// </summary>
        private static string StylePath =>
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                Path.Combine(DirectoryThemesPath, "style-PW8.sts"));

        /// <summary>
        /// Returns the set folder, or "KaraReports" when none is set or it is empty.
        /// </summary>
        public static string DirectoryReportPath
        {
            get
            {
                if (!string.IsNullOrEmpty(_directoryReportPath))
                {
                    return _directoryReportPath;
                }
                return "KaraReports";
            }
            set { _directoryReportPath = value; }
        }

        /// <summary>
        /// Returns the set folder, or "Themes" when none is set or it is empty.
        /// </summary>
        public static string DirectoryThemesPath
        {
            get
            {
                if (!string.IsNullOrEmpty(_directoryThemesPath))
                {
                    return _directoryThemesPath;
                }
                return "Themes";
            }
            set { _directoryThemesPath = value; }
        }

        /// <summary>
        /// Optional line placed above the title in the auto-series GetChart overload only.
        /// </summary>
        public static string CompanyName { get; set; }
        /// <summary>
        /// تابع تولید گزارش
        /// </summary>
        /// <param name="report">گزراش مورد نظز</param>
        /// <param name="data">داده های مورد نظر</param>
        public static StiReport GetReport(StiReport report, DataTable data)
        {
            try
            {
                // Works on a clone, so this render does not change the template's settings or
                // registered data.
                var reportTemp = (StiReport)report.Clone();
                // GroupLine on the clone is set to the number of pages the original has already
                // rendered.
                reportTemp.GroupLine = report.RenderedPages.Items.Count();
                // Clears data carried over in the clone so that "view" is the only registered
                // source; the template must refer to its data by that name.
                reportTemp.DataStore.Clear();

                reportTemp.RegData("view", data.DefaultView);

                reportTemp.Render(false);

                // When printing is off, the new pages are appended to the original report and that
                // report is returned, so repeated calls build up one long document. When printing
                // is on, only the freshly rendered copy is returned.
                if (!BaseReport.UsePrinter)
                {
                    report.RenderedPages.AddRange(reportTemp.RenderedPages);
                    return report;
                }
                return reportTemp;
            }
            catch
            {
                // Any failure while cloning or rendering leaves the original report unchanged, and
                // the exception is passed on to the caller.
                throw;
            }
        }
        /// <summary>
        /// Builds a one-page report that shows an exception's details in a khaki box with a black
        /// border filling the page. It uses the same template as the charts but has no data source,
        /// is laid out right to left, and throws if the template is missing.
        /// </summary>
        public static StiReport GetErrorReport(Exception exp, string reportTitle, string reportSubTitle)
        {
            var report = new StiReport { ScriptLanguage = StiReportLanguageType.CSharp };
            string reportPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(DirectoryReportPath, "TitleReport.mrt"));
            if (!File.Exists(reportPath))
            {
                throw new Exception("reportPath not exist");
            }
            report.Load(reportPath);

            report.EngineVersion = StiEngineVersion.EngineV2;
            report.AutoLocalizeReportOnRun = true;
            report.ReportGuid = Guid.NewGuid().ToString();
            report.ReportName = "errorReport";
            report.ReportAlias = "errorReport";

            (report.Dictionary.Variables["Title"] as StiExpression).Value = reportTitle;
            (report.Dictionary.Variables["SubTitle"] as StiExpression).Value = reportSubTitle;
            (report.Dictionary.Variables["ReportDate"] as StiExpression).Value = PersianDateTime.Now.ToShortDateString();
            (report.Dictionary.Variables["ReportTime"] as StiExpression).Value = DateTime.Now.ToString("HH:mm");
            var assemblies = new List<string>();
            assemblies.AddRange(report.ReferencedAssemblies);
            assemblies.Add("OBRILIA.ReportHelper.dll");
            report.ReferencedAssemblies = assemblies.ToArray();

            var page = report.Pages.Items[0];
            page.PaperSize = System.Drawing.Printing.PaperKind.A4;
            page.CanBreak = true;
            page.Margins.Left = 0;
            page.Margins.Right = 0;
            page.Margins.Top = 0;
            page.Margins.Bottom = 0;
            page.RightToLeft = true;
            report.ReportUnit = StiReportUnitType.Centimeters;

            // The message comes from GetExeptionError. The longer text below, with type, target
            // site, source and stack trace, is built only when that call returns null or empty.
            var erroText = GetExeptionError(exp);
            if (string.IsNullOrEmpty(erroText))
            {
                erroText = Environment.NewLine;
                // Prefers the inner exception's message, because wrapper exceptions often carry
                // only a generic message.
                erroText += exp.InnerException == null ? exp.Message : exp.InnerException.Message;
                erroText += "\n";
                if (exp.InnerException != null)
                    erroText += @"Error Type =" + exp.InnerException.GetType().Name + "\n";
                else
                    erroText += @"Error Type =" + exp.GetType().Name + "\n";


                // Target site information is taken from the outer exception if present, otherwise
                // from the inner one.
                if (exp.TargetSite != null)
                {
                    erroText += "Target Site =" + exp.TargetSite.Name + "\n";
                    erroText += "Target Site Type =" + exp.TargetSite.MemberType + "\n";
                }
                else
                {
                    if (exp.InnerException != null)
                    {
                        erroText += "Target Site =" + exp.InnerException.TargetSite.Name + "\n";
                        erroText += "Target Site Type =" + exp.InnerException.TargetSite.MemberType + "\n";
                    }
                }

                if (exp.Source != null)
                    erroText += "Error Source =" + exp.Source + "\n";
                else if (exp.InnerException != null)
                    erroText += "Error Source =" + exp.InnerException.Source + "\n";

                if (exp.StackTrace != null)
                    erroText += "\n Stack Trace = \n" + exp.StackTrace + "\n";
                else if (exp.InnerException != null)
                    erroText += "\n Stack Trace = \n" + exp.InnerException.StackTrace + "\n";

            }

            // Word wrap and left alignment keep long stack-trace lines inside the page width; Fill
            // docking makes the box cover the whole page.
            var errorItem = new StiText
            {
                Name = "errorItem",
                Text = { Value = erroText },
                VertAlignment = Stimulsoft.Base.Drawing.StiVertAlignment.Top,
                HorAlignment = Stimulsoft.Base.Drawing.StiTextHorAlignment.Left,
                DockStyle = StiDockStyle.Fill,
                Brush = new Stimulsoft.Base.Drawing.StiSolidBrush(Color.Khaki),
                Border = new Stimulsoft.Base.Drawing.StiBorder(Stimulsoft.Base.Drawing.StiBorderSides.Left | Stimulsoft.Base.Drawing.StiBorderSides.Right | Stimulsoft.Base.Drawing.StiBorderSides.Top | Stimulsoft.Base.Drawing.StiBorderSides.Bottom, Color.Black, 3, Stimulsoft.Base.Drawing.StiPenStyle.Solid, false, 4, new Stimulsoft.Base.Drawing.StiSolidBrush(Color.Black), false),
                Font = new System.Drawing.Font(@"Tahoma", 13),
                Margins = new StiMargins(10, 10, 10, 10),
                TextOptions = new Stimulsoft.Base.Drawing.StiTextOptions(false, false, false, 0, System.Drawing.Text.HotkeyPrefix.None, System.Drawing.StringTrimming.None),
                Parent = page,
                WordWrap = true
            };
            page.Components.Add(errorItem);
            // The template's styles are cleared before the theme file at StylePath is loaded, then
            // applied to the components, including the new text box.
            report.Styles.Clear();
            report.Styles.Load(StylePath);
            report.ApplyStyles();

            report.Render(false);
            return report;
        }
        /// <summary>
        /// Adds a Persian prefix to the exception's message; the result is never empty, even when
        /// the message is empty.
        /// </summary>
        public static string GetExeptionError(Exception exp)
        {
            return "خطای " + exp.Message;
        }

        #region Private Method

        /// <summary>
        /// Saves the image in its own RawFormat, so a PNG stays a PNG; the memory stream is
        /// disposed after its bytes are copied out.
        /// </summary>
        public static byte[] imageToByteArray(Image imageIn)
        {
            using (var ms = new MemoryStream())
            {
                imageIn.Save(ms, imageIn.RawFormat);
                return ms.ToArray();
            }
        }
        /// <summary>
        /// Draws a piece of text as a picture sized to fit it. Measuring needs a Graphics object,
        /// so a 1x1 bitmap is made first, then a bitmap of the measured size. The caller owns the
        /// returned image.
        /// </summary>
        private static Image DrawText(String text, Font font, Color textColor, Color backColor)
        {
            //first, create a dummy bitmap just to get a graphics object
            Image img = new Bitmap(1, 1);
            // Graphics from the temporary bitmap is used only to measure the text.
            Graphics drawing = Graphics.FromImage(img);

            //measure the string to see how big the image needs to be
            SizeF textSize = drawing.MeasureString(text, font);

            //free up the dummy image and old graphics object
            img.Dispose();
            // Both temporary objects are released before the real bitmap is made.
            drawing.Dispose();

            //create a new image of the right size
            img = new Bitmap((int)textSize.Width, (int)textSize.Height);

            // Size values are cut down to whole pixels, so a measured size of 120.6 by 38.2 gives
            // a 120 by 38 bitmap.
            drawing = Graphics.FromImage(img);

            //paint the background
            drawing.Clear(backColor);

            //create a brush for the text
            Brush textBrush = new SolidBrush(textColor);

            // Text is drawn from the top-left corner, matching the area that was measured.
            drawing.DrawString(text, font, textBrush, 0, 0);

            drawing.Save();

            // The brush and graphics are disposed here, while the bitmap is returned alive to the
            // caller.
            textBrush.Dispose();
            drawing.Dispose();

            return img;

        }
        #endregion
    }
}
