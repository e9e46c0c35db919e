/*
 * Builds a Stimulsoft report from a DataTable and a list of ReportCell column descriptions, and
 * optionally renders it. A title template chosen by total column width supplies the page, header
 * variables and logo. Each visible cell adds a header text to a header panel, a bound text to one
 * data band, and, when any cell has a footer action, a footer text; parent cells add a second
 * header row above the columns. Cells marked for grouping add group header bands, and a group
 * footer band collects per-group summaries. Styles are loaded and applied last, because components
 * only name their styles while being built.
 */
using System;
using System.Linq;
using MD.PersianDateTime;
using OBRILIA.ReportHelper.Formulas;
using Stimulsoft.Base.Drawing;
using Stimulsoft.Report;
using Stimulsoft.Report.CodeDom;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Dictionary;
using Stimulsoft.Report.Engine;

namespace OBRILIA.ReportHelper.Base
{
    public partial class CreateReport
    {
        /// <summary>
        /// Returns the report, rendered only when isRender is true; otherwise the caller gets the
        /// built template and can render it later. The sort array is passed straight to the data
        /// band. The print-on flags pick first-page-only printing for the page header, column
        /// header and group bands. footerSummaryTitle is read as a column name when group bands
        /// exist, and as literal text otherwise.
        /// </summary>
        public static StiReport GetReportWithDataTable(System.Data.DataTable data,
            System.Collections.Generic.List<ReportCell> reportCells, string reportTitle, string reportSubTitle,
            string[] sort = null, bool isRender = true, bool headerGroupIsTop = false, string footerSummaryTitle = "",
            bool printOnAllPages = true, bool isShowTitle = true, bool isShowFooterSummaryTitle = false,
            bool printOnAllPagesForHeader = false)
        {
            StiReport report = new StiReport();
            report.ScriptLanguage = StiReportLanguageType.CSharp;
            // Only cells with NotShowInReport false count, and the same filter is used for layout
            // below. For example, visible widths 12 and 9.5 give 21.5.
            double width = reportCells.Where(c => c.NotShowInReport == false).ToList().Sum(c => c.Width);
            var titleReportFileName = "TitleReport.mrt";
            // A total of 21 or more picks one of the landscape templates; isShowTitle chooses
            // between the version with a title and the one without. Narrower reports always use
            // the portrait template, whatever isShowTitle is.
            if (width >= 21)
            {
                titleReportFileName = isShowTitle
                    ? "TitleReport-Landscape.mrt"
                    : "TitleReport-Landscape-WithoutTitle.mrt";
            }
            // The template is resolved under the application base directory, inside
            // DirectoryReportPath. A missing file stops the build with a plain Exception before
            // anything is loaded.
            var reportPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                System.IO.Path.Combine(DirectoryReportPath, titleReportFileName));
            if (!System.IO.File.Exists(reportPath))
                throw new Exception("reportPath not exist");
            // Loading replaces the report's contents with the template, so every setting below has
            // to come after this call.
            report.Load(reportPath);
            report.EngineVersion = StiEngineVersion.EngineV2;
            report.AutoLocalizeReportOnRun = true;
            report.ReportGuid = Guid.NewGuid().ToString();
            report.ReportName = "Report";
            report.ReportAlias = "mainRep";

            // When a company name is set, it sits on its own line above the caller's title.
            if (!string.IsNullOrEmpty(CompanyName))
            {
                reportTitle = CompanyName + Environment.NewLine + reportTitle;
            }

            ((StiExpression)report.Dictionary.Variables["Title"]).Value = reportTitle;
            ((StiExpression)report.Dictionary.Variables["SubTitle"]).Value = reportSubTitle;
            ((StiExpression)report.Dictionary.Variables["ReportDate"]).Value = PersianDateTime.Now.ToShortDateString();
            ((StiExpression)report.Dictionary.Variables["ReportTime"]).Value = DateTime.Now.ToString("HH:mm");
            // The as-casts make the page header band and the logo image optional. A template
            // without them skips these steps instead of failing.
            var headerBand = report.GetComponents()["PageHeaderBand1"] as StiPageHeaderBand;
            if (headerBand != null)
                headerBand.PrintOn = printOnAllPagesForHeader ? StiPrintOnType.AllPages : StiPrintOnType.OnlyFirstPage;
            var imgReportLogo = report.GetComponents()["imgReportLogo"] as StiImage;
            if (imgReportLogo != null)
            {
                // Logo holds image bytes decoded through a MemoryStream. When it is null, DrawText
                // produces a placeholder image that reads LOGO in bold Tahoma.
                imgReportLogo.Image =
                    Logo == null
                        ? DrawText("LOGO", new System.Drawing.Font("Tahoma", 25, System.Drawing.FontStyle.Bold),
                            System.Drawing.Color.Black, System.Drawing.Color.White)
                        : System.Drawing.Image.FromStream(new System.IO.MemoryStream(Logo));
            }
            // The table's DefaultView is registered under the name "view". Synchronize then builds
            // the dictionary data source from it, and every expression below refers to that source
            // as "view" plus the table name.
            report.RegData("view", data.DefaultView);
            report.Dictionary.Synchronize();
            // The first page of the template is reused as the single page that all bands are added
            // to. Its margins are zeroed and it is laid out right-to-left, so columns run from the
            // right edge.
            var mainPage = report.Pages.Items[0];
            mainPage.PaperSize = System.Drawing.Printing.PaperKind.A4;
            mainPage.CanBreak = true;
            mainPage.Margins.Left = 0;
            mainPage.Margins.Right = 0;
            mainPage.Margins.Top = 0;
            mainPage.Margins.Bottom = 0;
            mainPage.RightToLeft = true;
            // All RectangleD coordinates and sizes below are written in centimeters.
            report.ReportUnit = StiReportUnitType.Centimeters;
            // This comparison runs after A4 and the template page are set up, so a column total
            // wider than the page turns it to landscape, independent of the template choice above.
            if (width > mainPage.Width)
            {
                mainPage.Orientation = StiPageOrientation.Landscape;
            }

