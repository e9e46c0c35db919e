/*
 * Shows one Persian-calendar pay period of an employee's clock entries in a grid, with one row per
 * day and the day's times in numbered columns, colours cells by request card and day type, lets
 * the user file new requests from marked cells, and exports the grid as Excel, Word or PDF. Page
 * state is kept in controls: BtnNextMonth.CommandArgument holds the shown month,
 * BtnPreviousMonth.CommandArgument its year, and btnExportToExcel.CommandArgument names the
 * employee dropdown whose selection drives the data. CurrentEmpNo reads that state and, as a side
 * effect, sets _currentGrpNo and CurrentFullName. GrdShowDataFile_DataSourceRequested supplies
 * each bind: GetDataFile loads the period's rows and DtNewInRightClick, GenerateCol shapes the
 * columns, and RowDataBound styles each row. BtnSave_Click reads request entries packed into
 * HdnValues, validates them and inserts them.
 */
using iTextSharp.text.pdf;
using MD.PersianDateTime;
using ZENMEFEN.Tools;
using ZENMEFEN.Tools.Component;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace ZENMEFEN.WorkFlows.Web.Employee
{
    public partial class ShowDateFile : EmployeeBasePage
    {
        /// <summary>
        /// Created on first use through Mc; handlers assign nothing else to it.
        /// </summary>
        private MainCls _mc;
        /// <summary>
        /// Written only by the CurrentEmpNo getter, so CurrentEmpNo must be read before this field
        /// is used; GetDataFile relies on that.
        /// </summary>
        private short _currentGrpNo;

        /// <summary>
        /// Lazily builds one MainCls per page instance; every UserData and Parmfile read in this
        /// class goes through it.
        /// </summary>
        public MainCls Mc { get { return _mc ?? (_mc = new MainCls()); } set { _mc = value; } }
        /// <summary>
        /// An auto-property is not carried across posts, so on a postback it holds nothing until
        /// Page_Load's first-load branch or the CurrentEmpNo getter sets it.
        /// </summary>
        public string CurrentFullName { get; set; }

        /// <summary>
        /// Chooses whose data the page works on. A dropdown value has the form "empNo#grpNo", so
        /// "1234#3" yields employee 1234 and group 3; when neither dropdown is the active, visible
        /// source with a selection, the logged-in user is used.
        /// </summary>
        private double CurrentEmpNo
        {
            get
            {
                // Only the dropdown named in btnExportToExcel.CommandArgument counts; a hidden
                // list or an empty selection drops through to the next test.
                if (btnExportToExcel.CommandArgument == "EditEmpNo" && EditEmpNo.SelectedIndex >= 0 && EditEmpNo.SelectedValue != "" && EditEmpNo.Visible)
                {
                    string[] s = EditEmpNo.SelectedValue.Split('#');
                    _currentGrpNo = Convert.ToInt16(s[1]);
                    CurrentFullName = EditEmpNo.SelectedItem.Text;
                    return Convert.ToDouble(s[0]);
                }
                if (btnExportToExcel.CommandArgument == "EditEmpNoSupervisor" && EditEmpNoSupervisor.SelectedIndex >= 0 && EditEmpNoSupervisor.SelectedValue != "" && EditEmpNoSupervisor.Visible)
                {
                    string[] s = EditEmpNoSupervisor.SelectedValue.Split('#');
                    _currentGrpNo = Convert.ToInt16(s[1]);
                    CurrentFullName = EditEmpNoSupervisor.SelectedItem.Text;
                    return Convert.ToDouble(s[0]);
                }
                // Fallback: the logged-in user's own name, group and number.
                CurrentFullName = Mc.UserData.FullName;
                _currentGrpNo = Mc.UserData.GrpNo;
                return Mc.UserData.EmpNo;
            }
        }

        /// <summary>
        /// Pending requests for the shown period, filled by GetDataFile; RowDataBound queries it
        /// per time cell, so it must be loaded before rows are bound in the same request.
        /// </summary>
        public DataTable DtNewInRightClick { get; set; }

        /// <summary>
        /// Sets up controls and the first grid on the first load; on later posts only restores the
        /// merged header shape.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // the exports answer with a file, so they post the whole page rather than the update panel's part
            foreach (Control export in new Control[] { btnExportToExcel, btnExportToPDF, btnExportToWord })
                ScriptManager.GetCurrent(this).RegisterPostBackControl(export);
            // Runs once per page visit; afterwards the values set here live in view state and
            // control values.
            if (!IsPostBack)
            {
                // Convert.ToBoolean returns false for a missing (null) setting, so an absent key
                // hides that feature.
                var IsExportDataFileActive = Convert.ToBoolean(ConfigurationManager.AppSettings["IsExportDataFileActive"]);
                var SaveRequestFromShowDataFile = Convert.ToBoolean(ConfigurationManager.AppSettings["SaveRequestFromShowDataFile"]);
                IsExportDataFileActiveHeader.Visible = IsExportDataFileActive;
                IsExportDataFileActiveItem1.Visible = IsExportDataFileActive;
                IsExportDataFileActiveItem2.Visible = IsExportDataFileActive;
                IsExportDataFileActiveItem3.Visible = IsExportDataFileActive;
                SaveRequestFromShowDataFileHeader.Visible = SaveRequestFromShowDataFile;
                SaveRequestFromShowDataFileItem.Visible = SaveRequestFromShowDataFile;

                // The tool table is shown when at least one of the two features is on.
                if (SaveRequestFromShowDataFile || IsExportDataFileActive)
                    tblExternalFunction.Visible = true;
                else
                    tblExternalFunction.Visible = false;

                CurrentFullName = Mc.UserData.FullName;
                // The month goes into BtnNextMonth's argument and the year into
                // BtnPreviousMonth's; every later month change and GetDates read them from there.
                BtnNextMonth.CommandArgument = ShDate.CurrentMonth().ToString();
                BtnPreviousMonth.CommandArgument = ShDate.CurrentYear().ToString();
                lblMonth.Text = ShDate.MonthName(Convert.ToInt16(BtnNextMonth.CommandArgument)) + " " + BtnPreviousMonth.CommandArgument;
                // Invariant culture keeps the number's text independent of the server's culture
                // settings.
                HdnEmpNO.Value = Mc.UserData.EmpNo.ToString(CultureInfo.InvariantCulture);
                // Also decides whether BtnSave is shown, depending on whether the user has any
                // cards.
                SetHdnCardsvales();

                // Managers get the section and employee lists of their own subordinates.
                if (Mc.UserData.IsManager)
                {
                    trManager.Visible = true;
                    LoadEditSections(Mc.UserData.EmpNo, Mc.UserData.Section, Mc.UserData.SecNo, Mc.UserData.GrpNo, Mc.UserData.FullName);
                }
                else
                    trManager.Visible = false;

                if (Mc.UserData.IsSupervisor)
                {
                    trSupervisor.Visible = true;
                    FillEditSectionsSupervisor();
                }

                // A conferment or substitute user also sees the manager row and the list of
                // managers they may act for; when the user is also a manager, LoadEditSections
                // runs a second time with the same arguments.
                if (Mc.UserData.IsConferment || Mc.UserData.IsSubstitute)
                {
                    trManager.Visible = true;
                    trAccessManagers.Visible = true;
                    FillEditManagers();
                    LoadEditSections(Mc.UserData.EmpNo, Mc.UserData.Section, Mc.UserData.SecNo, Mc.UserData.GrpNo, Mc.UserData.FullName);
                }
                else
                    trAccessManagers.Visible = false;

                // The first bind reads CurrentEmpNo, which falls back to the logged-in user unless
                // a dropdown is marked active.
                GrdShowDataFile.BindDataSource();
                SetGridCaption(lblMonth.Text, Mc.UserData.FullName);
            }
            else
            {
                // Header changes made in RowDataBound are not rebuilt from view state, so on each
                // postback the date header is widened over the day-name column and the first
                // header cell removed again; otherwise the header would gain an extra cell.
                GrdShowDataFile.HeaderRow.Cells[1].ColumnSpan = 2;
                GrdShowDataFile.HeaderRow.Cells.Remove(GrdShowDataFile.HeaderRow.Cells[0]);
            }
        }

        /// <summary>
        /// Styles each row: merges the header, colours day-type and day-status cells, marks cells
        /// that may open a request menu, and highlights times that already have a pending request.
        /// </summary>
        protected void GrdShowDataFile_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // The date header (cell 1) spans the day-name column as well, and the empty day-name
            // header is removed.
            if (e.Row.RowType == DataControlRowType.Header)
            {
                e.Row.Cells[1].ColumnSpan = 2;
                e.Row.Cells.Remove(e.Row.Cells[0]);
                return;
            }

            if (e.Row.RowType == DataControlRowType.DataRow && e.Row.DataItem != null)
            {
                var dr = e.Row.DataItem as DataRowView;
                if (dr == null)
                    return;
                // The day's date, used below to find pending requests for this row.
                var dt = ShDate.StrToDate(dr["ShamsiDate"].ToString());
                // The last column holds DayType and is always tinted.
                e.Row.Cells[GrdShowDataFile.Columns.Count - 1].BackColor = ColorTranslator.FromHtml("#fff3d5");
                if (!string.IsNullOrEmpty(dr["DayType"].ToString()))
                {
                    // Codes 50, 51 and 52 colour the whole row and write a fixed label into the
                    // last cell; any other code only becomes a tooltip, and the cell text is
                    // cleared.
                    switch (Convert.ToInt32(dr["DayType"]))
                    {
                        case 50:
                            e.Row.BackColor = Color.Pink;
                            e.Row.Cells[1].ToolTip = string.Format("تعطیل ");
                            e.Row.Cells[e.Row.Cells.Count - 1].Text = string.Format("تعطیل ");
                            break;
                        case 51:
                            e.Row.BackColor = Color.LemonChiffon;
                            e.Row.Cells[1].ToolTip = string.Format("تعطیل شیفت ");
                            e.Row.Cells[e.Row.Cells.Count - 1].Text = string.Format("تعطیل شیفت ");
                            break;
                        case 52:
                            e.Row.BackColor = Color.FromArgb(255, 193, 255);
                            e.Row.Cells[1].ToolTip = string.Format("تعطیل خاص ");
                            e.Row.Cells[e.Row.Cells.Count - 1].Text = string.Format("تعطیل خاص ");
                            break;
                        default:
                            e.Row.Cells[1].ToolTip = string.Format(dr["DayType"].ToString());
                            e.Row.Cells[e.Row.Cells.Count - 1].Text = string.Empty;
                            break;
                    }
                    // Whatever branch ran, the last cell's tooltip shows the raw DayType code.
                    e.Row.Cells[e.Row.Cells.Count - 1].ToolTip = string.Format(dr["DayType"].ToString());
                }
                // A non-empty DayStatus colours the first cell by the row's CARD_TYPE, following
                // the card comments below; card types without a case leave it unstyled.
                if (!string.IsNullOrEmpty(dr["DayStatus"].ToString()))
                {
                    switch (Convert.ToInt32(dr["CARD_TYPE"]))
                    {
                        case 1: //ماموریت
                            e.Row.Cells[0].BackColor = Color.Pink;
                            e.Row.Cells[0].ToolTip = dr["DayStatus"].ToString();
                            break;
                        case 2: //مرخصی
                            e.Row.Cells[0].BackColor = Color.LemonChiffon;
                            e.Row.Cells[0].ToolTip = dr["DayStatus"].ToString();
                            break;
                        case 3: //دورکاری
                            e.Row.Cells[0].BackColor = Color.FromArgb(174, 215, 255);
                            e.Row.Cells[0].ToolTip = dr["DayStatus"].ToString();
                            break;
                        case 5: //خروج
                            e.Row.Cells[0].BackColor = Color.Red;
                            e.Row.Cells[0].ToolTip = dr["DayStatus"].ToString();
                            break;
                    }
                }

                // The day-name and date cells never open a browser context menu.
                e.Row.Cells[0].Attributes.Add("oncontextmenu", "return false;");
                e.Row.Cells[1].Attributes.Add("oncontextmenu", "return false;");

                // Walks the twelve time slots: slot i is shown in cell i + 1 and described by the
                // fields CARD_TYPEi and CardTitlei, so slot 1 is cell 2 with CARD_TYPE1.
                for (int i = 1; i < 13; i++)
                {
                    var now = e.Row.Cells[i + 1];
                    int startHour;
                    // The shown time becomes an hour-minute number, e.g. "08:15" gives 815; a
                    // blank cell decodes to a non-breaking space, which Trim removes, so parsing
                    // fails and startHour stays 0, skipping the request lookup below.
                    int.TryParse(HttpContext.Current.Server.HtmlDecode(e.Row.Cells[i + 1].Text).Replace(":", "").Trim(), out startHour);
                    if (dr["CARD_TYPE" + i].ToString() != "")
                    {
                        // Known card types set a text colour and tooltip; remote work, exit and
                        // extra time also append a one-letter marker to the shown time.
                        switch (Convert.ToInt32(dr["CARD_TYPE" + i]))
                        {
                            case 1: //ماموریت
                                e.Row.Cells[i + 1].ForeColor = Color.FromArgb(210, 35, 202);
                                e.Row.Cells[i + 1].ToolTip = dr["CardTitle" + i].ToString();
                                break;
                            case 2: //مرخصی
                                e.Row.Cells[i + 1].ForeColor = Color.FromArgb(86, 252, 90);
                                e.Row.Cells[i + 1].ToolTip = dr["CardTitle" + i].ToString();
                                break;
                            case 3: //دورکاری
                                e.Row.Cells[i + 1].ForeColor = Color.FromArgb(8, 6, 191);
                                e.Row.Cells[i + 1].ToolTip = dr["CardTitle" + i].ToString();
                                e.Row.Cells[i + 1].Text += "م";
                                break;
                            case 5: //خروج
                                e.Row.Cells[i + 1].ForeColor = Color.FromArgb(227, 131, 31);
                                e.Row.Cells[i + 1].ToolTip = dr["CardTitle" + i].ToString();
                                e.Row.Cells[i + 1].Text += "خ";
                                // The title starts with a numeric code before the first
                                // underscore, e.g. a title beginning "17_" gives timeCode 17,
                                // which the comments below map to its own colour.
                                var arrTitle = dr["CardTitle" + i].ToString().Split('_');
                                int timeCode;
                                if (arrTitle.Length > 0 && int.TryParse(arrTitle[0], out timeCode))
                                {
                                    //کد خروج خروج شرعی یا خروج مذهبی
                                    if (timeCode == 17)
                                        e.Row.Cells[i + 1].ForeColor = Color.FromArgb(202, 18, 20);

                                    //کد خروج خروج اجباری
                                    if (timeCode == 26)
                                        e.Row.Cells[i + 1].ForeColor = Color.FromArgb(116, 17, 204);
                                }
                                break;
                            case 100: //فوق العاده
                                // Type 100 is marked only when its title is not the fixed normal
                                // label, so ordinary entries stay unstyled.
                                if (!dr["CardTitle" + i].ToString().Equals("عادی"))
                                {
                                    e.Row.Cells[i + 1].ForeColor = Color.Magenta;
                                    e.Row.Cells[i + 1].ToolTip = dr["CardTitle" + i].ToString();
                                    e.Row.Cells[i + 1].Text += "ف";
                                }
                                break;
                            default:
                                // A card type without a case is treated like a slot with no card:
                                // the same test decides between the context class and a suppressed
                                // menu.
                                if (Convert.ToInt16(BtnNextMonth.CommandArgument) >= ShDate.CurrentMonth() && Convert.ToInt16(BtnPreviousMonth.CommandArgument) >= ShDate.CurrentYear() && !string.IsNullOrEmpty(e.Row.Cells[i + 1].Text.Trim().Replace("&nbsp;", "")))
                                {
                                    // Cells with a time in a shown month and year not before the
                                    // current ones get class "context"; e.g. with today in month 5
                                    // of a year, showing month 5 or later of that year marks them,
                                    // month 4 does not.
                                    e.Row.Cells[i + 1].Attributes.Add("class", "context");
                                }
                                else
                                {
                                    e.Row.Cells[i + 1].Attributes.Add("oncontextmenu", "return false;");
                                }
                                break;
                        }
                    }
                    else
                    {
                        // Slots without a card use the same month, year and non-empty text test as
                        // the default case above.
                        if (Convert.ToInt16(BtnNextMonth.CommandArgument) >= ShDate.CurrentMonth() && Convert.ToInt16(BtnPreviousMonth.CommandArgument) >= ShDate.CurrentYear() && !string.IsNullOrEmpty(e.Row.Cells[i + 1].Text.Trim().Replace("&nbsp;", "")))
                        {
                            e.Row.Cells[i + 1].Attributes.Add("class", "context");
                        }
                        else
                        {
                            e.Row.Cells[i + 1].Attributes.Add("oncontextmenu", "return false;");
                        }
                    }

                    // Only cells whose time parsed to a positive number are matched against
                    // pending requests.
                    if (startHour > 0)
                    {
                        //ساخت درخواست 
                        var row = DtNewInRightClick.Select(string.Format("StartDate='{0:yyyy-MM-dd}' AND StartHour={1}", dt, startHour), "SubmittedDate desc");
                        // DataTable.Select matches the row's date as yyyy-MM-dd text and the
                        // hour-minute number, newest submission first; only that first match
                        // styles the cell.
                        if (row.Length > 0)
                        {
                            now.BackColor = Color.YellowGreen;
                            now.ToolTip = string.Format("درخواست " + row[0]["TITLE"]);

                            int moveUpCnt;
                            int.TryParse(row[0]["MoveUpCnt"].ToString(), out moveUpCnt);
                            // A request with a positive MoveUpCnt gets a second tooltip note and a
                            // different background.
                            if (moveUpCnt > 0)
                            {
                                now.ToolTip += " - ارجاع شده";
                                now.BackColor = ColorTranslator.FromHtml("#f3c68d");
                            }


                        }
                    }
                }
                // The first cell carries the row's Persian date as an attribute for client-side
                // use.
                e.Row.Cells[0].Attributes.Add("ShamsiDate", dr["ShamsiDate"].ToString());
            }
        }
        /// <summary>
        /// Supplies the grid's data: GetDataFile returns the table and the largest slot count, and
        /// GenerateCol builds the matching columns before the rows are bound.
        /// </summary>
        protected void GrdShowDataFile_DataSourceRequested(out DataTable dataSource)
        {
            int maxCol;
            dataSource = GetDataFile(out maxCol);
            GenerateCol(maxCol);
        }
        /// <summary>
        /// Steps one pay period back, wrapping month 1 to month 12 of the previous year, e.g. year
        /// 1403 month 1 becomes 1402 month 12.
        /// </summary>
        protected void BtnPreviousMonth_Click(object sender, ImageClickEventArgs e)
        {
            int tmpMonth = Convert.ToInt16(BtnNextMonth.CommandArgument);
            int tmpYear = Convert.ToInt16(BtnPreviousMonth.CommandArgument);
            if (tmpMonth <= 1)
            {
                tmpMonth = 12;
                tmpYear -= 1;
            }
            else
                tmpMonth -= 1;
            DateTime dtTo, dtFrom;
            // Only the target period's start date is used; the end date is replaced by now just
            // below.
            GetDates(tmpMonth, tmpYear, out dtTo, out dtFrom);
            dtTo = DateTime.Now;
            // Refuses, without a message, a period starting earlier than now minus
            // WfLimitMonthShowDaily months; with a limit of 3 and today 10 September, periods
            // starting before 10 June are refused.
            if (dtTo.AddMonths(-1 * Mc.Parmfile.WfLimitMonthShowDaily) > dtFrom)
                return;
            // Only a permitted move stores the new month and year; a refused one leaves the page
            // as it was.
            BtnNextMonth.CommandArgument = tmpMonth.ToString();
            BtnPreviousMonth.CommandArgument = tmpYear.ToString();
            lblMonth.Text = ShDate.MonthName(Convert.ToInt16(tmpMonth)) + " " + BtnPreviousMonth.CommandArgument;
            // The caption's name comes from whichever dropdown is the active source, as in
            // CurrentEmpNo.
            if (btnExportToExcel.CommandArgument == "EditEmpNo")
                SetGridCaption(lblMonth.Text, EditEmpNo.SelectedItem.Text);
            else if (btnExportToExcel.CommandArgument == "EditEmpNoSupervisor")
                SetGridCaption(lblMonth.Text, EditEmpNoSupervisor.SelectedItem.Text);
            else
                SetGridCaption(lblMonth.Text, Mc.UserData.FullName);

            GrdShowDataFile.BindDataSource();
        }
        /// <summary>
        /// Steps one pay period forward, wrapping month 12 to month 1 of the next year.
        /// </summary>
        protected void BtnNextMonth_Click(object sender, ImageClickEventArgs e)
        {
            int tmpMonth = Convert.ToInt32(BtnNextMonth.CommandArgument);

            DateTime dtTo, dtFrom;
            // Unlike the previous-month handler, the limit is checked against the period currently
            // shown, not the one being moved to.
            GetDates(out dtTo, out dtFrom);
            dtTo = DateTime.Now;

            // Refuses a move when the shown period starts at or after now plus
            // WfLimitMonthShowDaily months.
            if (dtFrom >= dtTo.AddMonths(Mc.Parmfile.WfLimitMonthShowDaily))
                return;
            if (tmpMonth >= 12)
            {
                BtnNextMonth.CommandArgument = (1).ToString();
                BtnPreviousMonth.CommandArgument = (Convert.ToInt32(BtnPreviousMonth.CommandArgument) + 1).ToString();
            }
            else
                BtnNextMonth.CommandArgument = (Convert.ToInt32(BtnNextMonth.CommandArgument) + 1).ToString();
            lblMonth.Text = ShDate.MonthName(Convert.ToInt16(BtnNextMonth.CommandArgument)) + " " + BtnPreviousMonth.CommandArgument;
            if (btnExportToExcel.CommandArgument == "EditEmpNo")
                SetGridCaption(lblMonth.Text, EditEmpNo.SelectedItem.Text);
            else if (btnExportToExcel.CommandArgument == "EditEmpNoSupervisor")
                SetGridCaption(lblMonth.Text, EditEmpNoSupervisor.SelectedItem.Text);
            else
                SetGridCaption(lblMonth.Text, Mc.UserData.FullName);

            GrdShowDataFile.BindDataSource();
        }
        /// <summary>
        /// Marks a cell with the yellow error colour; see the overload below.
        /// </summary>
        private string SetError(int rowIndex, int cellIndex, string errorMsg)
        {
            return SetError(rowIndex, cellIndex, errorMsg, Color.Yellow);
        }
        /// <summary>
        /// Colours a grid cell and sets its tooltip, then returns the message followed by a literal
        /// backslash-n, which the JavaScript string built in ShowMessage reads as a line break.
        /// </summary>
        private string SetError(int rowIndex, int cellIndex, string errorMsg, Color backColor)
        {
            GrdShowDataFile.Rows[rowIndex].Cells[cellIndex].BackColor = backColor;
            GrdShowDataFile.Rows[rowIndex].Cells[cellIndex].ToolTip = errorMsg;
            return errorMsg + " " + @"\n";
        }
        /// <summary>
        /// Files the requests the client packed into HdnValues, each against its grid cell, and
        /// reports the outcome of all of them in one message.
        /// </summary>
        protected void BtnSave_Click(object sender, ImageClickEventArgs e)
        {
            // Requests may be filed only for the logged-in user, so when another employee is shown
            // the entries are discarded; past this check CurrentEmpNo equals Mc.UserData.EmpNo.
            if (CurrentEmpNo != Mc.UserData.EmpNo)
            {
                ResetHdnValues();
                ShowMessage("ثبت درخواست برای کاربر جاری امکان پذیر می باشد");
                return;
            }
            string errorMsg = string.Empty;
            // Entries are separated by '|' and their fields by '#'; empty entries, such as one
            // after a trailing '|', are skipped.
            foreach (string hdnValue in HdnValues.Value.Split('|'))
            {
                string[] col = hdnValue.Split('#');
                //  0      1      2      3        4        5        6         7       
                //[type]#[card]#[time]#[date]#[rowno]#[colno]#[duration]#[autoconfirm]     
                //[Integer]#[Integer]#[0000]#[yyyy/mm/dd]#[Integer]#[Integer]#[0000]#[True/False] 
                if (!string.IsNullOrEmpty(hdnValue))
                {
                    // The row number is 1-based, so "3" addresses grid row index 2.
                    var rowIndex = (short)(Convert.ToInt16(col[4]) - 1);
                    // Entries naming a row beyond the grid's rows are skipped without a message.
                    if (GrdShowDataFile.Rows.Count > rowIndex)
                    {
                        var cellIndex = Convert.ToInt16(col[5]);
                        // The cell is first marked as not filed, so any exit below that adds no
                        // further message still leaves that mark; success overwrites it in lime.
                        SetError(rowIndex, cellIndex, string.Format("درخواست ثبت نشد "));
                        DateTime dtShamsiDate;
                        short shTimeType, shCardNo, stime;
                        bool isAutoApprove;
                        short duration;
                        // A field that does not convert reports one error for the cell and moves
                        // to the next entry.
                        try
                        {
                            dtShamsiDate = ShDate.StrToDate(col[3]);
                            shTimeType = Convert.ToInt16(col[0]);
                            shCardNo = Convert.ToInt16(col[1]);
                            // Times arrive as "HH:mm" text; removing the colon gives an
                            // hour-minute number, e.g. "08:30" becomes 830.
                            stime = Convert.ToInt16(col[2].Replace(":", ""));
                            isAutoApprove = Convert.ToBoolean(col[7]);
                            duration = Convert.ToInt16(col[6].Replace(":", ""));
                        }
                        catch
                        {
                            errorMsg += SetError(rowIndex, cellIndex, "خطا در ثبت اطلاعات ");
                            continue;
                        }
                        // Start and duration must lie between 1 and 2399 as hour-minute numbers.
                        if (stime < 1 || stime >= 2400)
                            errorMsg += SetError(rowIndex, cellIndex, "ساعت شروع را صحیح وارد نمایید ");
                        else if ((duration < 1 || duration >= 2400))
                            errorMsg += SetError(rowIndex, cellIndex, "مدت را صحیح وارد نمایید ");
                        else
                        {
                            // The raw text is also parsed as a TimeSpan, e.g. "01:30" gives 90
                            // minutes; a failed parse or a non-positive length is rejected.
                            TimeSpan spDuration;
                            //مدت حداقل یک دقیقه باشد 
                            if (!TimeSpan.TryParse(col[6], out spDuration) || spDuration.TotalMinutes <= 0)
                                errorMsg += SetError(rowIndex, cellIndex, "مدت را صحیح وارد نمایید ");
                            else
                            {
                                TimeSpan spStime;
                                //ساعت شروع حداقل یک دقیقه باشد 
                                if (!TimeSpan.TryParse(col[2], out spStime) || spStime.TotalMinutes <= 0)
                                    errorMsg += SetError(rowIndex, cellIndex, "ساعت شروع را صحیح وارد نمایید ");
                                else
                                {
                                    // Rebuilds the duration as the hour digits followed by
                                    // ConvertToTowDigitNumber of the minutes, read as an integer;
                                    // this is the duration passed to RequestInsert.
                                    string sDuration = Convert.ToInt32("" + spDuration.Hours + ZENMEFEN.Tools.UtilitiesTools.ConvertToTowDigitNumber(spDuration.Minutes)).ToString();
                                    if (Convert.ToInt32(sDuration) <= 0)
                                        errorMsg += SetError(rowIndex, cellIndex, "مدت نمی تواند صفر باشد ");
                                    else
                                    {
                                        // The end time is start plus duration, put into the same
                                        // hour-minute form.
                                        TimeSpan spEtime = spStime.Add(spDuration);
                                        var etime = Convert.ToInt16("" + spEtime.Hours + ZENMEFEN.Tools.UtilitiesTools.ConvertToTowDigitNumber(spEtime.Minutes));
                                        int result = 0;
                                        // Mission is the starting value and stays the action for
                                        // card numbers not listed below.
                                        ActionEnum action = ActionEnum.Mission;
                                        switch (shCardNo)
                                        {
                                            case 5://خروج
                                                action = ActionEnum.Exit;
                                                break;
                                            case 3://دورکاری
                                                action = ActionEnum.From_Home;
                                                break;
                                            case 1://ماموریت
                                                {
                                                    //ایجاد درخواست خروج همزمان
                                                    action = ActionEnum.Daily_Exit_Mission;
                                                    // Card 1 files a single request with fixed arguments
                                                    // and no end time, and skips the overlap check and
                                                    // the insert below.
                                                    result = Mc.RequestInsert(CurrentEmpNo,
                                                        5,
                                                        action,
                                                        dtShamsiDate,
                                                        Mc.UserData.EmpNo,
                                                        2,
                                                        sDuration,
                                                        null,
                                                        "ثبت توسط منوی نمایش تردد",
                                                        stime,
                                                        null,
                                                        StatusEnum.Temp,
                                                        IoStatusEnum.EmptyIoStatus,
                                                        null,
                                                        null,
                                                        null,
                                                        null,
                                                        null,
                                                        null,
                                                        false);
                                                }
                                                break;
                                        }
                                        // All other cards are first checked for overlap with
                                        // existing requests and clock entries; a clash gives -6
                                        // without inserting.
                                        if (action != ActionEnum.Daily_Exit_Mission)
                                        {
                                            //بررسی صحت بودن بازه زمانی ثبت درخواست
                                            if (OverLapTime(Mc.UserData.EmpNo, dtShamsiDate, stime, etime) == 0)
                                            {
                                                result = Mc.RequestInsert(CurrentEmpNo,
                                                    shTimeType,
                                                    action,
                                                    dtShamsiDate,
                                                    Mc.UserData.EmpNo,
                                                    shCardNo,
                                                    sDuration,
                                                    null,
                                                    "ثبت توسط منوی نمایش تردد",
                                                    stime,
                                                    etime,
                                                    StatusEnum.Temp,
                                                    IoStatusEnum.EmptyIoStatus,
                                                    null,
                                                    null,
                                                    null,
                                                    null,
                                                    null,
                                                    null,
                                                    isAutoApprove);
                                            }
                                            else
                                                result = -6;//اختلال در زمان ثبت درخواست و شیفت
                                        }

                                        // Negative results map to the messages below as the
                                        // comments describe; any other value, zero included,
                                        // counts as success.
                                        switch (result)
                                        {
                                            case -1://نوع استاتاس نا معتبر و یا نادرست
                                                errorMsg += SetError(rowIndex, cellIndex, string.Format("اطلاعات ثبت نشد"));
                                                break;
                                            case -2://مدیری وجود ندارد
                                                errorMsg += SetError(rowIndex, cellIndex, string.Format("اطلاعات ثبت نشد.مدیری برای شما وجود ندارد"));
                                                break;
                                            case -3://عدم ثبت درخواست های قبل از یک پریود خاص
                                                // The message shows how many days ago the request
                                                // date was, e.g. a date 40 days back shows 40.
                                                errorMsg += SetError(rowIndex, cellIndex, string.Format("درخواستهای " + (DateTime.Now.Date - dtShamsiDate.Date).Days + " روز قبل را نمی توانید ثبت کنید.با مدیر سیستم صحبت کنید"));
                                                break;
                                            case -4://عدم ثبت درخواست های بیشتر از یک پریود خاص
                                                errorMsg += SetError(rowIndex, cellIndex, string.Format("مدت مجوز درخواستی مجاز نمی باشد"));
                                                break;
                                            case -5://تعداد درخواستی های کاربر از حد مجاز بیشتر باشد
                                                errorMsg += SetError(rowIndex, cellIndex, string.Format("تعداد درخواستهای شما از سقف مجاز بیشتر می باشد."));
                                                break;
                                            case -6:
                                                errorMsg += SetError(rowIndex, cellIndex, string.Format("در بازه درخواست شده، مجوز دیگری از جانب شما درخواست شده است!"));
                                                break;
                                            default:
                                                errorMsg += SetError(rowIndex, cellIndex, string.Format("عملیات با موفقیت انجام شد"), Color.Lime);
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Clears the hidden entries on server and client so the same requests are not sent
            // again, then shows all collected messages in one alert.
            ResetHdnValues();
            ShowMessage(errorMsg);
        }

        /// <summary>
        /// Makes EditEmpNo the active source read by CurrentEmpNo, then refreshes caption and grid;
        /// other handlers call it directly with null arguments.
        /// </summary>
        protected void EditEmpNo_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnExportToExcel.CommandArgument = "EditEmpNo";
            SetGridCaption(lblMonth.Text, EditEmpNo.SelectedItem.Text);
            GrdShowDataFile.BindDataSource();
            // Asks the client to run ShowContextMenu after this post.
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "KeyFirst", "ShowContextMenu();", true);
        }
        /// <summary>
        /// Writes the grid caption from the month text and a name; with ShowRemainKardex it appends
        /// the remaining balance of CurrentEmpNo, so callers set the active source before calling.
        /// </summary>
        private void SetGridCaption(string monthName, string FullName)
        {
            if (Mc.Parmfile.ShowRemainKardex)
            {
                GrdShowDataFile.Caption = "ترددهای " + monthName + " (" + FullName + ") - " + WorkFlowsDatabase.Instance.MorMam.GetRemainKardexFormat(CurrentEmpNo, Mc.Parmfile);
            }
            else
            {
                GrdShowDataFile.Caption = "ترددهای " + monthName + " (" + FullName + ")";
            }


        }
        /// <summary>
        /// Rebuilds EditEmpNo for the chosen section and shows the resulting employee's data.
        /// </summary>
        protected void EditSections_SelectedIndexChanged(object sender, EventArgs e)
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "KeyCacheItems", "CacheItems();", true);
            double empNo = Mc.UserData.EmpNo;
            string empName = Mc.UserData.FullName;
            string section = Mc.UserData.Section;
            int secNo = Mc.UserData.SecNo;
            short grpNo = Mc.UserData.GrpNo;
            // When the user may act for other managers, the chosen manager's
            // "empNo#grpNo#secNo#section" value replaces the user's own data.
            if (trAccessManagers.Visible)
            {
                string[] arrvalues = EditManagers.SelectedValue.Split('#');
                empNo = Convert.ToDouble(arrvalues[0]);
                grpNo = Convert.ToInt16(arrvalues[1]);
                secNo = Convert.ToInt32(arrvalues[2]);
                section = arrvalues[3];
            }
            // The acting employee is added to their own subordinate list when absent, so they can
            // always pick themselves.
            var dt = WorkFlowsDatabase.Instance.Sections.GetSubsetEmployee(empNo);
            if (dt.Select("Emp_No=" + empNo).Length == 0)
            {
                var dr = dt.NewRow();
                dr["SEC_NO"] = secNo;
                dr["TITLE"] = section;
                dr["EmpInfo"] = empNo + "#" + grpNo;
                dr["FullName"] = empNo + " " + empName;
                dt.Rows.Add(dr);
            }
            // Index 0 is the "all" item added in LoadEditSections, so only a later item filters by
            // section.
            if (EditSections.SelectedIndex > 0)
            {
                dt.DefaultView.RowFilter = "SEC_NO=" + EditSections.SelectedValue;
                dt.DefaultView.Sort = "FullName";
            }
            else
            {
                dt.DefaultView.Sort = "FullName";
            }
            EditEmpNo.DataSource = dt.DefaultView;
            EditEmpNo.DataValueField = "EmpInfo";
            EditEmpNo.DataTextField = "FullName";
            EditEmpNo.DataBind();
            // The employee whose text matches "empNo name" is preselected; if no item matches,
            // IndexOf returns -1 and the selection is cleared.
            if (Mc.UserData.EmpNo > 0)
                EditEmpNo.SelectedIndex = EditEmpNo.Items.IndexOf(EditEmpNo.Items.FindByText(empNo + " " + empName));
            // Calling the employee handler directly makes EditEmpNo the active source and rebinds
            // the grid.
            EditEmpNo_SelectedIndexChanged(null, null);
        }
        protected void btnExportToExcel_Click(object sender, ImageClickEventArgs e)
        {
            ExporttoExcel();
        }
        /// <summary>
        /// Reloads the supervisor's employees, adds the supervisor when absent, keeps those in the
        /// chosen section and shows the first one's data.
        /// </summary>
        protected void EditSectionsSupervisor_SelectedIndexChanged(object sender, EventArgs e)
        {
            var dt = WorkFlowsDatabase.Instance.EmployeeManagers.GetDataByManager(Mc.UserData.EmpNo, 6);
            if (dt.Select("Emp_No=" + Mc.UserData.EmpNo).Length == 0)
            {
                var dr = dt.NewRow();
                dr["SEC_NO"] = Mc.UserData.SecNo;
                dr["SECTIONS"] = Mc.UserData.Section;
                dr["EmpInfo"] = Mc.UserData.EmpNo + "#" + Mc.UserData.GrpNo;
                dr["FullName"] = Mc.UserData.FullName;
                dt.Rows.Add(dr);
            }
            dt.DefaultView.RowFilter = "SEC_NO=" + EditSectionsSupervisor.SelectedValue;
            EditEmpNoSupervisor.DataSource = dt.DefaultView.ToTable();
            EditEmpNoSupervisor.DataValueField = "EmpInfo";
            EditEmpNoSupervisor.DataTextField = "FullName";
            EditEmpNoSupervisor.DataBind();
            EditEmpNoSupervisor_SelectedIndexChanged(null, null);
        }
        /// <summary>
        /// Makes the supervisor's employee list the active source read by CurrentEmpNo.
        /// </summary>
        protected void EditEmpNoSupervisor_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnExportToExcel.CommandArgument = "EditEmpNoSupervisor";
            SetGridCaption(lblMonth.Text, EditEmpNoSupervisor.SelectedItem.Text);
            GrdShowDataFile.BindDataSource();
        }
        /// <summary>
        /// Reloads sections and employees for the manager picked in EditManagers, whose value has
        /// the form "empNo#grpNo#secNo#section", e.g. "1234#3#20#Sales".
        /// </summary>
        protected void EditManagers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An empty or missing selection does nothing.
            if (EditManagers.SelectedIndex > -1 && !string.IsNullOrEmpty(EditManagers.SelectedValue))
            {
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "KeyCacheItems", "CacheItems();", true);
                string[] arrvalues = EditManagers.SelectedValue.Split('#');
                var empNo = Convert.ToDouble(arrvalues[0]);
                var grpNo = Convert.ToInt32(arrvalues[1]);
                var secNo = Convert.ToInt32(arrvalues[2]);
                var section = arrvalues[3];
                LoadEditSections(empNo, section, secNo, grpNo, EditManagers.SelectedItem.Text);
                EditEmpNo_SelectedIndexChanged(null, null);
            }
        }
        /// <summary>
        /// Builds a PDF of the grid and sends it as a download in place of the page.
        /// </summary>
        protected void btnExportToPDF_Click(object sender, ImageClickEventArgs e)
        {
            Response.ClearContent();
            Response.AddHeader("content-disposition", "attachment; filename=" + FileName + ".pdf");
            Response.ContentType = "application/pdf";

            // the grid's caption, header and rows, right to left, in the font file of appSetting PdfFontPath (one with Persian letters)
            var font = new iTextSharp.text.Font(BaseFont.CreateFont(ConfigurationManager.AppSettings["PdfFontPath"], BaseFont.IDENTITY_H, BaseFont.EMBEDDED), 8);
            // One PDF column per grid column, with the caption in a first cell spanning all of
            // them.
            var table = new PdfPTable(GrdShowDataFile.Columns.Count) { RunDirection = PdfWriter.RUN_DIRECTION_RTL, WidthPercentage = 100 };
            table.AddCell(new PdfPCell(new iTextSharp.text.Phrase(GrdShowDataFile.Caption, font)) { Colspan = GrdShowDataFile.Columns.Count });
            // Header cells keep their span; an unset ColumnSpan is 0, so Math.Max makes it 1.
            foreach (TableCell cell in GrdShowDataFile.HeaderRow.Cells)
                table.AddCell(new PdfPCell(new iTextSharp.text.Phrase(Server.HtmlDecode(cell.Text), font)) { Colspan = Math.Max(cell.ColumnSpan, 1) });
            // Cell text is HTML-decoded so entities such as &nbsp; become characters, then
            // trimmed.
            foreach (GridViewRow row in GrdShowDataFile.Rows)
                foreach (TableCell cell in row.Cells)
                    table.AddCell(new PdfPCell(new iTextSharp.text.Phrase(Server.HtmlDecode(cell.Text).Trim(), font)));

            // Landscape A4 with 20-point margins on every side.
            var document = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4.Rotate(), 20, 20, 20, 20);
            // CloseStream false keeps document.Close from closing the response stream.
            PdfWriter.GetInstance(document, Response.OutputStream).CloseStream = false;
            document.Open();
            document.Add(table);
            document.Close();
            // Response.End stops the request so the page's own HTML is not appended to the file.
            Response.End();
        }
        /// <summary>
        /// Sends the grid's rendered HTML as a .doc download.
        /// </summary>
        protected void btnExportToWord_Click(object sender, ImageClickEventArgs e)
        {
            Response.AddHeader("content-disposition", "attachment;filename=" + FileName + ".doc");
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.ContentType = "application/vnd.word";

            StringWriter stringWrite = new StringWriter();
            HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
            // The grid is moved into a new form so it renders inside a server form, which GridView
            // requires.
            HtmlForm frm = new HtmlForm();
            GrdShowDataFile.Parent.Controls.Add(frm);
            frm.Attributes["runat"] = "server";
            frm.Controls.Add(GrdShowDataFile);
            frm.RenderControl(htmlWrite);
            Response.Write(stringWrite.ToString());
            Response.End();
        }

        /// <summary>
        /// Shows the employee selected in EditEmpNo and makes that list the active source.
        /// </summary>
        protected void btnShowData_Click(object sender, ImageClickEventArgs e)
        {
            btnExportToExcel.CommandArgument = "EditEmpNo";
            SetGridCaption(lblMonth.Text, EditEmpNo.SelectedItem.Text);
            GrdShowDataFile.BindDataSource();
        }
        /// <summary>
        /// مشخص کردن کارت های مجوز قابل دسترس
        /// </summary>
        private void SetHdnCardsvales()
        {
            // Each card available to the logged-in user becomes "TITLE,CARD_NO,CARD_TYPE", entries
            // joined by '#'; GetAccessCards uses a different field order.
            var dt = WorkFlowsDatabase.Instance.Cards.GetTimeTypeByEmpNo(Mc.UserData.EmpNo);
            foreach (DataRow dr in dt.Rows)
            {
                //عنوان_مجوز,CardNo,نوع_درخواست
                HdnCards.Value = HdnCards.Value + dr["TITLE"] + "," + dr["CARD_NO"] + "," + dr["CARD_TYPE"] + "#";
            }
            // The trailing '#' is dropped; with no cards the value stays empty and BtnSave is
            // hidden.
            if (HdnCards.Value.Length > 1)
            {
                HdnCards.Value = HdnCards.Value.Remove(HdnCards.Value.Length - 1, 1);
                BtnSave.Visible = true;
            }
            else
                BtnSave.Visible = false;
        }
        /// <summary>
        /// Fills the supervisor's section list and the employee list for its first section.
        /// </summary>
        private void FillEditSectionsSupervisor()
        {
            var dt = WorkFlowsDatabase.Instance.EmployeeManagers.GetDataByManager(Mc.UserData.EmpNo, 6);
            // Adding the supervisor when absent also guarantees at least one section, so Items[0]
            // below exists.
            if (dt.Select("Emp_No=" + Mc.UserData.EmpNo).Length == 0)
            {
                var dr = dt.NewRow();
                dr["SEC_NO"] = Mc.UserData.SecNo;
                dr["SECTIONS"] = Mc.UserData.Section;
                dr["EmpInfo"] = Mc.UserData.EmpNo + "#" + Mc.UserData.GrpNo;
                dr["FullName"] = Mc.UserData.FullName;
                dt.Rows.Add(dr);
            }
            // ToTable with distinct true gives one item per section number and name pair.
            EditSectionsSupervisor.DataSource = dt.DefaultView.ToTable(true, new[] { "SEC_NO", "SECTIONS" });
            EditSectionsSupervisor.DataValueField = "SEC_NO";
            EditSectionsSupervisor.DataTextField = "SECTIONS";
            EditSectionsSupervisor.DataBind();
            dt.DefaultView.RowFilter = "SEC_NO=" + EditSectionsSupervisor.Items[0].Value;
            EditEmpNoSupervisor.DataSource = dt.DefaultView;
            EditEmpNoSupervisor.DataValueField = "EmpInfo";
            EditEmpNoSupervisor.DataTextField = "FullName";
            EditEmpNoSupervisor.DataBind();
        }

        /// <summary>
        /// Fills EditEmpNo with the given employee's subordinates and EditSections with their
        /// sections plus a leading "all" item.
        /// </summary>
        private void LoadEditSections(double empNo, string section, int secNo, int grpNo, string fullName)
        {
            var dt = WorkFlowsDatabase.Instance.Sections.GetSubsetEmployee(empNo);
            // With no subordinates, both lists keep their previous contents.
            if (dt == null || dt.Rows.Count < 1)
                return;
            if (dt.Select("Emp_No=" + empNo).Length == 0)
            {
                DataRow dr = dt.NewRow();
                dr["SEC_NO"] = secNo;
                dr["TITLE"] = section;
                dr["EmpInfo"] = empNo + "#" + grpNo;
                dr["FullName"] = empNo + " " + fullName;
                dt.Rows.Add(dr);
            }
            // EditEmpNo is bound from a copy taken before the "all" row is inserted, so that row
            // appears only in EditSections.
            EditEmpNo.DataSource = dt.DefaultView.ToTable();
            EditEmpNo.DataValueField = "EmpInfo";
            EditEmpNo.DataTextField = "FullName";
            EditEmpNo.DataBind();
            // Preselects the given employee by the "empNo#grpNo" value.
            if (Mc.UserData.EmpNo > 0)
                EditEmpNo.SelectedIndex = EditEmpNo.Items.IndexOf(EditEmpNo.Items.FindByValue(empNo + "#" + grpNo));

            // The "all" row is inserted at index 0 with section number 0, so it is the first
            // distinct section and matches the SelectedIndex > 0 test in
            // EditSections_SelectedIndexChanged.
            var dr1 = dt.NewRow();
            dr1["SEC_NO"] = 0;
            dr1["TITLE"] = "همه";
            dr1["EmpInfo"] = "";
            dr1["FullName"] = "همه";
            dt.Rows.InsertAt(dr1, 0);

            EditSections.DataSource = dt.DefaultView.ToTable(true, new[] { "SEC_NO", "TITLE" });
            EditSections.DataValueField = "SEC_NO";
            EditSections.DataTextField = "TITLE";
            EditSections.DataBind();
        }

        /// <summary>
        /// Queues a client jAlert call; the message is placed inside a single-quoted JavaScript
        /// string.
        /// </summary>
        public void ShowMessage(string msg)
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Key", "jAlert('" + msg + "', 'گردش کار');", true);
        }

        /// <summary>
        /// Download name from employee, year and month, e.g. employee 1234, year 1403, month 5
        /// gives "shd-1234-y1403-m5".
        /// </summary>
        public string FileName { get { return string.Format("shd-{0}-y{1}-m{2}", CurrentEmpNo, BtnPreviousMonth.CommandArgument, BtnNextMonth.CommandArgument); } }


        /// <summary>
        /// Sends the grid's rendered HTML as an .xls download, built the same way as the Word
        /// export.
        /// </summary>
        private void ExporttoExcel()
        {
            var attachment = "attachment; filename=" + FileName + ".xls";
            Response.ClearContent();
            Response.AddHeader("content-disposition", attachment);
            Response.ContentType = "application/ms-excel";

            StringWriter stringWrite = new StringWriter();
            HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
            HtmlForm frm = new HtmlForm();
            GrdShowDataFile.Parent.Controls.Add(frm);
            frm.Attributes["runat"] = "server";
            frm.Controls.Add(GrdShowDataFile);
            frm.RenderControl(htmlWrite);
            Response.Write(stringWrite.ToString());
            Response.End();
        }


        /// <summary>
        /// تولید جدول کارکرد از ورودی شماره پرسنلی و بازه تاریخی که معمولا ماه جاری شمسی می باشد
        /// </summary>
        private DataTable GetDataFile(out int maxCol)
        {
            // Reads the shown period, loads pending requests into DtNewInRightClick, then the day
            // rows; dates are passed as OLE Automation numbers.
            DateTime dtTo, dtFrom;
            GetDates(out dtTo, out dtFrom);
            DtNewInRightClick = WorkFlowsDatabase.Instance.Requests.GetNewInRightClick(CurrentEmpNo, dtFrom, dtTo);
            // Arguments are evaluated left to right, so CurrentEmpNo runs and sets _currentGrpNo
            // before that field is read.
            return WorkFlowsDatabase.Instance.DataFile.GetDataByEmpNo(CurrentEmpNo, dtFrom.ToOADate(), _currentGrpNo, dtTo.ToOADate(), out maxCol);
        }

        /// <summary>
        /// تبدیل و تخصیص تاریخ های  جاری فعلی و قبل از تاریخ فعلی طبق کد گروه فعال و ثبت شده در پرمترها ، بر روی دو پارامتر تاریخ شروع و پایان 
        /// </summary>
        /// <param name="toDate"></param>
        /// <param name="fromDate"></param>
        private void GetDates(out DateTime toDate, out DateTime fromDate)
        {
            // The shown month and year come from the two buttons' command arguments.
            var  monthNo = Convert.ToInt32(BtnNextMonth.CommandArgument);
            var yearNo = Convert.ToInt32(BtnPreviousMonth.CommandArgument);
            GetDates(monthNo, yearNo, out toDate, out fromDate);
        }
        
        /// <summary>
        /// Turns a month and year into a pay period that depends on Parmfile.StartDay.
        /// </summary>
        private void GetDates( int monthNo, int yearNo, out DateTime toDate, out DateTime fromDate)
        {
            //حتما در فایل پرمتر باید تاریخ شروع حسابداری طبق پرمتر فوق چک شود
            if (Mc.Parmfile.StartDay <= 1)
            {
                //19 مرداد تا 18 شهریور
                fromDate = new PersianDateTime(yearNo, monthNo, Mc.Parmfile.StartDay).ToDateTime();
                // With StartDay 1, month 12 of 1403 runs from 1403/12/01 to the day before
                // 1404/01/01; other months end the day before the next month's start.
                if (monthNo == 12)
                    toDate = new PersianDateTime(yearNo + 1, 1, Mc.Parmfile.StartDay).ToDateTime().AddDays(-1);
                else
                    toDate = new PersianDateTime(yearNo, monthNo + 1, Mc.Parmfile.StartDay).ToDateTime().AddDays(-1);
            }
            else
            {
                // With a larger StartDay the period ends in the named month: StartDay 26, month 2
                // gives 1/26 to 2/25, and month 1 gives the previous year's 12/26 to 1/25.
                if (monthNo == 1)    //26 اسفند تا 25 فروردین
                    fromDate = new PersianDateTime(yearNo - 1, 12, Mc.Parmfile.StartDay).ToDateTime();
                else //27 فروردین تا 26 اردیبهشت
                    fromDate = new PersianDateTime(yearNo, monthNo - 1, Mc.Parmfile.StartDay).ToDateTime();
                toDate = new PersianDateTime(yearNo, monthNo,  Mc.Parmfile.StartDay - 1).ToDateTime();
                
            }
        }

        /// <summary>
        /// Rebuilds the columns when their count differs from maxCol + 3: day name, date, maxCol
        /// slot columns DF1 to DFmaxCol, then DayStatus and DayType last, where RowDataBound
        /// expects them.
        /// </summary>
        private void GenerateCol(int maxCol)
        {
            if (GrdShowDataFile.Columns.Count != maxCol + 3)
            {
                GrdShowDataFile.Columns.Clear();
                BoundField _bfield = new BoundField();
                _bfield.DataField = "DayName";
                _bfield.HeaderText = " ";
                _bfield.ItemStyle.Width = 50;
                _bfield.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
                GrdShowDataFile.Columns.Add(_bfield);

                _bfield = new BoundField();
                _bfield.DataField = "ShamsiDayNo";
                _bfield.HeaderText = "تاریخ";
                _bfield.ItemStyle.Width = 50;
                _bfield.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
                GrdShowDataFile.Columns.Add(_bfield);

                for (var i = 1; i <= maxCol; i++)
                {
                    _bfield = new BoundField();
                    _bfield.DataField = "DF" + i;
                    _bfield.HeaderText = i.ToString();
                    _bfield.ItemStyle.Width = 40;
                    _bfield.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
                    GrdShowDataFile.Columns.Add(_bfield);
                }

                _bfield = new BoundField();
                _bfield.DataField = "DayStatus";
                _bfield.HeaderText = "- -";
                _bfield.ItemStyle.Width = 130;
                GrdShowDataFile.Columns.Add(_bfield);

                _bfield = new BoundField();
                _bfield.DataField = "DayType";
                _bfield.HeaderText = "شیفت";
                _bfield.ItemStyle.Width = 75;
                GrdShowDataFile.Columns.Add(_bfield);
            }
        }
        /// <summary>
        /// Clears the pending entries both in the hidden field and, through ClearData, on the
        /// client.
        /// </summary>
        private void ResetHdnValues()
        {
            HdnValues.Value = string.Empty;
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "ResetHdnValues", "ClearData();", true);
        }
        /// <summary>
        /// Counts what clashes with a new request: first existing hourly requests in the span, and
        /// when there are none, clock entries around it whose STATUS lies between 1 and 99;
        /// BtnSave_Click treats any nonzero count as overlap.
        /// </summary>
        private static int OverLapTime(double empno, DateTime sdate, short startTime, short endTime)
        {

            var countnotinTable = WorkFlowsDatabase.Instance.Requests.RequestsHourlyIsExist(sdate, empno, startTime, endTime, 0).NullTrueCount;
            if (countnotinTable > 0)
                return countnotinTable;
            //بازه ورود و خروج محاسبه میشود
            DataTable dtResult = WorkFlowsDatabase.Instance.DataFile.GetDataByDateAndAroundTime(empno, sdate.ToOADate(), startTime, endTime);
            return dtResult.Select("STATUS>0 AND STATUS<100").Length;
        }
        /// <summary>
        /// Fills the list of managers the user may act for, each with the value
        /// "empNo#grpNo#secNo#section" that the section and manager handlers split.
        /// </summary>
        private void FillEditManagers()
        {
            var dt = WorkFlowsDatabase.Instance.Employee.GetAccessManager(Mc.UserData.EmpNo, 11);
            // With no such managers the row is hidden and the list left as it was.
            if (dt == null || dt.Rows.Count < 1)
            {
                trAccessManagers.Visible = false;
                return;
            }
            if (Mc.UserData.EmpNo > 0)
            {
                // The user is inserted at the top when not already listed, so they can switch back
                // to themselves.
                if (dt.Select("EmpManager=" + Mc.UserData.EmpNo).Length == 0)
                {
                    DataRow dr = dt.NewRow();
                    dr["EmpManager"] = Mc.UserData.EmpNo;
                    dr["empInfo"] = Mc.UserData.EmpNo + "#" + Mc.UserData.GrpNo + "#" + Mc.UserData.SecNo + "#" + Mc.UserData.Section;
                    dr["FullName"] = Mc.UserData.FullName;
                    dt.Rows.InsertAt(dr, 0);
                }
            }
            EditManagers.DataSource = dt;
            EditManagers.DataValueField = "empInfo";
            EditManagers.DataTextField = "FullName";
            EditManagers.DataBind();
        }

        /// <summary>
        /// Page method returning the cards of a given employee as "TITLE,CARD_TYPE,CARD_NO" entries
        /// joined by '#'.
        /// </summary>
        [WebMethod]
        public static string GetAccessCards(string curEmpNo)
        {
            try
            {
                var dt = WorkFlowsDatabase.Instance.Cards.GetTimeTypeByEmpNo(Convert.ToDouble(curEmpNo));
                string accessCards = string.Empty;
                foreach (DataRow dr in dt.Rows)
                    accessCards += string.Format("{0},{1},{2}#", dr["TITLE"], dr["CARD_TYPE"], dr["CARD_NO"]);
                // With no cards the string is empty and Remove throws, which the catch below turns
                // into an empty result, as it does for any other failure.
                accessCards = accessCards.Remove(accessCards.Length - 1, 1);
                return accessCards;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
