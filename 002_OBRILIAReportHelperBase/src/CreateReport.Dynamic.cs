/*
 * Builds and renders a Stimulsoft report at run time from a `TitleReport.mrt` template, a
 * collection of row objects and a list of `ReportCell` column descriptions. The template supplies
 * the title variables, logo and page header. The method then builds its own bands for the column
 * headers, the data rows and the footer totals. Optional bands are added for parent-column titles,
 * groups and group footers. Every band is built first and then added to the template's first page
 * in a fixed top-to-bottom order. Styles are loaded next, and the rows are registered as a
 * business object named after the element type of `data`. The report is rendered before it is
 * returned. If the template file is missing, the method returns null and builds nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.IO;
using System.Linq;

using Stimulsoft.Base.Drawing;

using Stimulsoft.Report;
using Stimulsoft.Report.Engine;
using Stimulsoft.Report.Dictionary;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.CodeDom;

namespace OBRILIA.ReportHelper.Base
{
    public partial class CreateReport
    {
        public static StiReport GetReportWithDynamic(dynamic data, List<ReportCell> reportCells, string reportTitle, string reportSubTitle, string[] Sort = null, bool printOnAllPages = true)
        {
            // Field and function expressions below are written as C# text inside braces, so the
            // report script language is set to C#.
            var result = new StiReport { ScriptLanguage = StiReportLanguageType.CSharp };

            //اگر فایل تنظیمات گزارش وجود نداشته باشد
            //گزارش پشتیبانی نمی شود
            var pathReport = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(DirectoryReportPath, "TitleReport.mrt"));
            // A missing template is reported to the caller as a null result, not as an exception.
            if (!File.Exists(pathReport))
                return null;

            result.EngineVersion = StiEngineVersion.EngineV1;
            result.AutoLocalizeReportOnRun = true;
            result.ReportGuid = Guid.NewGuid().ToString();
            result.ReportName = "Report";
            result.ReportAlias = "mainRep";
            result.Load(pathReport);
            // The referenced-assembly list is copied, extended and assigned back so that the
            // compiled report code can also reference types from the helper assembly.
            var lstAss = new List<string>();
            lstAss.AddRange(result.ReferencedAssemblies);
            lstAss.Add("OBRILIA.ReportHelper.dll");
            result.ReferencedAssemblies = lstAss.ToArray();

            ((StiExpression)result.Dictionary.Variables["Title"]).Value = reportTitle;
            ((StiExpression)result.Dictionary.Variables["SubTitle"]).Value = reportSubTitle;
            ((StiExpression)result.Dictionary.Variables["ReportDate"]).Value = MD.PersianDateTime.PersianDateTime.Now.ToShortDateString();
            ((StiExpression)result.Dictionary.Variables["ReportTime"]).Value = DateTime.Now.ToString("HH:mm");

            // The logo component is optional in the template. When `Logo` holds no bytes, a
            // placeholder image with the text "LOGO" is drawn in its place.
            var imgLogo = result.GetComponents()["imgReportLogo"] as StiImage;
            if (imgLogo != null)
            {
                //اگر لوگو موجود نبود یک لوگوی متنی ساخته می شود
                imgLogo.Image = Logo == null
                    ? DrawText("LOGO",
                    new Font("Tahoma", 25, FontStyle.Bold), Color.Black, Color.White)
                    : Image.FromStream(new MemoryStream(Logo));
            }

            // `printOnAllPages` decides whether the template's page header repeats on every page
            // or appears only on the first.
            var headerBand = result.GetComponentByName("PageHeaderBand1");

            if (headerBand != null)
                headerBand.PrintOn = printOnAllPages
                    ? StiPrintOnType.AllPages
                    : StiPrintOnType.OnlyFirstPage;

            // `data` must be a constructed generic type such as `List<Contact>`. Its first type
            // argument's name (here "Contact") becomes the business object name, and every
            // `{Contact.Field}` expression below uses it as the prefix.
            dynamic queriedEntity = data.GetType().GetGenericArguments()[0].Name;
            var businessObject = new StiBusinessObject(queriedEntity,
                queriedEntity, queriedEntity, Guid.NewGuid().ToString());

            // Only the template's first page is used. Right-to-left layout is switched on, so
            // docked cells run from the right.
            StiPage page = result.Pages.Items[0];
            page.PaperSize = PaperKind.A4;
            page.CanBreak = false;
            page.Margins.Left = 0.1;
            page.Margins.Right = 0.1;
            page.RightToLeft = true;

            // The positions and sizes that follow, such as the 20.5 band width, are given in
            // centimeters.
            result.ReportUnit = StiReportUnitType.Centimeters;
            // The data band is linked to the business object through its `Guid`. The even and odd
            // style names must exist in the style file loaded near the end.
            var dataBand = new StiDataBand
            {
                ClientRectangle = new RectangleD(0, 2, 20.5, 0.8),
                BusinessObjectGuid = businessObject.Guid,
                Name = "dataBand1",
                Sort = new string[] { },
                Border = new StiBorder(StiBorderSides.None, Color.Black, 1, StiPenStyle.Solid, false, 4, new StiSolidBrush(Color.Black), false),
                Brush = new StiSolidBrush(Color.Transparent),
                EvenStyle = "PW_Data1_Even Style",
                OddStyle = "PW_Data1_Odd Style"
            };
            // A caller-supplied sort replaces the empty default sort.
            if (Sort != null) dataBand.Sort = Sort;
            // create headerBand
            var headerBand1 = new StiHeaderBand
            {
                ClientRectangle = new RectangleD(0, 0.4, 20.5, 0.8),
                Name = "Header1",
                Border = new StiBorder(StiBorderSides.None, Color.Black, 1, StiPenStyle.Solid, false, 4, new StiSolidBrush(Color.Black), false),
                Brush = new StiSolidBrush(Color.Transparent)
            };

            // The footer band receives one total cell for each column that has a `FooterAction`,
            // whether or not that column is shown.
            var footerBand = new StiFooterBand
            {
                ClientRectangle = new RectangleD(0, 3.6, 20.5, 0.8),
                Name = "Footer1",
                Border = new StiBorder(StiBorderSides.None, Color.Black, 1, StiPenStyle.Solid, false, 4, new StiSolidBrush(Color.Black), false),
                Brush = new StiSolidBrush(Color.Transparent),
                ComponentStyle = "PW_Footer1"
            };

            // `left` accumulates the widths of the visible columns only. For example, widths 1, 3
            // and 2 put the cells at x = 0, 1 and 4.
            double left = 0;
            foreach (ReportCell column in reportCells)
            {
                //ایجاد فوتر برای ستون هایی که عملگر تنظیمات داشته باشد
                if (!string.IsNullOrEmpty(column.FooterAction))
                {
                    // The footer text is the column's resource label followed by an aggregate
                    // expression. A `FooterAction` of "Sum" on column "Amount" gives "Label:
                    // {Sum(Contact.Amount)}".
                    StiText footerItem = new StiText
                    {
                        ClientRectangle = new RectangleD(0, 0, 9.6, 0.8),
                        HorAlignment = StiTextHorAlignment.Right,
                        Name = "footerItem" + column.DataBoundName,
                        ComponentStyle = "PW_Footer1",
                        DockStyle = StiDockStyle.Right,
                        Width = 3,
                        Text =
                        {
                            Value =
                                ResourcesHelper.GetMessageFromResource(column.DataBoundName) + ": {" +
                                column.FooterAction + "(" + queriedEntity + "." +
                                StiCodeDomSerializator.ReplaceSymbols(column.DataBoundName) + ")}"
                        }
                    };
                    footerBand.Components.Add(footerItem);
                }

                //در صورتی که نمایش نیامده باشد فقط فوترد آن قرار داده می شود
                if (column.NotShowInReport) continue;
                // Only visible columns become business object columns, so hidden columns
                // contribute only footer cells.
                businessObject.Columns.Add(new StiDataColumn(column.DataBoundName));
                var headerItem = new StiText();
                headerItem.Name = "headerItem" + column.DataBoundName;
                // Without a title, the resource text is used as a format string. For example,
                // "Price ({0})" with `ParametrValue` "Rial" gives "Price (Rial)".
                headerItem.Text.Value = string.IsNullOrEmpty(column.Title)
                    ? string.Format(ResourcesHelper.GetMessageFromResource(column.DataBoundName), column.ParametrValue)
                    : column.Title;
                headerItem.VertAlignment = StiVertAlignment.Center;
                headerItem.HorAlignment = StiTextHorAlignment.Center;
                headerItem.DockStyle = column.DockStyle;
                // Header and data cells share the same `left` and `Width`, which keeps every
                // header above its own data cell.
                headerItem.ClientRectangle = new RectangleD(left, 0, column.Width, 0.8);
                headerItem.Brush = new StiSolidBrush(Color.Transparent);
                headerItem.Border = new StiBorder(StiBorderSides.Left |
                                                            StiBorderSides.Right |
                                                            StiBorderSides.Top |
                                                            StiBorderSides.Bottom,
                    Color.Black, 1, StiPenStyle.Solid, false, 4, new StiSolidBrush(Color.Black), false);
                headerItem.Font = new Font("Tahoma", 8, FontStyle.Bold);
                headerItem.GrowToHeight = true;
                // Word wrap combined with `GrowToHeight` lets long header text make the cell
                // taller instead of being cut off.
                headerItem.TextOptions = new StiTextOptions(true, true, true, 0, HotkeyPrefix.None, StringTrimming.None);

                headerBand1.Components.Add(headerItem);
                var dataItem = new StiText
                {
                    ClientRectangle = new RectangleD(left, 0, column.Width, 0.8),
                    Name = "dataItem" + column.DataBoundName
                };
                // اگر نام فیلد فقط مورد نظر باشد  "{contact.Name}"
                if (column.DataBoundName.Equals("Line"))
                {
                    // "Line" is the engine's row-number variable, not a field of the entity, so it
                    // is written without the entity prefix.
                    dataItem.Text.Value = "{Line}";
                }
                else if (string.IsNullOrEmpty(column.FunctionName))
                {
                    dataItem.Text.Value =
                        "{" + queriedEntity + "." +
                        StiCodeDomSerializator.ReplaceSymbols(column.DataBoundName) +
                        "}";
                }
                else
                {
                    // A column with a `FunctionName` wraps the field in that function, for example
                    // "{DayFormat(Contact.Date)}".
                    dataItem.Text.Value = "{" + column.FunctionName + "(" +
                                            queriedEntity + "." +
                                            StiCodeDomSerializator.ReplaceSymbols(column.DataBoundName) + ")}";
                }

                dataItem.HorAlignment = StiTextHorAlignment.Center;
                dataItem.VertAlignment = StiVertAlignment.Center;
                dataItem.DockStyle = column.DockStyle;
                dataItem.Font = new Font("Tahoma", 8);
                dataItem.HideZeros = false;
                dataItem.TextOptions = new StiTextOptions(true, true, true, 0, HotkeyPrefix.None, StringTrimming.None);

                dataBand.Components.Add(dataItem);
                // `left` advances only after a visible column, so hidden columns leave no gap.
                left += column.Width;
            }

            // These lines require at least one visible column. The first cell is forced to x = 0
            // and a width of 1, and the last cell is widened to 3.5. The same change is applied to
            // both bands so header and data stay aligned. With a single visible column, that one
            // cell ends up with a width of 3.5.
            headerBand1.Components[0].ClientRectangle = new RectangleD(0, 0, 1, 0.8);
            headerBand1.Components[headerBand1.Components.Count - 1].Width = 3.5;

            dataBand.Components[0].ClientRectangle = new RectangleD(0, 0, 1, 0.8);
            dataBand.Components[dataBand.Components.Count - 1].Width = 3.5;

            // This band holds the titles of parent columns above the normal column headers. It is
            // only put on the page if at least one parent title was added to it.
            var headerBand2 = new StiHeaderBand
            {
                Name = "headerBand1",
                Height = 0.8,
                ClientRectangle = new RectangleD(0, 0.4, 20.5, 0.8),
                Border = new StiBorder(StiBorderSides.None, Color.Black, 1, StiPenStyle.Solid, false, 4, new StiSolidBrush(Color.Black), false),
                Brush = new StiSolidBrush(Color.Transparent),
                Page = page,
                Parent = page
            };

            // Parent titles are laid out left to right. Each one starts after its `Offset` gap and
            // spans the summed header widths of its children. For example, offsets 0 and 0.5 with
            // children of widths 2+3 and 1 place the titles at x = 0 (width 5) and x = 5.5 (width
            // 1).
            left = 0;
            foreach (
                ReportCell masterColumn in
                    reportCells.Where(c => c.Parent != null).Select(c => c.Parent).Distinct())
            {
                double width = 0;

                left += masterColumn.Offset;
                foreach (
                    ReportCell reportCell in reportCells.Where(c => c.Parent != null && c.Parent.Equals(masterColumn)).ToList())
                {
                    // Child widths are read from the header cells by name after the first-cell and
                    // last-cell adjustments above, so a last child counts as 3.5.
                    width += headerBand1.Components["headerItem" + reportCell.DataBoundName].Width;
                }

                // A parent with no measured children still gets a title cell 1 cm wide.
                width = width == 0 ? 1 : width;

                StiText childItem = new StiText
                {
                    Text = { Value = string.IsNullOrEmpty(masterColumn.Title) ? ResourcesHelper.GetMessageFromResource(masterColumn.DataBoundName) : masterColumn.Title },
                    ClientRectangle = new RectangleD(left, 0, width, 1),
                    Border = new StiBorder(StiBorderSides.Left |
                                                    StiBorderSides.Right |
                                                    StiBorderSides.Top |
                                                    StiBorderSides.Bottom,
                        Color.Black, 1, StiPenStyle.Solid, false, 4, new StiSolidBrush(Color.Black), false),
                    Brush = new StiSolidBrush(Color.Transparent),
                    Font = new Font("Tahoma", 9, FontStyle.Bold),
                    Margins = new StiMargins(0, 0, 0, 0),
                    TextBrush = new StiSolidBrush(Color.Black),
                    TextOptions = new StiTextOptions(false, false, false, 0, HotkeyPrefix.None, StringTrimming.None),
                    WordWrap = true,
                    VertAlignment = StiVertAlignment.Center,
                    HorAlignment = StiTextHorAlignment.Center
                };
                headerBand2.Guid = null;
                headerBand2.Interaction = null;

                left += width;
                headerBand2.Components.Add(childItem);
            }

            var groupHeaderBands = new StiComponentsCollection();

            StiGroupHeaderBand groupHeaderBand = null;
            // One group header band is created for each grouping column, in list order. Rows are
            // grouped by the value of that column's field. After the loop, `groupHeaderBand`
            // refers to the last band created, and its name is used in the group footer
            // expressions.
            foreach (ReportCell column in reportCells.Where(c => c.IsGroupByEntity).ToList())
            {
                groupHeaderBand = new StiGroupHeaderBand
                {
                    Name = "GroupHeaderBand" + column.DataBoundName,
                    ClientRectangle = new RectangleD(0, 0.4, 20.5, 0.8),
                    Border = new StiBorder(StiBorderSides.None, Color.Black, 1, StiPenStyle.Solid, false, 4, new StiSolidBrush(Color.Black), false),
                    Brush = new StiSolidBrush(Color.Transparent),
                    Condition = new StiGroupConditionExpression("{" + queriedEntity + "." + StiCodeDomSerializator.ReplaceSymbols(column.DataBoundName) + "}"),
                    NewPageBefore = column.PageBreakAfterPerInfo,
                    SortDirection = column.GroupSortDirection
                };
                StiText groupHeaderItem = new StiText { Name = "groupHeaderItem" + column.DataBoundName };

                groupHeaderItem.Text.Value = "{" + queriedEntity + "." +
                    StiCodeDomSerializator.ReplaceSymbols(column.DataBoundName) + "}";
                groupHeaderItem.VertAlignment = StiVertAlignment.Center;
                groupHeaderItem.HorAlignment = StiTextHorAlignment.Center;
                groupHeaderItem.DockStyle = column.DockStyle;
                // The group value cell starts at x = 1, matching the 1 cm first column set on the
                // header and data bands.
                groupHeaderItem.ClientRectangle = new RectangleD(1, 0, column.Width, 0.8);
                groupHeaderItem.Brush = new StiSolidBrush(Color.Transparent);
                groupHeaderItem.Border = new StiBorder(StiBorderSides.Left |
                                                            StiBorderSides.Right |
                                                            StiBorderSides.Top |
                                                            StiBorderSides.Bottom,
                    Color.Black, 1, StiPenStyle.Solid, false, 4, new StiSolidBrush(Color.Black), false);
                groupHeaderItem.Font = new Font("Tahoma", 8, FontStyle.Bold);
                groupHeaderItem.GrowToHeight = true;
                groupHeaderItem.TextOptions = new StiTextOptions(true, true, true, 0, HotkeyPrefix.None, StringTrimming.None);
                groupHeaderBand.Components.Add(groupHeaderItem);
                groupHeaderBands.Add(groupHeaderBand);
            }

            StiGroupFooterBand groupfooterBand = null;

            // A group footer band is built only when at least one grouping column exists.
            if (groupHeaderBand != null)
            {
                groupfooterBand = new StiGroupFooterBand(new RectangleD(0, 0, 20.5, 0))
                {
                    Name = "GroupFooterBand1",
                    Border = new StiBorder(StiBorderSides.None, Color.Black, 1, StiPenStyle.Solid, false, 4, new StiSolidBrush(Color.Black), false),
                    Brush = new StiSolidBrush(Color.Transparent),
                    Guid = null,
                    DockStyle = StiDockStyle.Bottom,
                    Interaction = null,
                    Page = page
                };
                var groupfooterItem = string.Empty;
                // Each column marked for the group footer gets one cell, whether or not it is
                // visible.
                foreach (var column in reportCells.Where(c => c.IsShowGroupFooter).ToList())
                {
                    var lblGroupFooterItem = new StiText { Name = "groupfooterItem" + column.DataBoundName };
                    if (string.IsNullOrEmpty(column.GroupFooterAction))
                    {
                        // With no `GroupFooterAction`, the cell shows only the resource label
                        // appended below.
                        lblGroupFooterItem.Text.Value = string.Empty;
                    }
                    else if (string.IsNullOrEmpty(column.FunctionName))
                    {
                        // `GroupFooterAction` is a format string whose `{0}` receives the
                        // qualified field. For example, "Sum({0})" on "Amount" gives
                        // "{Sum(Contact.Amount)}".
                        lblGroupFooterItem.Text.Value =
                            "{" + string.Format(column.GroupFooterAction, queriedEntity + "." +
                                          StiCodeDomSerializator.ReplaceSymbols(
                                              column.DataBoundName)) +
                            "}";
                    }
                    else if (column.FunctionName == "DayFormat")
                    {
                        // A "DayFormat" column gets the same text as a column with no function, so
                        // its aggregate is not wrapped in `DayFormat`.
                        lblGroupFooterItem.Text.Value =
                            "{" + string.Format(column.GroupFooterAction,
                                queriedEntity + "." + StiCodeDomSerializator.ReplaceSymbols(column.DataBoundName)) +
                            "}";
                    }
                    else
                    {
                        // Any other function wraps the aggregate, for example
                        // "{Money(Sum(Contact.Amount))}".
                        lblGroupFooterItem.Text.Value =
                            "{" + column.FunctionName + "(" +
                            string.Format(column.GroupFooterAction, queriedEntity + "." +
                                               StiCodeDomSerializator.ReplaceSymbols(
                                                 column.DataBoundName)) +
                            ")" +
                            "}";
                    }
                    // The resource label is appended after the closing brace, so it follows the
                    // computed value as plain text.
                    lblGroupFooterItem.Text.Value += ResourcesHelper.GetMessageFromResource(column.DataBoundName);
                    lblGroupFooterItem.VertAlignment = StiVertAlignment.Center;
                    lblGroupFooterItem.HorAlignment = StiTextHorAlignment.Center;
                    // The width of 4 in this rectangle is overwritten by `column.Width` two lines
                    // later, so only the height of 0.5 carries through.
                    lblGroupFooterItem.ClientRectangle = new RectangleD(0, 0, 4, 0.5);
                    lblGroupFooterItem.DockStyle = column.DockStyle;
                    lblGroupFooterItem.Width = column.Width;
                    lblGroupFooterItem.Brush = new StiSolidBrush(Color.Transparent);
                    lblGroupFooterItem.Border = new StiBorder(StiBorderSides.Left |
                                                             StiBorderSides.Right |
                                                             StiBorderSides.Top |
                                                             StiBorderSides.Bottom,
                        Color.Black, 1, StiPenStyle.Solid, false, 4, new StiSolidBrush(Color.Black), false);
                    lblGroupFooterItem.Font = new Font("Tahoma", 8, FontStyle.Regular);
                    lblGroupFooterItem.TextOptions = new StiTextOptions(true, true, true, 0, HotkeyPrefix.None, StringTrimming.None);
                    lblGroupFooterItem.Guid = Guid.NewGuid().ToString();
                    lblGroupFooterItem.Parent = groupfooterBand;
                    lblGroupFooterItem.Page = page;

                    if (column.IsSetCondition)
                    {
                        // The condition tests whether the field's maximum within the last group
                        // band is zero. It is attached to the cell with `Enabled` set to false.
                        StiCondition conditionItem = new StiCondition
                        {
                            Expression = new StiExpression("Totals.Max(" + groupHeaderBand.Name + "," +
                                         queriedEntity + "." +
                                         StiCodeDomSerializator.ReplaceSymbols(column.DataBoundName) +
                                         ")==0"),
                            Item = StiFilterItem.Expression,
                            Enabled = false
                        };
                        StiCondition condition = conditionItem;
                        lblGroupFooterItem.Conditions = new StiConditionsCollection { condition };
                        if (!string.IsNullOrEmpty(column.GroupFooterSubTitle))
                        {
                            groupfooterItem += "Totals.Max(" + groupHeaderBand.Name + "," + queriedEntity + "." + StiCodeDomSerializator.ReplaceSymbols(column.DataBoundName) + ")+";
                        }
                    }
                    groupfooterBand.Components.Add(lblGroupFooterItem);
                }
            }

            // The order of these `Add` calls sets the vertical order of the bands on the page.
            // From top to bottom: parent titles, column headers, group headers, data, group footer
            // and footer.
            if (headerBand2.Components.Count > 0)
                page.Components.Add(headerBand2);

            page.Components.Add(headerBand1);
            if (groupHeaderBands.Count > 0)
            {
                page.Components.AddRange(groupHeaderBands);
            }
            page.Components.Add(dataBand);
            // A group footer with no cells is left off the page, so it adds no empty band.
            if (groupfooterBand != null && groupfooterBand.GetComponentsCount() > 0)
            {
                page.Components.Add(groupfooterBand);
            }
            page.Components.Add(footerBand);

            // Styles are loaded after all bands exist, so `ApplyStyles` can find the named styles
            // used above, such as `PW_Footer1` and the even and odd data styles.
            result.Styles.Clear();
            result.Styles.Load(StylePath);
            result.ApplyStyles();
            result.Dictionary.BusinessObjects.Add(businessObject);
            // The rows are registered under the same entity name used in every expression, which
            // lets `{Contact.Field}` resolve against `data`.
            result.RegBusinessObject(queriedEntity, data);
            result.Dictionary.SynchronizeBusinessObjects();

            result.Dictionary.Synchronize();

            // The report is rendered here, with `false` for the `showProgress` argument, so the
            // caller receives a report that has already run.
            result.Render(false);
            return result;
        }
    }
}