            // The band's height is the tallest visible cell. Max throws on an empty sequence, so
            // at least one cell must be visible. Sort starts empty and is replaced only by a
            // non-null caller array.
            StiDataBand dataBand1 = new StiDataBand()
            {
                ClientRectangle = new RectangleD(0, 2, 20.5, reportCells.Where(c => c.NotShowInReport == false).Max(c => c.Height)),
                DataSourceName = @"view" + data.TableName,
                Name = "dataBand1",
                Sort = new string[0],
                Border = new StiBorder(StiBorderSides.None, System.Drawing.Color.Black, 1, StiPenStyle.Solid, false, 4, new StiSolidBrush(System.Drawing.Color.Black), false),
                Brush = new StiSolidBrush(System.Drawing.Color.Transparent),
                EvenStyle = "PW_Data1_Even Style",
                OddStyle = "PW_Data1_Odd Style"
            };
            if (sort != null)
                dataBand1.Sort = sort;

            // panel1 holds one header text per visible column. It is later placed in a header band
            // or inside a group header band, depending on grouping.
            StiPanel panel1 = new StiPanel()
            {
                DockStyle = StiDockStyle.Top,
                ComponentStyle = "PW_Header1",
                ClientRectangle = new RectangleD(0.5,0, 20.5, 1),
                Name = "Panelheader1",
                Brush = new StiSolidBrush(System.Drawing.Color.Transparent)
            };
            panel1.Page = mainPage;
            // footer1 collects the per-column footer totals, and possibly a summary title. It is
            // added to the page only when it ends up with components.
            StiFooterBand footer1 = new StiFooterBand()
            {
                ClientRectangle = new RectangleD(0.5,2, 20.5, 0.8),
                Name = "Footer1",
                Border = new StiBorder(StiBorderSides.None, System.Drawing.Color.Black, 1, StiPenStyle.Solid, false, 4, new StiSolidBrush(System.Drawing.Color.Black), false),
                Brush = new StiSolidBrush(System.Drawing.Color.Transparent),
                ComponentStyle = "PW_Page_Footer"
            };
            // w is the running x offset. The header, data and footer texts of one column share it,
            // so they line up vertically.
            double w = 0;

