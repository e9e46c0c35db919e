/*
 * Lists a manager's work-flow requests in a grid, filtered by the status code in the RS
 * query-string value, and lets the user accept, reject or move up checked rows in bulk. On first
 * load Page_Load fills the operation list, sets the status title and date range, builds a filter
 * and binds the grid. GrdList_DataSourceRequested supplies the rows, and GrdList_RowDataBound
 * styles each row and tallies three request kinds into view-state counters. GrdList_DataBound then
 * turns those counters and database totals into the statistics table. Popups for one request's
 * decision or flow are user controls rebuilt on every postback from the posted source, and a month
 * selector keeps the month in BtnNextMonth.CommandArgument and the year in
 * BtnPreviousMonth.CommandArgument to drive the section overtime display.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Drawing;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.Tools;
using ZENMEFEN.Tools.Tools;
using System.Configuration;
using Image = System.Web.UI.WebControls.Image;


namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public partial class RequestsList : BaseUC
    {

        #region Properties & Configuration
        /// <summary>
        /// Status code read from the RS query-string value. A missing or empty value gives 0, and a
        /// non-numeric value makes Convert.ToInt32 throw. Codes 0 to 6 choose the title, the grid
        /// filter, the visible checkbox column and the data source elsewhere in this class.
        /// </summary>
        private int RequestStatus
        {
            get
            {
                if (string.IsNullOrEmpty(Request.QueryString["RS"]))
                {
                    return 0;
                }
                return Convert.ToInt32(Request.QueryString["RS"]);
            }
        }

        /// <summary>
        /// Count of rows whose status image marks the first request kind in GrdList_RowDataBound.
        /// It lives in view state so FillStatistic can still read it on a later postback that does
        /// not rebind, such as the today checkbox.
        /// </summary>
        private int ReqNormalCnt
        {
			get { return Convert.ToInt32(ViewState["ReqNormalCnt"]); }
			set { ViewState["ReqNormalCnt"] = value; }
        }
        /// <summary>
        /// Same view-state counter pattern, for the request kind that gets the move-up icon.
        /// </summary>
        private int ReqMoveUpCnt
        {
			get { return Convert.ToInt32(ViewState["ReqMoveUpCnt"]); }
			set { ViewState["ReqMoveUpCnt"] = value; }
        }
        /// <summary>
        /// Same view-state counter pattern, for the request kind that gets the substitute icon.
        /// </summary>
        private int ReqOhterCnt
        {
			get { return Convert.ToInt32(ViewState["ReqOhterCnt"]); }
			set { ViewState["ReqOhterCnt"] = value; }
        }

        /// <summary>
        /// Target employee number that BtnMoveUp_Click works out for each checked row; it is
        /// overwritten for every row.
        /// </summary>
        public double MoveToEmpNo { get; set; }

        /// <summary>
        /// Comma-separated request IDs kept as an attribute of the grid, so the list travels with
        /// the grid's view state across postbacks. SearchWithOperationStatus puts it into an "in
        /// (...)" clause only while chbShowRemoveByPwkara is ticked.
        /// </summary>
        public string RequestRemovedByPwkara
        {
            get
            {
                return GrdList.Attributes["RequestRemovedByPwkara"];
            }
            set
            {
                GrdList.Attributes["RequestRemovedByPwkara"] = value;
            }
        }
        #endregion
        #region Events

        /// <summary>
        /// The setup block runs on the first request only. The dynamic popup controls are rebuilt
        /// on every request, postbacks included, so they exist again when their posted events are
        /// processed.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The counters are seeded before SearchWithOperationStatus binds the grid, because
                // binding runs the row handler that increments them.
                ViewState.Add("ReqOhterCnt", 0);
                ViewState.Add("ReqMoveUpCnt", 0);
                ViewState.Add("ReqNormalCnt", 0);
                // Must run before the search, which reads EditOperation.SelectedItem to decide on
                // an operation clause.
                FillEditOperation();
                // GetStatusTitle also sets the two date pickers, and the data source request reads
                // those pickers during the bind that follows.
                lblStatus.Text = GetStatusTitle();
                RequestRemovedByPwkara = "";
                SearchWithOperationStatus(false);
                PnlprogrammaticPopup.Attributes["style"] = "display:none";
                Pnl_Container.Attributes["style"] = "display:none";
                // The month goes into BtnNextMonth's argument and the year into
                // BtnPreviousMonth's. Every month-selector method reads them this way round.
                BtnNextMonth.CommandArgument = ShDate.CurrentMonth().ToString();
                BtnPreviousMonth.CommandArgument = ShDate.CurrentYear().ToString();
                SetLimitOverTimeForSection();
            }
            AddAndRemoveDynamicControls();
        }

        /// <summary>
        /// Rebuilds at most one popup user control in PH_Container, chosen by whatever control
        /// caused the postback. When the source is an ImageButton with a CommandArgument, that
        /// argument becomes RequestID, and the control's short ID replaces the raw posted string as
        /// the key that is matched.
        /// </summary>
        private void AddAndRemoveDynamicControls()
        {
            string param;
            Control control = GetPostBackControl(out param);
            // Nothing names a postback source, so the current controls are left untouched.
            if (string.IsNullOrEmpty(param))
            {
                return;
            }
            if (control != null && !string.IsNullOrEmpty(control.ID))
            {
                var imagebutton = control as ImageButton;
                if (imagebutton != null)
                {
                    if (!string.IsNullOrEmpty(imagebutton.CommandArgument))
                    {
                        // Convert.ToInt32 throws if the argument is not numeric.
                        RequestID = Convert.ToInt32(imagebutton.CommandArgument);
                    }
                }
                // From here param is the short ID, for example "BtnOk", not the full unique ID.
                param = control.ID;
            }
            // Clearing first means any identified postback drops an earlier popup unless one of
            // the branches below adds it back.
            PH_Container.Controls.Clear();
            // Matches either the grid button that opens the decision popup or a later postback
            // from inside that popup. For request 42, a target such as
            // "...$ucShowRequestForDecision42$btnClose" contains "ucShowRequestForDecision42".
            if (param == "BtnOk" || param.Contains("ucShowRequestForDecision" + RequestID))
            {
                var uc = (ShowRequestForDecision)LoadControl("~/Employee/UC/ShowRequestForDecision.ascx");
                // The ID is built from RequestID so the child gets the same ID on every rebuild
                // and its posted events can find it again.
                uc.ID = "ucShowRequestForDecision" + RequestID;
                uc.CancelUserControl += new EventHandler(child_CancelUserControl);
                uc.RequestID = RequestID;
                PH_Container.Controls.Add(uc);
                // Passes true when the posting control's name contains "btnclose" in any letter
                // case.
                uc.SettingControl(param.ToLower().Contains("btnclose"));
                return;
            }
            // Same rule as the decision popup, for the flow popup: its button or any postback from
            // inside a child whose ID holds the same RequestID.
            if (param == "BtnFlow" || param.Contains("ucShowFlow" + RequestID))
            {
                var uc = (ShowFlow)LoadControl("~/Employee/UC/ShowFlow.ascx");
                uc.ID = "ucShowFlow" + RequestID;
                uc.CancelUserControl += new EventHandler(child_CancelUserControl);
                uc.RequestID = RequestID;
                PH_Container.Controls.Add(uc);
                uc.CreateFlow(RequestID);
            }
        }

        /// <summary>
        /// Handles the popups' cancel event and then hides the container panel and removes the
        /// child. A Button sender causes a rebind unless its ID is "btnClose"; any other sender
        /// causes a rebind only when its ToString() is "OK".
        /// </summary>
        private void child_CancelUserControl(object sender, EventArgs e)
        {
            if (sender is Button)
            {
                if (!(sender as Button).ID.Equals("btnClose"))
                {
                    GrdList.BindDataSource();
                }
            }
            else if (sender.ToString().Equals("OK"))
            {
                GrdList.BindDataSource();
            }

            Pnl_Container.Attributes["style"] = "display:none";
            PH_Container.Controls.Clear();
        }

        /// <summary>
        /// Finds the control that caused the postback, trying three sources in turn. First the
        /// __EVENTTARGET field, then the ctl00$ScriptManager1 field, then each form key, keeping
        /// only a match that is an ImageButton. expression returns the string last read or tried,
        /// which can be null or empty when nothing was found. A lookup that throws gives null.
        /// </summary>
        public Control GetPostBackControl(out string expression)
        {
            expression = Page.Request.Params.Get("__EVENTTARGET");
            if (expression != null & expression != string.Empty)
            {
                return Page.FindControl(expression);
            }
            expression = Page.Request.Params.Get("ctl00$ScriptManager1");
            if (expression != null & expression != string.Empty)
            {
                // An asynchronous postback posts "panelId|controlId", so the part after the last
                // "|" names the control.
                var split = expression.Split('|');
                return Page.FindControl(split.Last());
            }
            try
            {
                var controlEnumerator = Page.Request.Form.GetEnumerator();
                while (controlEnumerator.MoveNext())
                {
                    if (controlEnumerator.Current != null)
                    {
                        // Image buttons post their clicks as "name.x" and "name.y" keys instead of
                        // filling __EVENTTARGET. Stripping ".x" for BtnOk and BtnFlow turns a key
                        // such as "...$ctl02$BtnOk.x" back into the button's unique ID.
                        expression = controlEnumerator.Current.ToString().Replace("$BtnOk.x", "$BtnOk").Replace("$BtnFlow.x", "$BtnFlow");
                        Control control = Page.FindControl(expression);
                        if (control is ImageButton)
                        {
                            return control;
                        }
                    }
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        #region Utilities

        /// <summary>
        /// Returns the title for RequestStatus and also sets the default date range on the pickers:
        /// from Mc.StartDate to six months from now. Status 3 instead gets the year that ends the
        /// day before Mc.StartDate. With no Mc.StartDate it returns an empty string and leaves the
        /// pickers unset. Codes outside 0 to 6 get an empty title but keep the default range.
        /// </summary>
        private string GetStatusTitle()
        {
            if (!Mc.StartDate.HasValue)
            {
                return "";
            }
            EditFromDate.DateSelect = ShDate.DateToStr(Mc.StartDate.Value);
            EditToDate.DateSelect = ShDate.DateToStr(DateTime.Now.AddMonths(6));
            switch (RequestStatus)
            {
                case 0:
                    return "درخواست های بررسی نشده";
                case 1:
                    return "درخواست های تایید شده";
                case 2:
                    return "درخواست های رد شده";
                case 3:
                    // The order matters: the end is set first, then the start, both relative to
                    // Mc.StartDate, giving one year back up to the day before it.
                    EditToDate.DateSelect = ShDate.DateToStr(Mc.StartDate.Value.AddDays(-1));
                    EditFromDate.DateSelect = ShDate.DateToStr(Mc.StartDate.Value.AddYears(-1));
                    return "درخواستهای تاریخ گذشته";
                case 4:
                    return "درخواست های ارجاع داده شده";
                case 5:
                    return "درخواست های ابطال";
                case 6:
                    return "درخواست های اظهار نظر شده";
            }
            return string.Empty;
        }

        /// <summary>
        /// Binds the operation dropdown to the operation types, with an extra first row of value 0.
        /// SearchWithOperationStatus treats that value as "no operation clause". The row filter
        /// leaves OperationsID 6 out of the list.
        /// </summary>
        private void FillEditOperation()
        {
            var dt = WorkFlowsDatabase.Instance.OperationTypes.OperationTypesGetData();
            var newdr = dt.NewRow();
            newdr["OperationsID"] = 0;
            newdr["NAME"] = "نمایش همه";
            dt.Rows.InsertAt(newdr, 0);
            dt.DefaultView.RowFilter = "OperationsID<>6";
            EditOperation.DataSource = dt.DefaultView;
            EditOperation.DataTextField = "NAME";
            EditOperation.DataValueField = "OperationsID";
            EditOperation.DataBind();

        }
        /// <summary>
        /// Builds a DataView filter clause that matches the typed text against the employee name
        /// through UtilitiesTools, or as a substring of the employee number or request ID converted
        /// to strings. Single quotes are doubled for the two LIKE clauses, so O'Neil becomes
        /// O''Neil and stays inside the quoted literal.
        /// </summary>
        private string GetSearchEmployeStr()
        {
            var empInfo = EditEmpInfo.Text.Replace("'", "''");
            return "((" + UtilitiesTools.GetFarsiAlternatesFiletr(EditEmpInfo.Text, "like", "EmployeeName", typeof(string)) + " ) OR (Convert(Emp_No,System.String) like '%" + empInfo + "%') OR (Convert(RequestsID,System.String) like '%" + empInfo + "%'))";
        }

        /// <summary>
        /// Builds the grid's filter from the status, operation, removed-by list and section, and
        /// sets which columns show. When isFullSearch is true it also adds the date range and
        /// employee text. Each clause is joined with " and " only when something precedes it. The
        /// result is stored both as a grid attribute and in FilterExpression before the grid is
        /// rebound.
        /// </summary>
        private void SearchWithOperationStatus(bool isFullSearch)
        {
            string filterExpression = "";
            // Status 0 keeps only undecided rows, and status 5 keeps only approved rows in the
            // revoking state. Both keep checkbox column 0 visible for the bulk actions. The other
            // statuses add no status clause here and hide that column.
            switch (RequestStatus)//search by status
            {
                case 0:
                    filterExpression += "IsFinalApproved IS NULL";
                    GrdList.Columns[0].Visible = true;
                    break;
                case 1:
                    filterExpression += "IsFinalApproved = True";
                    GrdList.Columns[0].Visible = false;
                    break;
                case 2:
                    filterExpression += "IsFinalApproved = False";
                    GrdList.Columns[0].Visible = false;
                    break;
                case 3:

                    GrdList.Columns[0].Visible = false;
                    break;
                case 4:
                    GrdList.Columns[0].Visible = false;
                    break;
                case 5:
                    filterExpression += "IsFinalApproved = True AND AcceptCode=" + (short)AcceptCodeEnum.OnRevoking;
                    GrdList.Columns[0].Visible = true;
                    break;
                case 6:
                    GrdList.Columns[0].Visible = false;
                    break;
            }

            GrdList.Columns[9].Visible = true;

            // The bulk action cell follows column 0, so the action buttons appear only when rows
            // can be checked.
            tdAction.Visible = GrdList.Columns[0].Visible;
            if (EditOperation.SelectedItem != null && EditOperation.SelectedValue != "0")
            {
                if (!filterExpression.Equals(""))
                {
                    filterExpression += " and ";
                }
                filterExpression += "OperationsID=" + EditOperation.SelectedValue;
            }

            // The list is filled by chbShowRemoveByPwkara_CheckedChanged. An empty list adds no
            // clause at all rather than an empty "in ()".
            if (chbShowRemoveByPwkara.Checked && !string.IsNullOrEmpty(RequestRemovedByPwkara))
            {
                if (!filterExpression.Equals(""))
                {
                    filterExpression += " and ";
                }
                filterExpression += "RequestsID in (" + RequestRemovedByPwkara + ")";
            }

            // "All" is the first item that GrdList_DataSourceRequested inserts, and "0" is also
            // treated as no section.
            if (EditSections.SelectedItem != null && !EditSections.SelectedValue.Equals("All") && EditSections.SelectedValue != "0")
            {
                if (!filterExpression.Equals(""))
                {
                    filterExpression += " and ";
                }
                filterExpression += "EmpSecNo=" + EditSections.SelectedValue;
            }

            if (isFullSearch)//search parameters
            {
                if (EditFromDate.IsValid && !string.IsNullOrEmpty(EditFromDate.DateSelect))
                {
                    if (!filterExpression.Equals(""))
                    {
                        filterExpression += " and ";
                    }
                    filterExpression += "StartDate >='" + EditFromDate.DateSelect + "'";
                }
                if (EditToDate.IsValid && !string.IsNullOrEmpty(EditToDate.DateSelect))
                {
                    if (!filterExpression.Equals(""))
                    {
                        filterExpression += " and ";
                    }
                    // The upper bound is the chosen date moved 12 hours later and then formatted,
                    // unlike the lower bound, which uses the picker text as it is.
                    filterExpression += "StartDate <='" + ShDate.DateToStr(EditToDate.Date.AddHours(12), true) + "'";
                }
                if (!string.IsNullOrEmpty(EditEmpInfo.Text))
                {
                    if (!filterExpression.Equals(""))
                    {
                        filterExpression += " and ";
                    }
                    filterExpression += GetSearchEmployeStr();
                }
            }
            GrdList.Attributes["FilterExpression"] = filterExpression;
            GrdList.FilterExpression = filterExpression;
            GrdList.BindDataSource();
        }
        #endregion

        /// <summary>
        /// Only shows the container. The decision control itself was already added by
        /// AddAndRemoveDynamicControls during Page_Load of this same postback.
        /// </summary>
        protected void BtnOk_Click(object sender, EventArgs e)
        {
            Pnl_Container.Attributes["style"] = "display:inline";
        }

        /// <summary>
        /// Supplies the grid's rows and resets the three counters before the rows are bound. Status
        /// 6 reads reviews for the current employee over the picker range. Other statuses need
        /// Mc.StartDate and otherwise leave the source null. The section dropdown is then rebuilt
        /// from the distinct sections in the result, and the previous choice is restored.
        /// </summary>
        protected void GrdList_DataSourceRequested(out DataTable dataSource)
        {
            dataSource = null;
            // Reset here because the row handler recounts on every bind. Since the counters live
            // in view state, they would otherwise keep growing across rebinds.
            ReqNormalCnt = 0;
            ReqMoveUpCnt = 0;
            ReqOhterCnt = 0;
            if (RequestStatus == 6)//بررسی شده توسط مدیر
            {
                dataSource = WorkFlowsDatabase.Instance.Requests.GetReviews(Mc.UserData.EmpNo, EditFromDate.Date.AddHours(12), EditToDate.Date.AddHours(12));
            }

            else if (Mc.StartDate != null)
            {
                DateTime sDate, eDate;
                // Status 3 ends the range the day before Mc.StartDate. An earlier picker end date
                // wins; otherwise the picker is moved back to show the cap.
                if (RequestStatus == 3)//تاریخ گذشته
                {
                    sDate = EditFromDate.Date;
                    eDate = Mc.StartDate.Value.AddDays(-1);
                    if (EditToDate.Date < eDate)
                    {
                        eDate = EditToDate.Date;
                    }
                    else
                    {
                        EditToDate.DateSelect = ShDate.DateToStr(eDate);
                    }
                }
                else
                {
                    // Other statuses never start before Mc.StartDate. A later picker date wins;
                    // otherwise the picker is reset. For example, a picker set a month before the
                    // start is pulled up to the start.
                    sDate = Mc.StartDate.Value;
                    if (EditFromDate.Date > sDate)
                    {
                        sDate = EditFromDate.Date;
                    }
                    else
                    {
                        EditFromDate.DateSelect = ShDate.DateToStr(sDate);
                    }
                    eDate = EditToDate.Date;
                }

                // Status 1 maps to Accepted, 2 to Rejected, 3 and above to NoneStatus, and 0
                // leaves the value null.
                WfAccessViewType? statusAccess = null;
                switch (RequestStatus)
                {
                    case 1://تائيد شده
                        statusAccess = WfAccessViewType.Accepted;
                        break;
                    case 2://در دست بررسی و رد شده
                        statusAccess = WfAccessViewType.Rejected;
                        break;
                    default:
                        if (RequestStatus > 2)
                            statusAccess = WfAccessViewType.NoneStatus;//بدون هیچ وضعیتی
                        break;
                }

                if (RequestStatus == 4)
                {
                    // Status 4 ignores the picker range and passes a fixed date instead.
                    dataSource = WorkFlowsDatabase.Instance.Requests.GetMoveUpByManagerEmpNo(Mc.UserData.EmpNo, new DateTime(1900, 1, 1));
                }
                else
                {
                    dataSource = WorkFlowsDatabase.Instance.Requests.GetByManagerEmpNo(Mc.UserData.EmpNo, sDate.Date, eDate, statusAccess);
                }
            }

            // The selection is captured before rebinding. IndexOf finds it again among the new
            // items by text and value, or gives -1 when that section is no longer present.
            var val = EditSections.SelectedItem;
            if (dataSource != null)
            {
                // ToTable(true, ...) keeps one row per distinct pair of section number and title.
                // With a null source, the data source is not replaced before binding.
                EditSections.DataSource = dataSource.DefaultView.ToTable(true, "EmpSecNo", "EmpSecTitle");
            }
            EditSections.DataTextField = "EmpSecTitle";
            EditSections.DataValueField = "EmpSecNo";
            EditSections.DataBind();
            // "All" is inserted after binding so it stays first on every rebuild.
            EditSections.Items.Insert(0, new ListItem("همه", "All"));
            EditSections.SelectedIndex = val != null ? EditSections.Items.IndexOf(val) : 0;
        }

        /// <summary>
        /// Formats data rows that have more than six cells and counts request kinds. Type 100 rows
        /// with DurationOrg 9 or 10 turn green, and those with 17 or 26 turn red, each with a
        /// tooltip on cell 4. Cells 5 and 6 are forced left-to-right, and cell 6's tooltip becomes
        /// the weekday name of StartDate.
        /// </summary>
        protected void GrdList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                if (e.Row.DataItem != null)
                {
                    if (e.Row.Cells.Count > 6)
                    {
                        var drowview = e.Row.DataItem as DataRowView;
                        if (drowview != null && drowview["Type"].ToString() == "100")
                        {
                            if ("9,10".Split(',').Contains(drowview["DurationOrg"].ToString()))
                            {
                                e.Row.ForeColor = Color.Green;
                                e.Row.Cells[4].ToolTip = "ماموریت ساعتی";
                            }
                            else if ("17,26".Split(',').Contains(drowview["DurationOrg"].ToString()))
                            {
                                e.Row.ForeColor = Color.Red;
                                e.Row.Cells[4].ToolTip = "مرخصی ساعتی";
                            }
                        }
                        e.Row.Cells[5].Attributes.Add("dir", "ltr");
                        e.Row.Cells[6].Attributes.Add("dir", "ltr");
                        // The tooltip keeps the full trimmed text. A 12-character value, for
                        // example, is shown as its first 8 characters followed by "...".
                        e.Row.Cells[7].ToolTip = e.Row.Cells[7].Text.Trim();
                        if (e.Row.Cells[7].Text.Length > 8)
                        {
                            e.Row.Cells[7].Text = e.Row.Cells[7].Text.Substring(0, 8) + "...";
                        }
                        // The tooltip on column 11's image names one of three request kinds. Each
                        // match increments one counter and sets a matching icon; any other tooltip
                        // changes nothing.
                        if (GrdList.Columns[11].Visible)
                        {
                            if (e.Row.Cells[11].Controls[1] is Image image)
                            {
                                switch (image.ToolTip)
                                {
                                    case "عادي":
                                        ReqNormalCnt++;
                                        image.ImageUrl = "~/images/requestStatus/Normal.png";
                                        break;
                                    case "جانشين يا کارتابل خاص":
                                        ReqOhterCnt++;
                                        image.ImageUrl = "~/images/requestStatus/Subtitle.png";
                                        break;
                                    case "ارجاع شده":
                                        ReqMoveUpCnt++;
                                        image.ImageUrl = "~/images/requestStatus/Moveup.png";
                                        break;
                                }
                            }
                        }

                        e.Row.Cells[6].ToolTip = ShDate.DayName(ShDate.DayOfWeek(ShDate.StrToDate(drowview["StartDate"].ToString())));


                        // With column 13 hidden, the parallel icon step is skipped. It is the last
                        // step, so nothing else is lost.
                        if (!GrdList.Columns[13].Visible)
                        {
                            return;
                        }
                        // For rows that need parallel approval, a ParallelCount above zero gets
                        // the reject icon, and zero or less gets the accept icon.
                        if (drowview != null && Convert.ToInt32(drowview["NeedParallelCount"]) > 0)
                        {
                            if (Convert.ToInt32(drowview["ParallelCount"]) > 0)
                            {
                                if (e.Row.Cells[13].Controls[1] is Image imageIsParallel)
                                {
                                    imageIsParallel.ImageUrl = "~/images/ParallelReject.png";
                                }
                            }
                            else
                            {
                                if (e.Row.Cells[13].Controls[1] is Image imageIsParallel)
                                {
                                    imageIsParallel.ImageUrl = "~/images/ParallelAccept.png";
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The only path that adds the date range and employee text to the filter.
        /// </summary>
        protected void BtnSearchEmp_Click(object sender, ImageClickEventArgs e)
        {
            SearchWithOperationStatus(true);
        }

        /// <summary>
        /// An operation change rebuilds the filter without the date and text clauses.
        /// </summary>
        protected void EditOperation_SelectedIndexChanged(object sender, EventArgs e)
        {
            SearchWithOperationStatus(false);
        }

        /// <summary>
        /// Saves each checked row through SaveToPwKara, counting failures and collecting error
        /// strings. It then shows a summary in the popup list and rebinds the grid. Rows are
        /// processed in order of the text of cells 6 and then 5, compared as strings.
        /// </summary>
        protected void BtnAccept_Click(object sender, ImageClickEventArgs e)
        {
            IList lstError = new ArrayList();
            int unsuccess = 0;


            var query = (from GridViewRow msgRow in GrdList.Rows
                         where ((CheckBox)msgRow.Cells[0].Controls[1]).Checked
                         orderby msgRow.Cells[6].Text, msgRow.Cells[5].Text
                         select msgRow);
            foreach (var gridViewRow in query.ToList())
            {
                if (gridViewRow.Cells[10].Controls[1] is ImageButton image)
                {
                    // The request ID is the part after the first ":" of the image button's
                    // tooltip, so "No: 42" gives 42. A tooltip without ":" throws.
                    int reqid = Convert.ToInt32(image.ToolTip.Split(':')[1].Trim());
                    RequestRow rr = WorkFlowsDatabase.Instance.Requests.GetDataById(reqid);
                    string kaferr = string.Empty;
                    bool flag = WorkFlowsDatabase.Instance.Requests.SaveToPwKara(rr, Mc.UserData.EmpNo, Mc.UserPassword, ref kaferr, Mc.Parmfile.RegisterTolerance);

                    if (!flag)
                    {
                        unsuccess++;
                    }
                    if (!string.IsNullOrEmpty(kaferr))
                    {
                        lstError.Add(kaferr);
                    }
                }

            }
            BL_Err.Items.Clear();
            if (unsuccess > 0)
            {
                // The success figure is the number of checked rows minus failures. For example, 5
                // checked with 2 failed shows 3 and 2.
                BL_Err.Items.Add("تعداد موفق: " + (query.Count() - unsuccess) + "  ---  تعداد ناموفق: " + unsuccess);
            }
            else
            {
                BL_Err.Items.Add("تمامی مجوزهای انتخابی با موفقیت ثبت شد.");
            }
            foreach (string s in lstError)
            {
                // Each error string is read as "requestId#message", and the first two
                // "#"-separated parts are shown.
                BL_Err.Items.Add("درخواست شماره " + s.Split('#')[0] + " -- " + s.Split('#')[1]);
            }

            PnlprogrammaticPopup.Attributes["style"] = "display:inline";
            GrdList.BindDataSource();
        }

        /// <summary>
        /// Rejects each checked row. A request in the revoking state is passed to AcceptRequest
        /// with true and the RejectRevoke code; any other request is passed with false and code 0.
        /// A summary is then shown and the grid is rebound.
        /// </summary>
        protected void BtnReject_Click(object sender, ImageClickEventArgs e)
        {
            bool flag;
            int cnt = 0;
            int unsuccess = 0;
            foreach (GridViewRow msgRow in GrdList.Rows)
            {
                if (((CheckBox)msgRow.Cells[0].Controls[1]).Checked)
                {
                    // cnt counts checked rows even when cell 10 has no request button, and the
                    // success figure is cnt minus failures.
                    cnt++;
                    if (msgRow.Cells[10].Controls[1] is ImageButton imgButton)
                    {
                        int reqid = Convert.ToInt32(imgButton.ToolTip.Split(':')[1].Trim());
                        RequestRow rr = WorkFlowsDatabase.Instance.Requests.GetDataById(reqid);
                        if (rr.AcceptCode == (short)AcceptCodeEnum.OnRevoking)
                        {
                            flag = WorkFlowsDatabase.Instance.Requests.AcceptRequest(true, Mc.UserData.EmpNo, rr.RequestsId, "", (short)AcceptCodeEnum.RejectRevoke);
                        }
                        else
                        {
                            flag = WorkFlowsDatabase.Instance.Requests.AcceptRequest(false, Mc.UserData.EmpNo, reqid, "", 0);
                        }
                        if (!flag)
                        {
                            unsuccess++;
                        }
                    }
                }
            }
            BL_Err.Items.Clear();
            if (unsuccess > 0)
            {
                BL_Err.Items.Add(unsuccess + " مجوز انتخابی ناموفق رد شد.");
                BL_Err.Items.Add(((cnt - unsuccess) + " مجوز انتخابی با موفقیت رد شد."));
            }
            else
            {
                BL_Err.Items.Add("تمامی مجوزهای انتخابی با موفقیت رد شد.");
            }
            PnlprogrammaticPopup.Attributes["style"] = "display:inline";
            GrdList.BindDataSource();
        }

        /// <summary>
        /// Moves each checked request to a higher manager. A request in the revoking state, or one
        /// whose resolved target is its current holder, counts as a failure. A conferment record
        /// for the target, action and section replaces the target with its EMP_NO. A successful
        /// MoveUp is logged with the old and new holder and sections.
        /// </summary>
        protected void BtnMoveUp_Click(object sender, ImageClickEventArgs e)
        {
            int cnt = 0, unsuccess = 0;
            foreach (GridViewRow msgRow in GrdList.Rows)
            {
                if (((CheckBox)msgRow.Cells[0].Controls[1]).Checked)
                {
                    cnt++;
                    if (msgRow.Cells[10].Controls[1] is ImageButton imgButton)
                    {
                        int reqid = Convert.ToInt32(imgButton.ToolTip.Split(':')[1].Trim());
                        RequestRow rr = WorkFlowsDatabase.Instance.Requests.GetDataById(reqid);
                        // Rows whose request ID is below 1 are neither moved nor counted as
                        // failures.
                        if (rr.RequestsId >= 1)
                        {
                            if (rr.AcceptCode == (short)AcceptCodeEnum.OnRevoking)
                            {
                                unsuccess++;
                                continue;
                            }
                            int sectionNo = rr.CurSection;
                            // sectionNo is passed by ref and may change to the manager's section.
                            // That section is then used for the conferment lookup, the move and
                            // the log.
                            MoveToEmpNo = WorkFlowsDatabase.Instance.Sections.GetManagerOfSection(rr.CurEmpNo, ref sectionNo);
                            // Example: the holder is 100 in section 20, and the first lookup
                            // returns 150, still in section 20. A second lookup starts from 150,
                            // and its result and section replace the first.
                            if (rr.CurSection == sectionNo && MoveToEmpNo != rr.CurEmpNo)
                            {
                                MoveToEmpNo = WorkFlowsDatabase.Instance.Sections.GetManagerOfSection(MoveToEmpNo, ref sectionNo);
                            }
                            if (MoveToEmpNo == rr.CurEmpNo)
                            {
                                unsuccess++;
                                continue;
                            }
                            var isDay = rr.IsDay;
                            var drconf = WorkFlowsDatabase.Instance.Conferment.GetConferment(MoveToEmpNo, GetActionRequest(rr, isDay), Convert.ToInt32(sectionNo));
                            if (drconf != null)
                            {
                                MoveToEmpNo = Convert.ToDouble(drconf["EMP_NO"]);
                            }
                            // A target of 0 or less, or a false MoveUp result, skips the log
                            // without counting a failure.
                            if (MoveToEmpNo > 0 && WorkFlowsDatabase.Instance.Requests.MoveUp(MoveToEmpNo, sectionNo, reqid))
                            {
                                WorkFlowsDatabase.Instance.MoveUp.Insert(reqid, rr.CurEmpNo, MoveToEmpNo, (int)rr.Type, rr.CurSection, sectionNo);
                            }
                            continue;
                        }
                    }
                }
            }
            BL_Err.Items.Clear();
            if (unsuccess > 0)
            {
                BL_Err.Items.Add(unsuccess + " مجوز انتخابی ناموفق ارجاع داده شد.");
                BL_Err.Items.Add(((cnt - unsuccess) + " مجوز انتخابی با موفقیت ارجاع داده شد."));
            }
            else
            {
                BL_Err.Items.Add("تمامی مجوزهای انتخابی با موفقیت ارجاع داده شد.");
            }
            PnlprogrammaticPopup.Attributes["style"] = "display:inline";
            GrdList.BindDataSource();
        }

        /// <summary>
        /// Closes the summary popup opened by the three bulk actions.
        /// </summary>
        protected void ButtonOk_Click(object sender, EventArgs e)
        {
            PnlprogrammaticPopup.Attributes["style"] = "display:none";
        }

        /// <summary>
        /// Reloads the ID list only when ticked. When unticked, the old list stays in place, but
        /// the search ignores it because the checkbox is off.
        /// </summary>
        protected void chbShowRemoveByPwkara_CheckedChanged(object sender, EventArgs e)
        {
            if (chbShowRemoveByPwkara.Checked)
            {
                var dtr = WorkFlowsDatabase.Instance.Requests.GetRemoveByPwkara(Mc.UserData.EmpNo);
                RequestRemovedByPwkara = "";
                foreach (DataRow dr in dtr.Rows)
                {
                    // IDs are appended to a list started empty. The trailing comma is removed
                    // afterwards, for example "12,57," becomes "12,57".
                    RequestRemovedByPwkara += dr["RequestsID"]?.ToString() + ",";
                }
                if (!string.IsNullOrEmpty(RequestRemovedByPwkara))
                {
                    RequestRemovedByPwkara = RequestRemovedByPwkara.Remove(RequestRemovedByPwkara.Length - 1);
                }
            }
            SearchWithOperationStatus(false);
        }

        /// <summary>
        /// A section change refreshes the overtime panel for that section, then the grid filter.
        /// </summary>
        protected void EditSections_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetLimitOverTimeForSection();
            SearchWithOperationStatus(false);
        }

        /// <summary>
        /// Shows the selected section's overtime use against its limit for the month held by the
        /// selector. The table is hidden when no single section is chosen. Both figures go through
        /// ConvertToFiveDigitNumber and then ConvertToTimeFormat. When the query returns no rows,
        /// only the limit is shown.
        /// </summary>
        private void SetLimitOverTimeForSection()
        {
            tblLimiOverTime.Visible = true;
            if (EditSections.SelectedItem == null || EditSections.SelectedValue.Equals("All"))
            {
                tblLimiOverTime.Visible = false;
                return;
            }
            short month = Convert.ToInt16(BtnNextMonth.CommandArgument);
            int year = Convert.ToInt16(BtnPreviousMonth.CommandArgument);
            DateTime toDate, fromDate;
            GetDates(month, year, out toDate, out fromDate);
            // Here SelectedValue is always a section number, because "All" and a missing selection
            // returned above.
            var selectedSEcNo = Convert.ToInt32(EditSections.SelectedValue);
            int limitSection = WorkFlowsDatabase.Instance.Sections.GetLimitOverTimeBySecNo(selectedSEcNo);
            var overTime = WorkFlowsDatabase.Instance.Requests.GetSectionOverTimeAccess(selectedSEcNo, 0, fromDate);


            lblMonth.Text = ShDate.MonthName(month) + " " + year;
            lblLimitOverTimePerSection.Text = $"مصرف اضافه کار ندارد از {UtilitiesTools.ConvertToTimeFormat(UtilitiesTools.ConvertToFiveDigitNumber(limitSection.ToString()))} ";

            if (overTime != null && overTime.Rows.Count > 0 && overTime.Rows.Count > 0)
            {
                lblLimitOverTimePerSection.Text = $"مصرف اضافه کار {UtilitiesTools.ConvertToTimeFormat(UtilitiesTools.ConvertToFiveDigitNumber(overTime.Rows[0]["sumreq"].ToString()))} از {UtilitiesTools.ConvertToTimeFormat(UtilitiesTools.ConvertToFiveDigitNumber(limitSection.ToString()))} ";
            }
        }

        /// <summary>
        /// Rebuilds the statistics table for the selected section, or section 0 for all sections,
        /// covering either today or the picker range. One row is added per listed action code that
        /// has undecided or approved entries. Rows for the three counters follow when they are
        /// above zero.
        /// </summary>
        private void FillStatistic()
        {
            int sectionID = 0;
            // می خواهد اگر بخش جاری محدود بود به آن بخش محدودیت اعمال شود، در غیراینصورت همه بخش ها محدود می شوند
            if (EditSections.SelectedItem != null && !EditSections.SelectedValue.Equals("All"))
            {
                sectionID = Convert.ToInt32(EditSections.SelectedValue);
                chbShowToday.Text = $"نمایش آمار بخش {EditSections.SelectedItem.Text} برای روز جاری";
            }

            else
            {
                chbShowToday.Text = $"نمایش آمار تمام بخش ها برای روز جاری";
            }
            // اگر چک باکس تیک خورده درخواست های روز جاری را بگیر، در غیراینصورت نتایج بازه جستجو تو بگیر
            DataTable statistic;
            if (chbShowToday.Checked)
            {
                statistic = WorkFlowsDatabase.Instance.Requests.GetStatistic(Mc.UserData.EmpNo, DateTime.Now, DateTime.Now, sectionID);
            }
            else
            {
                statistic = WorkFlowsDatabase.Instance.Requests.GetStatistic(Mc.UserData.EmpNo, EditFromDate.Date, EditToDate.Date, sectionID);
            }


            if (statistic != null)
            {
                // The order of these calls sets the order of rows in the table.
                StatisticAddRow(statistic.Select($"ActionId={(short)ShActionCode.OverTime}"));
                StatisticAddRow(statistic.Select($"ActionId={(short)ShActionCode.AutomaticOverTime}"));
                StatisticAddRow(statistic.Select($"ActionId={(short)ShActionCode.GroupOut}"));
                StatisticAddRow(statistic.Select($"ActionId={(short)ShActionCode.LeaveOf}"));
                StatisticAddRow(statistic.Select($"ActionId={(short)ShActionCode.Mission}"));
                StatisticAddRow(statistic.Select($"ActionId={(short)ShActionCode.PwkaraRemoveChange}"));

                // The counters hold the values from the last bind, kept in view state. The today
                // checkbox can therefore show them without rebinding.
                if (ReqNormalCnt > 0)
                {
                    var HtmlTableRow = new HtmlTableRow();
                    HtmlTableRow.Cells.Add(new HtmlTableCell { InnerText = "درخواست عادی" });
                    HtmlTableRow.Cells.Add(new HtmlTableCell { InnerText = "---" });
                    HtmlTableRow.Cells.Add(new HtmlTableCell { InnerText = "---" });
                    HtmlTableRow.Cells.Add(new HtmlTableCell { InnerText = "---" });
                    HtmlTableRow.Cells.Add(new HtmlTableCell { InnerText = ReqNormalCnt.ToString() });
                    tblStatistic.Rows.Add(HtmlTableRow);
                }
                if (ReqMoveUpCnt > 0)
                {
                    var HtmlTableRow = new HtmlTableRow();
                    HtmlTableRow.Cells.Add(new HtmlTableCell { InnerText = "درخواست ارجاع شده" });
                    HtmlTableRow.Cells.Add(new HtmlTableCell { InnerText = "---" });
                    HtmlTableRow.Cells.Add(new HtmlTableCell { InnerText = "---" });
                    HtmlTableRow.Cells.Add(new HtmlTableCell { InnerText = "---" });
                    HtmlTableRow.Cells.Add(new HtmlTableCell { InnerText = ReqMoveUpCnt.ToString() });
                    tblStatistic.Rows.Add(HtmlTableRow);
                }
                if (ReqOhterCnt > 0)
                {
                    var HtmlTableRow = new HtmlTableRow();
                    HtmlTableRow.Cells.Add(new HtmlTableCell { InnerText = "درخواست جانشين و يا کارتابل خاص" });
                    HtmlTableRow.Cells.Add(new HtmlTableCell { InnerText = "---" });
                    HtmlTableRow.Cells.Add(new HtmlTableCell { InnerText = "---" });
                    HtmlTableRow.Cells.Add(new HtmlTableCell { InnerText = "---" });
                    HtmlTableRow.Cells.Add(new HtmlTableCell { InnerText = ReqOhterCnt.ToString() });
                    tblStatistic.Rows.Add(HtmlTableRow);
                }
            }
        }


        /// <summary>
        /// Adds one table row for a single action's data rows. The title comes from the first row's
        /// Fdesc. Undecided sum and count go in cells 1 and 2, approved sum and count in cells 3
        /// and 4. Day-based sums are shown as they are; others go through ToTimeFormat. An empty
        /// array adds nothing, and if only rejected rows exist the table row is not added. Where
        /// several rows share a state, the last one wins.
        /// </summary>
        private void StatisticAddRow(DataRow[] drc)
        {
            if (drc.Length == 0)
            {
                return;
            }

            HtmlTableRow htmlTableRow = new HtmlTableRow();
            htmlTableRow.Cells.Add(new HtmlTableCell { InnerText = drc[0]["Fdesc"].ToString() });
            htmlTableRow.Cells.Add(new HtmlTableCell());
            htmlTableRow.Cells.Add(new HtmlTableCell());
            htmlTableRow.Cells.Add(new HtmlTableCell());
            htmlTableRow.Cells.Add(new HtmlTableCell());
            //الویت اول درخواست های بررسی نشده می باشد
            //اگر بررسی نشده وجود داشت نمایش می دهد.
            var isAdded = false;
            foreach (var dr in drc)
            {
                if (dr["IsFinalApproved"] is DBNull)
                {
                    htmlTableRow.Cells[1].InnerText = (Convert.ToBoolean(dr["isDay"]) ? dr["sumdur"].ToString() : dr["sumdur"].ToString().ToTimeFormat());
                    htmlTableRow.Cells[2].InnerText = dr["cnt"].ToString();
                    isAdded = true;
                }
                else if (Convert.ToBoolean(dr["IsFinalApproved"]))
                {
                    htmlTableRow.Cells[3].InnerText = (Convert.ToBoolean(dr["isDay"]) ? dr["sumdur"].ToString() : dr["sumdur"].ToString().ToTimeFormat());
                    htmlTableRow.Cells[4].InnerText = dr["cnt"].ToString();
                    isAdded = true;
                }
            }
            if (isAdded)
            {
                tblStatistic.Rows.Add(htmlTableRow);
            }
        }

        protected void BtnFlow_Click(object sender, EventArgs e)
        {
            Pnl_Container.Attributes["style"] = "display:inline";
        }

        /// <summary>
        /// Steps the selector back one month, wrapping month 1 to month 12 of the previous year;
        /// for example, month 1 of year Y becomes month 12 of Y-1. The overtime panel is then
        /// refreshed.
        /// </summary>
        protected void BtnPreviousMonth_Click(object sender, ImageClickEventArgs e)
        {
            int month = Convert.ToInt16(BtnNextMonth.CommandArgument);
            int year = Convert.ToInt16(BtnPreviousMonth.CommandArgument);
            if (month <= 1)
            {
                month = 12;
                year--;
            }
            else
            {
                month = month - 1;
            }

            DateTime toDate, fromDate;
            GetDates(month, year, out toDate, out fromDate);

            BtnNextMonth.CommandArgument = month.ToString();
            BtnPreviousMonth.CommandArgument = year.ToString();
            SetLimitOverTimeForSection();
        }

        /// <summary>
        /// Steps forward one month, wrapping 12 to 1 and incrementing the year. It does nothing
        /// once the current period's start is at or past now plus WfLimitMonthShowDaily months. The
        /// check uses the period before the step.
        /// </summary>
        protected void BtnNextMonth_Click(object sender, ImageClickEventArgs e)
        {
            int month = Convert.ToInt32(BtnNextMonth.CommandArgument);
            DateTime toDate, fromDate;
            GetDates(out toDate, out fromDate);
            if (fromDate >= DateTime.Now.AddMonths(Mc.Parmfile.WfLimitMonthShowDaily))
            {
                return;
            }
            if (month >= 12)
            {
                BtnNextMonth.CommandArgument = "1";
                BtnPreviousMonth.CommandArgument = (Convert.ToInt32(BtnPreviousMonth.CommandArgument) + 1).ToString();
            }
            else
            {
                BtnNextMonth.CommandArgument = (Convert.ToInt32(BtnNextMonth.CommandArgument) + 1).ToString();
            }
            SetLimitOverTimeForSection();
        }
        /// <summary>
        /// Reads the month and year from the selector buttons and delegates to the overload below.
        /// </summary>
        private void GetDates(out DateTime toDate, out DateTime fromDate)
        {
            int month = Convert.ToInt32(BtnNextMonth.CommandArgument);
            int year = Convert.ToInt32(BtnPreviousMonth.CommandArgument);
            GetDates(month, year, out toDate, out fromDate);
        }

        /// <summary>
        /// Computes a period's bounds by parsing "year/MM/dd" strings with ShDate. With StartDay 1
        /// or less, the period runs from StartDay of the given month to ShDate.LastDayOfMoon of
        /// that month. Otherwise it runs from StartDay of the previous month to the day before
        /// StartDay in the given month. For example, StartDay 21 and month 5 give 4/21 to 5/20.
        /// </summary>
        private void GetDates(int monthNo, int yearNo, out DateTime toDate, out DateTime fromDate)
        {
            if (Mc.Parmfile.StartDay <= 1)
            {
                fromDate = ShDate.StrToDate(yearNo + "/" + UtilitiesTools.ConvertToTowDigitNumber(monthNo.ToString()) + "/" + UtilitiesTools.ConvertToTowDigitNumber(Mc.Parmfile.StartDay.ToString()));
                toDate = ShDate.LastDayOfMoon(fromDate);
            }
            else
            {
                if (monthNo == 1)
                {
                    // Month 1 takes its start from month 12 of the previous year.
                    fromDate = ShDate.StrToDate(+(yearNo - 1) + "/12/" + UtilitiesTools.ConvertToTowDigitNumber(Mc.Parmfile.StartDay.ToString()));
                }
                else
                {
                    fromDate = ShDate.StrToDate(yearNo + "/" + UtilitiesTools.ConvertToTowDigitNumber(monthNo - 1 + "") + "/" + UtilitiesTools.ConvertToTowDigitNumber(Mc.Parmfile.StartDay + ""));
                }
                toDate = ShDate.StrToDate(yearNo + "/" + UtilitiesTools.ConvertToTowDigitNumber(monthNo.ToString()) + "/" + UtilitiesTools.ConvertToTowDigitNumber((Mc.Parmfile.StartDay - 1).ToString()));
            }
        }

        /// <summary>
        /// The today checkbox only changes the period that the statistics cover.
        /// </summary>
        protected void chbShowToday_CheckedChanged(object sender, EventArgs e)
        {
            FillStatistic();
        }

        /// <summary>
        /// Runs after each bind, once the row handler has finished the counters.
        /// </summary>
        protected void GrdList_DataBound(object sender, EventArgs e)
        {
            FillStatistic();
        }

        #endregion
    }
}
