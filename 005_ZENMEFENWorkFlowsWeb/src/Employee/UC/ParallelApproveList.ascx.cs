/*
 * Lists workflow requests that the current employee approves in parallel, either per section or
 * per card type, and lets them accept or reject checked rows in bulk or open one request in
 * detail. The query string picks the mode (FS) and the status view (RSP); dropdowns, dates and a
 * search box are turned into an AND-joined filter that SearchWithOperationStatus stores in view
 * state before rebinding the grid. The grid then calls GrdList_DataSourceRequested, which wraps
 * that filter with a status subquery and a join clause and fetches one page. Opened requests are
 * ShowRequestForDecision controls that SetUc rebuilds on every load, using ltlCount for how many,
 * ltlRemoved for skipped IDs and grid attributes for the request number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZENMEFEN.Tools;
using ZENMEFEN.Tools.Component;
using ZENMEFEN.Tools.Tools;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.Model.Enum;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.WorkFlows.Web.UC;

namespace ZENMEFEN.WorkFlows.Web.Employee.UC {
    public class ParallelApproveList : BaseUC {
        /// <summary>
        /// Row count of the page last fetched; set in GrdList_DataSourceRequested and read by
        /// GrdList_DataBound in the same request, so it is not kept between postbacks.
        /// </summary>
        private  int _reqNormalCnt;
        protected HtmlGenericControl Pnl_Container;
        protected PlaceHolder PH_Container;
        protected HtmlGenericControl PnlprogrammaticPopup;
        protected Panel Pan_Err;
        protected BulletedList BL_Err;
        protected Button ButtonOk;
        protected Label lblStatus;
        protected DropDownList EditRequestStatus;
        protected Literal ltlCount;
        protected Literal ltlRemoved;
        protected DropDownList EditOperation;
        protected DropDownList EditSections;
        protected TextBox EditEmpInfo;
        protected ImageButton BtnSearchEmp;
        protected DatePicker EditFromDate;
        protected DatePicker EditToDate;
        protected HtmlTableCell tdAction;
        protected ImageButton BtnAcceptGrp;
        protected ImageButton BtnRejectGrp;
        protected HtmlGenericControl trNormalRequest;
        protected Label lblNormalRequestCnt;
        protected GridViewEx GrdList;
        protected Pager custPager;

        /// <summary>
        /// A missing or empty FS gives false; any value that converts to a positive integer gives
        /// true, and a non-numeric value makes Convert.ToInt32 throw.
        /// </summary>
        public bool IsParallelForSection {
            get {
                if ( string.IsNullOrEmpty( Request.QueryString["FS"] ) ) return false;
                return ( Convert.ToInt32( Request.QueryString["FS"] ) > 0 );
            }
        }

        /// <summary>
        /// A missing RSP falls back to NotApprove, which is also the view that shows the checkbox
        /// column and the accept/reject buttons.
        /// </summary>
        private RequestParallelStatusEnum RequestParallelStatus {
            get {
                if ( string.IsNullOrEmpty( Request.QueryString["RSP"] ) )
                    return RequestParallelStatusEnum.NotApprove;
                return (RequestParallelStatusEnum)(
                            Tools.Tools.ExtensionMethods.CastInt(Request.QueryString["RSP"])
                       );
            }
        }
        /// <summary>
        /// Kept in view state; an absent entry reads as false because Convert.ToBoolean(null)
        /// returns false. Only the search button sets it true, and every dropdown change resets it.
        /// </summary>
        private bool IsFullSearch {
            get {return Convert.ToBoolean( ViewState["IsFullSearch"] );}
            set {ViewState["IsFullSearch"] = value;}
        }

        /// <summary>
        /// The getter expects a value, so SearchWithOperationStatus must store one before the grid
        /// asks for data.
        /// </summary>
        private string FilterExpression {
            get { return ViewState["filterExpression"].ToString(); }
            set { ViewState["filterExpression"] = value; }
        }
        /// <summary>
        /// The dropdowns, default dates and first search run only on the first request, but SetUc
        /// and the pager handler run on every load, because dynamic controls and event wiring are
        /// not kept across postbacks.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e) {
            if ( !IsPostBack ) {
                FillEditOperation();
                FillEditSection();
                if( Mc.StartDate != null )
                    EditFromDate.DateSelect = ShDate.DateToStr( Mc.StartDate.Value );
                EditToDate.DateSelect = ShDate.CurrentDateStr();
                // The date pickers now hold values, but with this flag false the first search
                // ignores dates and the text box.
                ViewState.Add( "IsFullSearch", false );
                SearchWithOperationStatus();
                PnlprogrammaticPopup.Attributes["style"] = "display:none";
                lblStatus.Text = GetStatusTitle();
            }
            SetUc();
            custPager.PageChanged += custPager_PageChanged;
        }


        /// <summary>
        /// ltlRemoved holds '|'-separated control IDs, compared case-insensitively and in full.
        /// With "uc0|uc2", "UC2" is found and "uc1" is not; an empty list splits into one empty
        /// entry and so matches no real ID.
        /// </summary>
        private bool InDeletedList( string controlId ) {
            string[] splitted = ltlRemoved.Text.Split( '|' );
            for ( int i = 0, loopTo = splitted.GetLength( 0 ) - 1; i <= loopTo; i++ ) {
                if ( controlId.ToLower() == splitted[i].ToLower() )
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Finds the control that caused the postback by checking three sources in turn: the
        /// __EVENTTARGET field, then the ScriptManager field of an async postback, then a scan of
        /// the form keys for a Button or ImageButton. When the scan is reached, expression still
        /// holds the empty or null ScriptManager value, so SetUc treats that case as no trigger.
        /// </summary>
        public Control GetPostBackControl( out string expression ) {
            expression = Page.Request.Params.Get( "__EVENTTARGET" );
            if ( expression != null & expression != string.Empty ) {
                return Page.FindControl( expression );
            }

            // This field is sent as "panelId|triggerUniqueId", so the last segment names the
            // control that fired.
            expression = Page.Request.Params.Get( "ctl00$ScriptManager1" );
            if ( expression != null & expression != string.Empty ) {
                return Page.FindControl( expression.Split( '|' ).Last() );
            }

            // Any exception while scanning the form ends the search with null.
            try {
                var keyEnumerator = this.Page.Request.Form.GetEnumerator();
                while ( keyEnumerator.MoveNext() ) {
                    if ( keyEnumerator.Current != null ) {
                        var ctrl = keyEnumerator.Current.ToString();
                        Control temp = this.Page.FindControl( ctrl );
                        if ( temp is Button | temp is ImageButton ) {
                            return temp;
                        }
                    }
                }
                return null;
            }
            catch {
                return null;
            }
        }

        /// <summary>
        /// Restores the opened-request panel on each load. It needs the trigger's name; a BtnOk
        /// click adds one to the count and takes the request number from the button's tooltip. The
        /// number and a flag are saved as grid attributes so later postbacks from inside the detail
        /// controls can find the request again. It then rebuilds the detail controls with the same
        /// IDs as before, so their view state and events line up, and disables the grid while any
        /// are shown.
        /// </summary>
        private void SetUc()
        {
            //آخرین درخواستی که باز شده است و یا در حال بروزکردن است
            string postbackCtlName;
            Control postBackCtl = GetPostBackControl(out postbackCtlName);

            // With no trigger name there is nothing to rebuild, and the placeholder is left
            // untouched.
            if (string.IsNullOrEmpty(postbackCtlName))
            {
                return;
            }

            bool postBackControl = true;
            PH_Container.Controls.Clear();

            if (postBackCtl != null)
            {
                string postBackID = postBackCtl.ID;
                switch (postBackID)
                {
                    // The tooltip is a fixed word followed by the request number; with the word
                    // removed and the rest trimmed, a tooltip ending in " 1234" gives RequestID
                    // 1234. ltlCount going from "0" to "1" makes the loop below build one control.
                    case "BtnOk":
                        postBackControl = false;
                        ltlCount.Text = (System.Convert.ToInt16(ltlCount.Text) + 1).ToString(System.Globalization.CultureInfo.InvariantCulture);

                        if (postBackCtl is Button)
                            RequestID = Convert.ToInt32((postBackCtl as Button).ToolTip.Replace("بررسی", "").Trim());
                        break;
                }
                // From here on the short ID is used rather than the full unique name, which the
                // btnclose test further down relies on.
                postbackCtlName = postBackCtl.ID;
            }
            else
            {
                // If the name could not be resolved to a control, the flag saved on an earlier
                // BtnOk click is reused; a missing attribute reads as false.
                postBackControl = Convert.ToBoolean(GrdList.Attributes["postBackControl"]);
            }

            // Grid attributes are stored in view state, so the number and flag survive until the
            // next postback.
            if (RequestID > 0)
            {
                GrdList.Attributes.Add("RequestID", RequestID.ToString(System.Globalization.CultureInfo.InvariantCulture));
                GrdList.Attributes.Add("postBackControl", postBackControl.ToString());
            }
            else if (RequestID < 1 && GrdList.Attributes["RequestID"] != "")
            {
                // A missing attribute is null here, which also passes the != "" test, and
                // Convert.ToInt32 turns null into 0.
                RequestID = Convert.ToInt32(GrdList.Attributes["RequestID"]);
            }
            CurrentRequest = WorkFlowsDatabase.Instance.Requests.GetDataById(RequestID);

            // No matching request means no detail controls are built and the grid stays enabled.
            if (CurrentRequest == null)
                return;

            var controlId = 0;

            //افزودن کنترلها
            int loopTo = Convert.ToInt16(ltlCount.Text) - 1;
            for (int i = 0; i <= loopTo; i++)
            {
                var rusm = (ShowRequestForDecision)LoadControl("~/Employee/UC/ShowRequestForDecision.ascx");

                // IDs listed in ltlRemoved are skipped so the remaining controls keep their IDs.
                // With a count of 2 and "uc0" removed, the controls become uc1 and uc2.
                while (InDeletedList("uc" + controlId.ToString()))
                {
                    controlId++;
                }
                rusm.ID = "uc" + controlId.ToString();

                rusm.PageMode = PageModeEnum.ApprovedRequest;
                rusm.RequestID = RequestID;
                rusm.IsParallel = true;
                rusm.IsParallelForSection = IsParallelForSection;
                rusm.IsParallelNew = RequestParallelStatus == RequestParallelStatusEnum.NotApprove;
                rusm.CancelUserControl += RUSM_CancelUserControl;

                PH_Container.Controls.Add(rusm);
                controlId = controlId + 1;
                // Tells each control whether the trigger's ID contains "btnclose".
                rusm.SettingControl(postbackCtlName.ToLower().Contains("btnclose"));
            }

            // The grid is turned back on in RUSM_CancelUserControl.
            if (PH_Container.Controls.Count > 0)
            {
                GrdList.Enabled = false;
            }
        }

        /// <summary>
        /// Handles a detail control closing. For a Button sender, the list is refreshed unless the
        /// button is btnClose; for any other sender, only when its text is "OK". The panel is then
        /// hidden and emptied, and ltlCount drops by one (1 becomes 0), so the next SetUc builds
        /// nothing.
        /// </summary>
        private void RUSM_CancelUserControl( object sender, EventArgs e ) {
            var btn = sender as Button;
            if ( btn != null ) {
                if ( ! btn.ID.Equals( "btnClose" ) )
                    SearchWithOperationStatus();
            }
            else {
                if ( sender.ToString()
                           .Equals( "OK" ) )
                    SearchWithOperationStatus();
            }
            Pnl_Container.Visible = false;
            PH_Container.Controls.Clear();
            ltlCount.Text = ( Convert.ToInt16( ltlCount.Text ) - 1 ).ToString( System.Globalization.CultureInfo.InvariantCulture );
            GrdList.Enabled = true;
        }

        /// <summary>
        /// The title follows the RSP view; a status outside the three handled ones gives an empty
        /// title.
        /// </summary>
        private string GetStatusTitle() {
            switch ( RequestParallelStatus ) {
                case RequestParallelStatusEnum.NotApprove:
                    return "درخواست های بررسی نشده";
                case RequestParallelStatusEnum.Approve:
                    return "درخواست های تایید شده";
                case RequestParallelStatusEnum.NotReject:
                    return "درخواست های رد شده";
                default:
                    return string.Empty;
            }
                
        }

        /// <summary>
        /// The row inserted at index 0 has OperationsID 0, which SearchWithOperationStatus reads as
        /// "no operation filter".
        /// </summary>
        private void FillEditOperation() {
            DataTable tbl = WorkFlowsDatabase.Instance.OperationTypes.OperationTypesGetData();
            DataRow newRow = tbl.NewRow();
            newRow["OperationsID"] = 0;
            newRow["NAME"] = "نمایش همه";
            tbl.Rows.InsertAt(newRow, 0);
            tbl.DefaultView.RowFilter = "OperationsID<>6";
            EditOperation.DataSource = tbl.DefaultView;
            EditOperation.DataTextField = "NAME";
            EditOperation.DataValueField = "OperationsID";
            EditOperation.DataBind();
        }

        /// <summary>
        /// Sections are looked up by the current user's EmpNo, and row 0 with SEC_NO 0 stands for
        /// every section.
        /// </summary>
        private void FillEditSection() {
            DataTable owner = WorkFlowsDatabase.Instance.Sections.GetSectionByWarden( Mc.UserData.EmpNo );
            DataRow newRow = owner.NewRow();
            newRow["SEC_NO"] = 0;
            newRow["TITLE"] = "نمایش همه";
            owner.Rows.InsertAt( newRow, 0 );
            EditSections.DataSource = owner;
            EditSections.DataTextField = "TITLE";
            EditSections.DataValueField = "SEC_NO";
            EditSections.DataBind();
        }

        /// <summary>
        /// Builds one OR clause: the text matched against Employee through the Farsi-alternates
        /// helper, or as a substring of the employee number or the request number. Quotes are
        /// doubled first. Searching "12" matches Emp_No 3120, because LTRIM(STR(3120)) is '3120',
        /// and it also matches RequestsID 512.
        /// </summary>
        private string GetSearchEmployeStr() {
            string searchText = EditEmpInfo.Text.Replace( "'", "''" );
            string filter = "((" + UtilitiesTools.GetFarsiAlternatesFiletr( searchText, "like", "Employee",
                                                                            typeof ( string ) ) + " ) OR (" +
                            "LTRIM(STR(Emp_No)) like '%" + searchText + "%') OR (" +
                            "LTRIM(STR(RequestsID)) like '%" + searchText + "%') )";
            return filter;
        }

        /// <summary>
        /// Sets column visibility for the RSP view, builds the filter from the status, operation
        /// and section dropdowns, plus dates and text only after an explicit search, and stores it
        /// in view state. BindDataSource then makes the grid call GrdList_DataSourceRequested. The
        /// column indexes must match the grid markup.
        /// </summary>
        private void SearchWithOperationStatus() {
            string filterExpression = "";

            switch ( RequestParallelStatus ) {
                case RequestParallelStatusEnum.NotApprove:
                    GrdList.Columns[0].Visible = true;
                    break;
                case RequestParallelStatusEnum.Approve:
                    GrdList.Columns[0].Visible = false;
                    break;
                case RequestParallelStatusEnum.NotReject:
                    GrdList.Columns[0].Visible = false;
                    break;
            }

            // Column 13 and the action cell follow the checkbox column, so row actions appear only
            // in the NotApprove view.
            GrdList.Columns[13].Visible = GrdList.Columns[0].Visible;
            GrdList.Columns[9].Visible = true;
            tdAction.Visible = GrdList.Columns[0].Visible;

            // Each clause adds " and " only when something comes before it. For example, status 1,
            // operation 3 and section 0 give "IsFinalApproved = 1 and OperationsID=3".
            if ( EditRequestStatus.SelectedIndex > -1 ) {
                switch ( Convert.ToInt32( EditRequestStatus.SelectedValue ) ) {
                    case 0://در انتظار بررسی
                        if ( filterExpression != "" )
                            filterExpression += " and ";
                        filterExpression += "IsFinalApproved IS NULL";
                        break;
                    case 1://در انتظار تایید نهایی
                        if ( filterExpression != "" )
                            filterExpression += " and ";
                        filterExpression += "IsFinalApproved = 1";
                        break;
                    case 2://تایید نهایی و رد شده
                        if ( filterExpression != "" )
                            filterExpression += " and ";
                        filterExpression += "IsFinalApproved = 0";
                        break;
                }
            }

            if ( EditOperation.SelectedItem != null ) {
                long operationId;
                if ( EditOperation.SelectedValue != "0" &&
                     long.TryParse( EditOperation.SelectedValue, System.Globalization.NumberStyles.Integer,
                                    System.Globalization.CultureInfo.InvariantCulture, out operationId ) ) {
                    if ( filterExpression != "" )
                        filterExpression += " and ";
                    filterExpression += "OperationsID=" + operationId.ToString( System.Globalization.CultureInfo.InvariantCulture );
                }
            }

            // A section value of "All" or "0", or one that is not numeric, adds no section clause.
            long sectionNo;
            if ( EditSections.SelectedItem != null &&
                 ( !( EditSections.SelectedValue.Equals( "All" ) || ( EditSections.SelectedValue == "0" ) ) ) &&
                 long.TryParse( EditSections.SelectedValue, System.Globalization.NumberStyles.Integer,
                                System.Globalization.CultureInfo.InvariantCulture, out sectionNo ) ) {
                if ( filterExpression != "" )
                    filterExpression += " and ";
                filterExpression += "EmpSecNo=" + sectionNo.ToString( System.Globalization.CultureInfo.InvariantCulture );
            }

            // The start date is used as the picker's own string. The end date is the picked date
            // plus 12 hours, formatted by ShDate.DateToStr with true.
            if ( IsFullSearch ) {
                if ( EditFromDate.IsValid && !string.IsNullOrEmpty(EditFromDate.DateSelect)) {
                    if ( filterExpression != "" )
                        filterExpression += " and ";
                    filterExpression += "StartDate >='" + EditFromDate.DateSelect.Replace( "'", "''" ) + "'";
                }

                if ( EditToDate.IsValid && !string.IsNullOrEmpty(EditToDate.DateSelect)) {
                    if ( filterExpression != "" )
                        filterExpression += " and ";
                    filterExpression += "StartDate <='" + ShDate.DateToStr( EditToDate.Date.AddHours( 12 ), true ) + "'";
                }

                if ( !String.IsNullOrEmpty( EditEmpInfo.Text ) ) {
                    if ( filterExpression != "" )
                        filterExpression += " and ";
                    filterExpression += GetSearchEmployeStr();
                }
            }
            FilterExpression = filterExpression;
            GrdList.BindDataSource();
        }

        /// <summary>
        /// Supplies the grid's current page. A subquery on WFRequestParallelApproval picks the
        /// status view: NotApprove removes every request this employee has already decided on,
        /// whatever the outcome, while Approve and NotReject keep only those with IsApprove 1 or 0.
        /// IsParallelForCard is 0 in section mode and 1 in card mode, which matches the last
        /// argument that the accept and reject handlers pass to Insert.
        /// </summary>
        protected void GrdList_DataSourceRequested(out DataTable dataSource)
        {
            _reqNormalCnt = 0;
            int pagingTotalSize = 0;
            string orderBy = "";
            string filterExpression = FilterExpression;

            switch ( RequestParallelStatus )
            {
                case RequestParallelStatusEnum.NotApprove:
                    if (filterExpression != "")
                    {
                        filterExpression += " and ";
                    }
                    filterExpression += "WF_GetRequest_VI.RequestsID NOT IN (SELECT wpa.RequestID FROM WFRequestParallelApproval wpa " +
                            string.Format("WHERE wpa.IsParallelForCard = {0} AND wpa.ParallelApprovalEmpNo={1})",
                            (IsParallelForSection ? 0 : 1), Mc.UserData.EmpNo);
                    break;
                case RequestParallelStatusEnum.Approve:
                    if (filterExpression != "") filterExpression += " and ";
                    filterExpression += "WF_GetRequest_VI.RequestsID  IN (SELECT wpa.RequestID FROM WFRequestParallelApproval wpa " +
                            string.Format("WHERE wpa.IsApprove=1 AND wpa.IsParallelForCard = {0}  AND wpa.ParallelApprovalEmpNo={1})",
                            (IsParallelForSection ? 0 : 1), Mc.UserData.EmpNo);
                    break;
                case RequestParallelStatusEnum.NotReject:
                    if (filterExpression != "") filterExpression += " and ";
                    filterExpression += "WF_GetRequest_VI.RequestsID  IN (SELECT wpa.RequestID FROM WFRequestParallelApproval wpa " +
                            string.Format("WHERE wpa.IsApprove=0 AND wpa.IsParallelForCard = {0} AND wpa.ParallelApprovalEmpNo={1})",
                            (IsParallelForSection ? 0 : 1), Mc.UserData.EmpNo);
                    break;
            }

            string expr;
            // Section mode joins SECTIONS where the current employee is the section's parallel
            // approver, keeping requests that started or were approved on or after that section's
            // start date.
            if ( IsParallelForSection ) {
                expr = @" JOIN SECTIONS s ON s.SEC_NO=WF_GetRequest_VI.CurSection
AND ( 
	WF_GetRequest_VI.MiladyStartDate >= s.WF_ParallelApproveStartDate 
	OR    WF_GetRequest_VI.ApprovalDate >= s.WF_ParallelApproveStartDate 
) 
WHERE s.WF_ParallelApproveEmp_No=" + Mc.UserData.EmpNo;
            }
            else {
                // Card mode joins WFParallelApprove on Type = CardNo, with dates no earlier than
                // one day before DateModified. It keeps types 100 and 101 outright and other types
                // only when OrgDuration is above LimitDuration.
                expr =
                    " JOIN WFParallelApprove wa ON WF_GetRequest_VI.[Type]=wa.CardNo AND (   WF_GetRequest_VI.MiladyStartDate>=wa.DateModified-1     or     WF_GetRequest_VI.ApprovalDate>=wa.DateModified-1) WHERE (WF_GetRequest_VI.[Type] IN(100,101) OR CAST(WF_GetRequest_VI.OrgDuration AS INT) > wa.LimitDuration)     AND wa.EmpNo=" + Mc.UserData.EmpNo;
            }


            // The user filter is wrapped in parentheses after the join's WHERE clause, so its own
            // ORs cannot widen the result.
            if ( filterExpression != "" ) filterExpression = expr + @" AND (" + filterExpression + ")";
            else filterExpression = expr;

            if ( !String.IsNullOrEmpty( GrdList.CurrentSortExpression ) )
                orderBy = GrdList.CurrentSortExpression + ( GrdList.CurrentSortDirection == SortDirection.Ascending
                                                                ? " ASC"
                                                                : " DESC" );
            // GetPagingData takes a 1-based page number, so a grid index of 0 is sent as page 1.
            GrdList.PageIndex = GrdList.PageIndex == 0 ? 1 : GrdList.PageIndex;
            dataSource = WorkFlowsDatabase.Instance.Requests.GetPagingData( "WF_GetRequest_VI",
                                            "WF_GetRequest_VI.RequestsID",
                                            orderBy,
                                            GrdList.PageIndex, GrdList.PageSize,
                                            "WF_GetRequest_VI.*", filterExpression, ref pagingTotalSize );
            _reqNormalCnt = 0;
            if (dataSource != null) {
                // This counts rows on the current page only. Total pages is the ceiling of total
                // size over page size: 45 rows at 20 per page give 3, and 40 give 2.
                _reqNormalCnt = dataSource.Rows.Count;

                custPager.TotalPages = ( pagingTotalSize%GrdList.PageSize == 0
                    ? pagingTotalSize/GrdList.PageSize
                    : pagingTotalSize/GrdList.PageSize + 1 );
            }
            else {
                custPager.TotalPages = 0;
            }
        }

        /// <summary>
        /// For Type 100 rows, OrgDuration 9 or 10 colours the row green and 17 or 26 colours it
        /// red, each with its own tooltip on cell 4. The date in cell 11 is rewritten as time then
        /// ShDate date, cells 5 and 6 are forced left-to-right, and text in cell 7 longer than 11
        /// characters is cut to 8 plus "...", with the full text in the tooltip.
        /// </summary>
        protected void GrdList_RowDataBound( object sender, GridViewRowEventArgs e ) {
            if ( e.Row.RowType == DataControlRowType.DataRow ) {
                if ( e.Row.DataItem != null && e.Row.Cells.Count > 6 ) {
                    var rowView = e.Row.DataItem as DataRowView;
                    if ( (rowView != null) && rowView["Type"].ToString() == 100.ToString() ) {
                        if ( "9,10".Split( ',' ).Contains( rowView["OrgDuration"].ToString() ) ) {
                            e.Row.ForeColor = System.Drawing.Color.Green;
                            e.Row.Cells[4].ToolTip = "ماموریت ساعتی";
                        }
                        else if ("17,26".Split( ',' ).Contains( rowView["OrgDuration"].ToString() ) ) {
                            e.Row.ForeColor = System.Drawing.Color.Red;
                            e.Row.Cells[4].ToolTip = "مرخصی ساعتی";
                        }
                    }

                    DateTime dttxt;
                    if ( DateTime.TryParse( e.Row.Cells[11].Text, out dttxt ) )
                        e.Row.Cells[11].Text = dttxt.ToString( "HH:mm" ) + " " + ShDate.DateToStr( dttxt );

                    e.Row.Cells[5].Attributes.Add( "dir", "ltr" );
                    e.Row.Cells[6].Attributes.Add( "dir", "ltr" );

                    e.Row.Cells[7].ToolTip = e.Row.Cells[7].Text.Trim();
                    if ( e.Row.Cells[7].Text.Length > 11 )
                        e.Row.Cells[7].Text = e.Row.Cells[7].Text.Substring( 0, 8 ) + "...";
                }
            }
        }

        /// <summary>
        /// This is the only path that turns on the date and text filters.
        /// </summary>
        protected void BtnSearchEmp_Click( object sender, ImageClickEventArgs e ) {
            IsFullSearch = true;
            SearchWithOperationStatus();
        }

        /// <summary>
        /// Page size and number come from the pager, and searching again rebinds the grid with
        /// them.
        /// </summary>
        protected void custPager_PageChanged( object sender, CustomPageChangeArgs e ) {
            GrdList.PageSize = e.CurrentPageSize;
            GrdList.PageIndex = e.CurrentPageNumber;
            SearchWithOperationStatus();
        }

        /// <summary>
        /// A dropdown change drops the date and text filters until the next explicit search.
        /// </summary>
        protected void EditOperation_SelectedIndexChanged( object sender, EventArgs e ) {
            IsFullSearch = false;
            SearchWithOperationStatus();
        }

        /// <summary>
        /// Approves every checked row, in text order of cell 6 then cell 5, taking the request
        /// number from the CommandArgument of the button in cell 12. Each failure is stored as
        /// "id#message" and later split on '#' for display. After the summary popup, the grid is
        /// searched again so approved rows leave the NotApprove view.
        /// </summary>
        protected void BtnAccept_Click( object sender, ImageClickEventArgs e ) {
            IList updateError = new ArrayList();
            var rows = GrdList.Rows.Cast<GridViewRow>()
                .Where(msgRow => ((CheckBox)( msgRow.Cells[0].Controls[1] )).Checked )
                .OrderBy(msgRow=>  msgRow.Cells[6].Text)
                .ThenBy(msgRow => msgRow.Cells[5].Text).ToList();
            foreach ( GridViewRow gvr in rows ) {
                Button btnView = gvr.Cells[12].Controls[1] as Button;
                if ( btnView != null ) {
                    int requestID = Convert.ToInt32( btnView.CommandArgument );
                    // true records an approval; the last argument is the card-mode flag that the
                    // data query compares with IsParallelForCard.
                    if ( !WorkFlowsDatabase.Instance.RequestParallelApproval.Insert( requestID, Mc.UserData.EmpNo, true,
                                                                         DateTime.Now, 0, !IsParallelForSection ) ) {
                        updateError.Add( requestID + "#تایید کارشناس انجام نشد." );
                    }
                }
            }

            BL_Err.Items.Clear();
            if ( updateError.Count > 0 ) {
                BL_Err.Items.Add( "تعداد موفق: " + ( rows.Count() - updateError.Count ) + "  ---  تعداد ناموفق: " +
                                  updateError.Count );
            }
            else {
                BL_Err.Items.Add( "تمامی مجوزهای انتخابی با موفقیت ثبت شد." );
            }
            foreach ( string s in updateError ) {
                BL_Err.Items.Add( "درخواست شماره " + s.Split( '#' )[0] + " -- " + s.Split( '#' )[1] );
            }
            PnlprogrammaticPopup.Attributes["style"] = "display:inline";
            SearchWithOperationStatus();
        }

        /// <summary>
        /// Rejects checked rows, reading the request number from the text of cell 1; a row whose
        /// text is not an integer gets no insert.
        /// </summary>
        protected void BtnReject_Click( object sender, ImageClickEventArgs e ) {
            int total = 0, failed = 0;
            foreach ( GridViewRow gvr in GrdList.Rows ) {
                if ( ( (CheckBox)gvr.Cells[0].Controls[1] ).Checked ) {
                    total++;
                    int requestID;
                    if ( int.TryParse( gvr.Cells[1].Text, out requestID ) ) {
                        if ( !WorkFlowsDatabase.Instance.RequestParallelApproval.Insert( requestID, Mc.UserData.EmpNo, false,
                                                                             DateTime.Now, 0, !IsParallelForSection ) ) {
                            failed++;
                        }
                    }
                }
            }
            BL_Err.Items.Clear();
            if ( failed > 0 ) {
                BL_Err.Items.Add( failed + " مجوز انتخابی ناموفق رد شد." );
                BL_Err.Items.Add( ( total - failed ) + " مجوز انتخابی با موفقیت رد شد." );
            }
            else {
                BL_Err.Items.Add( "تمامی مجوزهای انتخابی با موفقیت رد شد." );
            }
            PnlprogrammaticPopup.Attributes["style"] = "display:inline";
            SearchWithOperationStatus();
        }

        protected void ButtonOk_Click( object sender, EventArgs e ) {
            PnlprogrammaticPopup.Attributes["style"] = "display:none";
        }

        /// <summary>
        /// The label shows the first three characters of the page count padded with dashes: 7
        /// becomes "7--", 45 becomes "45-" and 120 becomes "120".
        /// </summary>
        protected void GrdList_DataBound( object sender, EventArgs e ) {
            trNormalRequest.Visible = _reqNormalCnt > 0;
            lblNormalRequestCnt.Text = (_reqNormalCnt + "---").Substring( 0, 3 ) + " درخواست عادی";
        }

        protected void EditSections_SelectedIndexChanged( object sender, EventArgs e ) {
            IsFullSearch = false;
            SearchWithOperationStatus();
        }

        protected void EditRequestStatus_SelectedIndexChanged( object sender, EventArgs e ) {
            IsFullSearch = false;
            SearchWithOperationStatus();
        }

        /// <summary>
        /// The detail control was already added by SetUc during load; this only makes its container
        /// visible.
        /// </summary>
        protected void BtnOk_Click( object sender, EventArgs e ) {
            Pnl_Container.Visible = true;
        }
    }
}