            // When any cell has a FooterAction, every visible column gets a footer text, blank
            // where it has none, so the footer row keeps the column layout.
            var sumIsExist = reportCells.Any(c => !string.IsNullOrEmpty(c.FooterAction));
            foreach (ReportCell col in reportCells)
            {
                if (col.NotShowInReport == false)
                {
                    // The header text uses Title when it is set. Otherwise it uses the resource
                    // text for DataBoundName, formatted with ParametrValue as argument {0}.
                    StiText headerItem = new StiText()
                    {
                        Name = @"headerItem" + col.DataBoundName,
                        Text = string.IsNullOrEmpty(col.Title) ? string.Format(ResourcesHelper.GetMessageFromResource(col.DataBoundName), col.ParametrValue) : col.Title,
                        VertAlignment = StiVertAlignment.Center,
                        HorAlignment = StiTextHorAlignment.Center,
                        DockStyle = col.DockStyle,
                        ClientRectangle = new RectangleD(w, 0, col.Width, col.Height),
                        Brush = new StiSolidBrush(System.Drawing.Color.Transparent),
                        Border = new StiBorder(StiBorderSides.All, System.Drawing.Color.Black, 1, StiPenStyle.Solid, false, 4, new StiSolidBrush(System.Drawing.Color.Black), false),
                        Font = (col.FontHeader),
                        AutoWidth = false,
                        TextOptions = new StiTextOptions(true, true, true, 0, System.Drawing.Text.HotkeyPrefix.None, System.Drawing.StringTrimming.None),
                        Parent = panel1,
                        WordWrap = false
                    };

                    panel1.Components.Add(headerItem);
                    StiText dataItem = new StiText()
                    {
                        ClientRectangle = new RectangleD(w, 0, col.Width, col.Height),
                        Name = "dataItem" + col.DataBoundName
                    };
                    // The Line column prints the engine's Line system variable, a running row
                    // number, instead of a data field. It also never receives Conditions.
                    if (col.DataBoundName.Equals("Line"))
                        dataItem.Text = "{" + "Line" + "}";
                    else
                    {
                        // Plain cells bind directly to the column. A FunctionName wraps the column
                        // in that function call. ReplaceSymbols makes the column name usable
                        // inside the expression; for table "T" and column "A" the result is
                        // {viewT.A}.
                        if (string.IsNullOrEmpty(col.FunctionName))
                            dataItem.Text = "{view" + data.TableName + "." + StiCodeDomSerializator.ReplaceSymbols(col.DataBoundName) + "}";
                        else if (col.FunctionName == "DayFormat")
                            dataItem.Text = "{" + col.FunctionName + "( view" + data.TableName + "." + StiCodeDomSerializator.ReplaceSymbols(col.DataBoundName) + ", view" + data.TableName + ".R2T" + StiCodeDomSerializator.ReplaceSymbols(col.DataBoundName) + ")}";
                        else
                            dataItem.Text = "{" + col.FunctionName + "(view" + data.TableName + "." + StiCodeDomSerializator.ReplaceSymbols(col.DataBoundName) + ")}";

                        if (col.Conditions != null)
                        {
                            dataItem.Conditions = col.Conditions;
                        }
                    }
                    dataItem.Type = StiSystemTextType.DataColumn;
                    dataItem.HorAlignment = col.HorAlignment;
                    dataItem.VertAlignment = col.VertAlignment;
                    dataItem.DockStyle = col.DockStyle;
                    // HideZeros leaves zero values blank in the data rows.
                    dataItem.HideZeros = true;
                    dataItem.TextOptions = new StiTextOptions(true, true, true, 0, System.Drawing.Text.HotkeyPrefix.None, System.Drawing.StringTrimming.None);
                    dataItem.ShrinkFontToFit = col.ShrinkFontToFit;
                    dataItem.ComponentStyle = col.DataStyle;
                    dataItem.Font = col.Font;
                    dataBand1.Components.Add(dataItem);
                    if (sumIsExist)
                    {
                        // The footer text is cloned from the column header, so it inherits that
                        // header's position, size, border and font. Only the name and text change.
                        StiText footerItem = (StiText)headerItem.Clone();
                        footerItem.Name = @"footerItem" + col.DataBoundName;
                        footerItem.Text = string.Empty;
                        if (!string.IsNullOrEmpty(col.FooterAction))
                        {
                            // The comparison ignores case, and count shows the resource label
                            // followed by the row count. Other actions are used as an aggregate
                            // function name. The IsTime conversion applies only when the cell also
                            // has a FunctionName; without one, the plain aggregate is used.
                            if (col.FooterAction.ToLower() == "count")
                                footerItem.Text = ResourcesHelper.GetMessageFromResource(col.FooterAction) + ": {Count()}";
                            else if (string.IsNullOrEmpty(col.FunctionName))
                                footerItem.Text = "{" + col.FooterAction + "(view" + data.TableName + "." + StiCodeDomSerializator.ReplaceSymbols(col.DataBoundName) + ")}";
                            else
                            {
                                if (col.IsTime == false)
                                    footerItem.Text = "{" + col.FooterAction + "(view" + data.TableName + "." + StiCodeDomSerializator.ReplaceSymbols(col.DataBoundName) + ")}";
                                else
                                    footerItem.Text = "{ConvertMinutesToHoursForSum(" + col.FooterAction + "(ConvertTimeToMinutes(view" + data.TableName + "." + StiCodeDomSerializator.ReplaceSymbols(col.DataBoundName) + ")))}";
                            }
                        }
                        // The Line column's footer always shows the fixed Persian total label,
                        // overriding any footer action it has.
                        if (col.DataBoundName.Equals("Line"))
                        {
                            footerItem.Text = "جمع کل";
                        }
                        footer1.Components.Add(footerItem);
                    }
                    // Only visible columns advance the offset, so columns sit side by side. Widths
                    // 2 and 3 put them at x = 0 and x = 2, and the next column starts at 5.
                    w += col.Width;
                }
            }

            // headerPanel holds the parent header row above the column headers. It is added only
            // where it gets components, and only in the layouts that include it below.
            StiPanel headerPanel = new StiPanel()
            {
                Name = "headerPanel1",
                Height = 0.8,
                DockStyle = StiDockStyle.Top, 
                ClientRectangle = new RectangleD(0, 0.4, 20.5, 0.8),
                Brush = new StiSolidBrush(System.Drawing.Color.Transparent),
                Page = mainPage
            };
            w = 0;
            // Each distinct parent, ordered by Index, gets one header spanning its children.
            // Offset is skipped before it. The children's widths come from the headers already
            // built in panel1, so this loop must run after the column loop.
            foreach (var masterColumn in reportCells.Where(c => c.Parent != null).Select(c => c.Parent).Distinct().OrderBy(c => c.Index))
            {
                double masterW = 0;
                w += masterColumn.Offset;
                foreach (var item in
                    reportCells.Where(c => c.Parent != null && c.Parent.Equals(masterColumn)).ToList())
                {
                    // Example: with Offset 0.5 and children 2 and 3 wide, the parent starts at 0.5
                    // and is 5 wide, and the next parent starts after 5.5 plus its own Offset.
                    masterW += panel1.Components["headerItem" + item.DataBoundName].Width;
                }

                // A parent whose children add up to zero width still gets a 1 cm header.
                masterW = masterW == 0 ? 1 : masterW;
                StiText headerItem = new StiText()
                {
                    Text = string.IsNullOrEmpty(masterColumn.Title) ? ResourcesHelper.GetMessageFromResource(masterColumn.DataBoundName) : masterColumn.Title,
                    ClientRectangle = new RectangleD(w, 0, masterW, 1),
                    Border = new StiBorder(StiBorderSides.All, System.Drawing.Color.Black, 1, StiPenStyle.Solid, false, 4, new StiSolidBrush(System.Drawing.Color.Black), false),
                    Brush = new StiSolidBrush(System.Drawing.Color.Transparent),
                    Font = masterColumn.FontHeader,
                    Margins = new StiMargins(0, 0, 0, 0),
                    TextBrush = new StiSolidBrush(System.Drawing.Color.Black),
                    TextOptions = new StiTextOptions(false, false, false, 0, System.Drawing.Text.HotkeyPrefix.None, System.Drawing.StringTrimming.None) { },
                    WordWrap = true,
                    VertAlignment = StiVertAlignment.Center,
                    HorAlignment = StiTextHorAlignment.Center,
                    DockStyle = masterColumn.DockStyle
                };
                headerPanel.Guid = null;
                headerPanel.Interaction = null;
                w += masterW;
                headerPanel.Components.Add(headerItem);
            }

            // Despite its name, this collection gathers the group header bands, in ReportCells
            // order. They are added to the page together, before the data band.
            var groupFooter = new StiComponentsCollection();

            StiGroupHeaderBand groupHeaderBand = null;
            // Each cell with IsGroupByEntity adds its own group header band. After the loop,
            // groupHeaderBand refers to the last one created, and the layout and footer code below
            // use that band.
            foreach (var item in reportCells.Where(c => c.IsGroupByEntity == true).ToList())
            {
                groupHeaderBand = new StiGroupHeaderBand();
                if (!printOnAllPages)
                {
                    groupHeaderBand.PrintOn = StiPrintOnType.OnlyFirstPage;
                    groupHeaderBand.PrintOnAllPages = false;
                }
                groupHeaderBand.Name = @"GroupHeaderBand" + item.GroupByDataBoundName;
                groupHeaderBand.DockStyle = StiDockStyle.Top;
                groupHeaderBand.Brush = new StiSolidBrush(System.Drawing.Color.Transparent);
                // Rows are grouped on GroupByDataBoundName when it is set, and on DataBoundName
                // otherwise. The band's text always shows DataBoundName, so grouping and display
                // can use different columns.
                if (string.IsNullOrEmpty(item.GroupByDataBoundName))
                    groupHeaderBand.Condition =
                        new StiGroupConditionExpression("{view" + data.TableName + "." +
                                                        StiCodeDomSerializator.ReplaceSymbols(item.DataBoundName) + "}");
                else
                    groupHeaderBand.Condition =
                        new StiGroupConditionExpression("{view" + data.TableName + "." +
                                                        StiCodeDomSerializator.ReplaceSymbols(item.GroupByDataBoundName) +
                                                        "}");
                // When PageBreakAfterPerInfo is set, each group starts on a new page.
                groupHeaderBand.NewPageBefore = item.PageBreakAfterPerInfo;
                groupHeaderBand.Guid = null;
                groupHeaderBand.Interaction = null;
                groupHeaderBand.SortDirection = item.GroupSortDirection;
                groupHeaderBand.Page = mainPage;
                groupHeaderBand.Parent = mainPage;
                StiText groupHeaderItem = new StiText()
                {
                    Name = @"groupHeaderItem" + item.DataBoundName,
                    Text = "{view" + data.TableName + "." + StiCodeDomSerializator.ReplaceSymbols(item.DataBoundName) + "}",
                    VertAlignment = StiVertAlignment.Center,
                    HorAlignment = item.GroupHorAlignment,
                    DockStyle = StiDockStyle.Top,
                    ClientRectangle = new RectangleD(1, 0, item.Width, 0.8),
                    Brush = new StiSolidBrush(System.Drawing.Color.Transparent),
                    Font = item.FontHeader,
                    TextOptions = new StiTextOptions(true, true, true, 0, System.Drawing.Text.HotkeyPrefix.None, System.Drawing.StringTrimming.None),
                    Parent = groupHeaderBand,
                    Page = mainPage
                };
                groupHeaderBand.Components.Add(groupHeaderItem);
                groupFooter.Add(groupHeaderBand);
            }
            
            // There are three layouts. With groups and headerGroupIsTop, the column headers move
            // into the last group header band. With groups otherwise, a separate header band holds
            // only panel1, and the parent header row is left out. Without groups, one header band
            // holds the parent row and then the column headers.
            if (groupFooter.Count > 0)
            {
                if (headerGroupIsTop)
                {
                    // In this layout the headers repeat with every group of the last group band,
                    // rather than once per page.
                    panel1.Parent = groupHeaderBand;
                    if (headerPanel.Components.Count > 0)
                    {
                        headerPanel.Parent = groupHeaderBand;
                        groupHeaderBand.Components.Add(headerPanel);
                    }
                    groupHeaderBand.Components.Add(panel1);
                }
                else
                {
                    StiHeaderBand header1 = new StiHeaderBand()
                    {
                        Name = "Header1",
                        Brush = new StiSolidBrush(System.Drawing.Color.Transparent)
                    };
                    if (!printOnAllPages)
                    {
                        header1.PrintOn = StiPrintOnType.OnlyFirstPage;
                        header1.PrintOnAllPages = false;
                    }
                    header1.Components.Add(panel1);
                    mainPage.Components.Add(header1);
                }
                // The group bands go onto the page after the header band and before the data band,
                // so they enclose its rows.
                mainPage.Components.AddRange(groupFooter);
            }
            else
            {
                StiHeaderBand header1 = new StiHeaderBand()
                {
                    Name = "Header1",
                    Border = new StiBorder(StiBorderSides.None, System.Drawing.Color.Black, 1, StiPenStyle.Solid, false, 4, new StiSolidBrush(System.Drawing.Color.Black), false),
                    Brush = new StiSolidBrush(System.Drawing.Color.Transparent)

                };
                if (!printOnAllPages)
                {
                    header1.PrintOn = StiPrintOnType.OnlyFirstPage;
                    header1.PrintOnAllPages = false;
                }
                if (headerPanel.Components.Count > 0)
                {
                    header1.Components.Add(headerPanel);
                }
                header1.Components.Add(panel1);
                mainPage.Components.Add(header1);
            }
            // The data band is added last among the content bands. Any group header bands added
            // before it group its rows.
            mainPage.Components.Add(dataBand1);

            #region FooterBand- From here

            // The group footer is built only when at least one group band exists; otherwise only
            // the summary title branch below can add anything.
            if (groupHeaderBand != null)
            {
                // Cells sharing a GroupName form one summary box, and each distinct name counts
                // once.
                var groups = reportCells.Where(c => !string.IsNullOrEmpty(c.GroupName))
                            .GroupBy(c => c.GroupName, (key, g) => new { GroupName = key, Count = g.Count() })
                            .ToList();

                StiGroupFooterBand groupFooterBand1 = new StiGroupFooterBand()
                {
                    ClientRectangle = new RectangleD(0, 0, 20.5, 0),
                    Name = "GroupFooterBand1",
                    Border = new StiBorder(StiBorderSides.None, System.Drawing.Color.Black, 1, StiPenStyle.Solid, false, 4, new StiSolidBrush(System.Drawing.Color.Black), false),
                    Brush = new StiSolidBrush(System.Drawing.Color.Transparent),
                    Guid = null,
                    DockStyle = StiDockStyle.Bottom,
                    Interaction = null,
                    Page = mainPage
                };


                StiPanel panGroupFooter1 = new StiPanel()
                {
                    ClientRectangle = new RectangleD(0, 0, 0, 4),
                    Name = "panGroupFooter1",
                    Border = new StiBorder(StiBorderSides.All, System.Drawing.Color.Black, 1, StiPenStyle.Solid, false, 4, new StiSolidBrush(System.Drawing.Color.Black), false),
                    DockStyle = StiDockStyle.Top,
                    Brush = new StiSolidBrush(System.Drawing.Color.Transparent),
                    Parent = groupFooterBand1,
                    Guid = Guid.NewGuid().ToString()
                };

                // The page width is shared equally among the boxes. For example, a 21 cm page with
                // 3 group names gives 7 cm per box. The boxes dock to the right, so the first
                // group name sits rightmost.
                double groupPanelWidth = mainPage.Width / groups.Count;
                foreach (var group in groups)
                {
                    StiPanel panel = new StiPanel(new RectangleD(0, 0, groupPanelWidth, 0.0))
                    {
                        Name = "panGroupFooter" + group.GroupName,
                        Border = new StiBorder(StiBorderSides.All, System.Drawing.Color.Black, 1, StiPenStyle.Solid, false, 4, new StiSolidBrush(System.Drawing.Color.Black), false),
                        DockStyle = StiDockStyle.Right,
                        Brush = new StiSolidBrush(System.Drawing.Color.Transparent)
                    };
                    var isStartGroup = false;
                    var isFooterGroupTitleStarted = false;
                    var formulaConditon = string.Empty;
                    StiText groupFooterTitleitem = null;
                    // Cells are ordered by GroupFooterSubTitle, so cells without a subtitle come
                    // before those with one.
                    var colls = reportCells.Where(c => c.IsShowGroupFooter == true && c.GroupName == group.GroupName)
                        .OrderBy(c => c.GroupFooterSubTitle).ToList();
                    foreach (var item in colls)
                    {
                        // The first cell of the box adds a gray title row. It uses that cell's
                        // GroupTitle, or the resource text for its DataBoundName.
                        if (isStartGroup == false)
                        {
                            StiText groupGroupHeaderItem = new StiText()
                            {
                                Name = @"groupGroupHeaderItem" + item.DataBoundName,
                                Text = string.IsNullOrEmpty(item.GroupTitle) ? ResourcesHelper.GetMessageFromResource(item.DataBoundName) : item.GroupTitle,
                                VertAlignment = StiVertAlignment.Center,
                                HorAlignment = StiTextHorAlignment.Center,
                                ClientRectangle = new RectangleD(0, 0, 4, 0.5),
                                DockStyle = StiDockStyle.Top,
                                Brush = new StiSolidBrush(System.Drawing.Color.LightGray),
                                Border = new StiBorder(StiBorderSides.All, System.Drawing.Color.Black, 1, StiPenStyle.Solid, false, 4, new StiSolidBrush(System.Drawing.Color.Black), false),
                                Font = (item.FontHeader),
                                TextOptions = new StiTextOptions(true, true, true, 0, System.Drawing.Text.HotkeyPrefix.None,
                                     System.Drawing.StringTrimming.None),
                                Guid = Guid.NewGuid().ToString(),
                                Parent = panel,
                                Page = mainPage
                            };
                            panel.Components.Add(groupGroupHeaderItem);
                            isStartGroup = true;
                        }
                        // Only the first cell with a GroupFooterSubTitle adds a subtitle row.
                        // Because of the ordering above, the row lands between the cells without a
                        // subtitle and those with one.
                        if (isFooterGroupTitleStarted == false && !string.IsNullOrEmpty(item.GroupFooterSubTitle))
                        {
                            groupFooterTitleitem = new StiText()
                            {
                                Name = @"GroupFooterSubTitleItem" + item.DataBoundName,
                                Text = string.IsNullOrEmpty(item.GroupFooterSubTitle) ? ResourcesHelper.GetMessageFromResource(item.DataBoundName) : item.GroupFooterSubTitle,
                                VertAlignment = StiVertAlignment.Center,
                                HorAlignment = StiTextHorAlignment.Center,
                                ClientRectangle = new RectangleD(0, 0, 4, 0.5),
                                DockStyle = StiDockStyle.Top,
                                Brush = new StiSolidBrush(System.Drawing.Color.Transparent),
                                Border = new StiBorder(StiBorderSides.All, System.Drawing.Color.Black, 1, StiPenStyle.Solid, false, 4, new StiSolidBrush(System.Drawing.Color.Black), false),
                                Font = (item.FontHeader),
                                TextOptions = new StiTextOptions(true, true, true, 0, System.Drawing.Text.HotkeyPrefix.None,
                                     System.Drawing.StringTrimming.None),
                                Guid = Guid.NewGuid().ToString(),
                                Parent = panel,
                                Page = mainPage
                            };
                            panel.Components.Add(groupFooterTitleitem);
                            isFooterGroupTitleStarted = true;
                        }

                        // FunctionName is used as a format string whose {0} receives the column
                        // reference. For example, "Sum({0})" becomes "Title {Sum(viewT.A)}", with
                        // the label in front of the expression.
                        StiText groupFooterItem = new StiText()
                        {
                            Name = @"groupfooterItem" + item.DataBoundName,
                            Text = (string.IsNullOrEmpty(item.Title) ? ResourcesHelper.GetMessageFromResource(item.DataBoundName) : item.Title) + " {" + string.Format(item.FunctionName, "view" + data.TableName + "." + StiCodeDomSerializator.ReplaceSymbols(item.DataBoundName)) + "}", 
                            VertAlignment = StiVertAlignment.Center,
                            HorAlignment = StiTextHorAlignment.Center,
                            ClientRectangle = new RectangleD(0, 0, 4, 0.5),
                            DockStyle = StiDockStyle.Top,
                            Brush = new StiSolidBrush(System.Drawing.Color.Transparent),
                            Border = new StiBorder(StiBorderSides.All, System.Drawing.Color.Black, 1, StiPenStyle.Solid, false, 4, new StiSolidBrush(System.Drawing.Color.Black), false),
                            Font = item.Font,
                            TextOptions = new StiTextOptions(true, true, true, 0, System.Drawing.Text.HotkeyPrefix.None,
                                System.Drawing.StringTrimming.None),
                            Guid = Guid.NewGuid().ToString(),
                            Parent = panel,
                            Page = mainPage
                        };
                        // With Enabled false, the condition disables this text when the column's
                        // maximum over the last group band is zero. Cells with a subtitle also add
                        // a Totals.Max term to formulaConditon.
                        if (item.IsSetCondition)
                        {
                            StiCondition condition = new StiCondition
                            {
                                Expression =
                                new StiExpression("Totals.Max(" + groupHeaderBand.Name + ",view" +
                                                  data.TableName + "." +
                                                  StiCodeDomSerializator.ReplaceSymbols(item.DataBoundName) + ")==0"),
                                Item = StiFilterItem.Expression,
                                Enabled = false

                            };
                            groupFooterItem.Conditions = new StiConditionsCollection { condition };
                            if (!string.IsNullOrEmpty(item.GroupFooterSubTitle))
                            {
                                formulaConditon = formulaConditon + "Totals.Max(" + groupHeaderBand.Name + ",view" + data.TableName + "." + StiCodeDomSerializator.ReplaceSymbols(item.DataBoundName) + ")+";
                            }
                        }

                        panel.Components.Add(groupFooterItem);
                    }
                    if (groupFooterTitleitem != null)
                    {
                        // The terms are joined as "Totals.Max(G,viewT.A)+Totals.Max(G,viewT.B)+0
                        // == 0", so the subtitle row is disabled when all those maxima add up to
                        // zero. With no terms, the expression reduces to 0 == 0.
                        StiCondition conditionFormula = new StiCondition
                        {
                            Expression =
                            new StiExpression(formulaConditon + "0 == 0"),
                            Item = StiFilterItem.Expression,
                            Enabled = false

                        };
                        groupFooterTitleitem.Conditions = new StiConditionsCollection { conditionFormula };
                    }

                    // Each box is added even when no cell qualified for it. The outer panel is
                    // then attached only if it holds at least one component.
                    panGroupFooter1.Components.Add(panel);
                }

                if (panGroupFooter1.GetComponentsCount() > 0)
                    groupFooterBand1.Components.Add(panGroupFooter1);

                // Here footerSummaryTitle is treated as a column name, and its value prints in a
                // gray row of the group footer.
                if (string.IsNullOrEmpty(footerSummaryTitle) == false)
                {
                    StiPanel panel = new StiPanel(new RectangleD(0, 0, 20, 0.8))
                    {
                        Name = "panColumnFooter11",
                        Border = new StiBorder(StiBorderSides.All, System.Drawing.Color.Black, 1, StiPenStyle.Solid, false, 4, new StiSolidBrush(System.Drawing.Color.Black), false),
                        DockStyle = StiDockStyle.Top,
                        Parent = groupFooterBand1,
                        Guid = Guid.NewGuid().ToString(),
                        Brush = new StiSolidBrush(System.Drawing.Color.Transparent)
                    };
                    StiText groupGroupHeaderItem = new StiText()
                    {
                        Name = @"groupGroupHeaderItem1",
                        Text = "{view" + data.TableName + "." + StiCodeDomSerializator.ReplaceSymbols(footerSummaryTitle) + "}",
                        VertAlignment = StiVertAlignment.Center,
                        HorAlignment = StiTextHorAlignment.Center,
                        ClientRectangle = new RectangleD(0, 0, 4, 0.5),
                        DockStyle = StiDockStyle.Top,
                        Brush = new StiSolidBrush(System.Drawing.Color.LightGray),
                        Border = new StiBorder(StiBorderSides.All, System.Drawing.Color.Black, 1, StiPenStyle.Solid, false, 4, new StiSolidBrush(System.Drawing.Color.Black), false),
                        Font = new System.Drawing.Font("Tahoma", 8, System.Drawing.FontStyle.Bold),
                        TextOptions = new StiTextOptions(true, true, true, 0, System.Drawing.Text.HotkeyPrefix.None, System.Drawing.StringTrimming.None),
                        Guid = Guid.NewGuid().ToString(),
                        Parent = panel,
                        Page = mainPage
                    };
                    panel.Components.Add(groupGroupHeaderItem);
                    groupFooterBand1.Components.Add(panel);
                }
                // Without any GroupName, the group footer instead reuses the column layout. Each
                // visible header is cloned into a footer cell, blank or filled from
                // GroupFooterAction, and the Line column gets a fixed Persian label.
                if (!groups.Any())
                {
                    StiPanel panelGroupFooter = new StiPanel(new RectangleD(0, 0, 20.5, 1))
                    {
                        DockStyle = StiDockStyle.Top,
                        ComponentStyle = "PW_Group_Footer1"
                    };
                    bool hasGroupFooterAction = false;
                    foreach (ReportCell col in reportCells.Where(c => c.NotShowInReport == false).ToList())
                    {
                        StiText headerItem = (StiText)((StiText)panel1.Components["headerItem" + col.DataBoundName]).Clone(true);
                        headerItem.Name = @"groupFooterItem" + col.DataBoundName;

                        if (string.IsNullOrEmpty(col.GroupFooterAction))
                        {
                            headerItem.Text = string.Empty;
                            if (col.DataBoundName.Equals("Line"))
                            {
                                headerItem.Text = "مجموع";
                            }
                        }
                        else
                        {
                            // GroupFooterAction is a format string for the column reference, and
                            // GroupTitle is appended after the result. Time columns go through the
                            // same minutes round trip as the page footer.
                            if (col.IsTime == false)
                                headerItem.Text = "{" + string.Format(col.GroupFooterAction, "view" + data.TableName + "." + StiCodeDomSerializator.ReplaceSymbols(col.DataBoundName)) + "} ";
                            else
                                headerItem.Text = "{(ConvertMinutesToHoursForSum(" + string.Format(col.GroupFooterAction, "ConvertTimeToMinutes(view" + data.TableName + "." + StiCodeDomSerializator.ReplaceSymbols(col.DataBoundName) + ")") + "))}";

                            headerItem.Text += col.GroupTitle;
                            hasGroupFooterAction = true;
                        }
                        panelGroupFooter.Components.Add(headerItem);
                    }
                    StiPanel panelGroupFooter2 = new StiPanel(new RectangleD(0, 0, 20.5, 1))
                    {
                        DockStyle = StiDockStyle.Top
                    };
                    // This second panel lists cells that have IsShowGroupFooter but no
                    // GroupFooterAction, one labeled line each. NotShowInReport is not checked
                    // here, so hidden columns can appear.
                    foreach (ReportCell item in reportCells.Where(c => c.IsShowGroupFooter == true && string.IsNullOrEmpty(c.GroupFooterAction)).ToList())
                    {
                        StiText groupFooterTitleitem = new StiText()
                        {
                            Name = @"groupfooterItem" + item.DataBoundName,
                            Text = (string.IsNullOrEmpty(item.Title) ? ResourcesHelper.GetMessageFromResource(item.DataBoundName) : item.Title) + " {" + string.Format(item.FunctionName, "view" + data.TableName + "." + StiCodeDomSerializator.ReplaceSymbols(item.DataBoundName)) + "}", VertAlignment = StiVertAlignment.Center,
                            HorAlignment = StiTextHorAlignment.Left,
                            ClientRectangle = new RectangleD { Height = 0.7 },
                            DockStyle = StiDockStyle.Top,
                            Margins =
                            {
                                Left = 10,
                                Right = 10
                            },
                            Brush = new StiSolidBrush(System.Drawing.Color.Transparent),
                            Font = item.FontHeader,
                            TextOptions = new StiTextOptions(true, true, true, 0, System.Drawing.Text.HotkeyPrefix.None, System.Drawing.StringTrimming.None),
                            Guid = Guid.NewGuid().ToString(),
                            Parent = panelGroupFooter2,
                            Page = mainPage
                        };
                        panelGroupFooter2.Components.Add(groupFooterTitleitem);
                    }

                    // The column-aligned row is added only when at least one column had an action,
                    // so an all-blank row is left out.
                    if (hasGroupFooterAction)
                    {
                        groupFooterBand1.Components.Add(panelGroupFooter);
                    }

                    if (panelGroupFooter2.Components.Count > 0)
                    {
                        groupFooterBand1.Components.Add(panelGroupFooter2);
                    }
                }

                // The group footer band joins the page only when one of the branches above gave it
                // content.
                if (groupFooterBand1.Components.Count > 0)
                    mainPage.Components.Add(groupFooterBand1);
            }
            else if (string.IsNullOrEmpty(footerSummaryTitle) == false & isShowFooterSummaryTitle)
            {


                StiText groupGroupHeaderItem = new StiText()
                {
                    Name = @"groupGroupHeaderItem1",
                    Text = footerSummaryTitle,
                    VertAlignment = StiVertAlignment.Center,
                    HorAlignment = StiTextHorAlignment.Center,
                    ClientRectangle = new RectangleD(0, 0, 4, 0.5),
                    DockStyle = StiDockStyle.Top,
                    Brush = new StiSolidBrush(System.Drawing.Color.LightGray),
                    Border = new StiBorder(StiBorderSides.All, System.Drawing.Color.Black, 1, StiPenStyle.Solid, false, 4, new StiSolidBrush(System.Drawing.Color.Black), false),
                    Font = new System.Drawing.Font("Tahoma", 8, System.Drawing.FontStyle.Bold),
                    TextOptions = new StiTextOptions(true, true, true, 0, System.Drawing.Text.HotkeyPrefix.None, System.Drawing.StringTrimming.None),
                    Guid = Guid.NewGuid().ToString(),
                    Parent = footer1,
                    Page = mainPage
                };
                footer1.Components.Add(groupGroupHeaderItem);
            }
            // footer1 may hold the column totals, the summary title, both or neither. It is added
            // only when it has something to show.
            if (footer1.Components.Count > 0)
                mainPage.Components.Add(footer1);
            #endregion
            // The template's styles are cleared before the style file at StylePath is loaded.
            // ApplyStyles then resolves the style names set on components above, such as the data
            // band's even and odd styles, so these names must exist in that file.
            report.Styles.Clear();
            report.Styles.Load(StylePath);
            report.ApplyStyles();

            // Render(false) builds the pages without showing a progress window.
            if (isRender)
                report.Render(false);
            return report;
        }
    }
}
