/*
 * Lists the signed-in user's workflow requests of one ActionType in an extended grid. It lets the
 * user filter them, open or add a request, ask to revoke or cancel a revocation, delete requests,
 * and view the flow and manager reviews of one request. The grid gets its rows from
 * GrdRequestArchive_DataSourceRequested. SearchWithOperationStatus or FillData then builds a
 * filter string from the status list, the card list, the card and operation numbers derived from
 * ActionType, and optionally dates and employee number, and rebinds the grid. The chosen request
 * id is kept in the grid's "RequestID" attribute so later postbacks can recover it, and popups are
 * placed in PH_Container inside a panel shown or hidden through its style attribute.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;
using GridViewEx = ZENMEFEN.Tools.Component.GridViewEx;

namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public partial class Requests : BaseUC
    {
        #region Properties
        /// <summary>
        /// Card number used as the Type filter when the card drop-down is hidden. Action types not
        /// listed, including InOutCorrectionAdmin and the day and time types, give 0, which the
        /// filter methods treat as no card restriction.
        /// </summary>
        private int CardNo
        {
            get
            {
                int cardNo=0;
                switch (ActionType)
                {
                    case ActionEnum.InOutCorrection:
                        cardNo=101;
                        break;
                        
                    case ActionEnum.OverTime:
                        cardNo = 103;
                        break;
                    case ActionEnum.ShiftReplace :
                        cardNo = 102;
                        break;
                    case ActionEnum.LeaveAddition:
                        cardNo = 104;
                        break;
                    case ActionEnum.ForgottenInOut:
                        cardNo = 100;
                        break;
                    case ActionEnum.InOutTypeCorrection:
                        cardNo = 5;
                        break;
                }
                return cardNo;
            }
        }

        /// <summary>
        /// View toggle for managers and supervisors, stored as an attribute on BtnChangeView so it
        /// travels with that control's view state across postbacks. A missing attribute reads as
        /// false, because Convert.ToBoolean of a null string returns false.
        /// </summary>
        private bool IsCurentView
        {
            get { return Convert.ToBoolean(BtnChangeView.Attributes["IsCurentView"]); }
            set { BtnChangeView.Attributes["IsCurentView"] = value.ToString(); }
        }

        /// <summary>
        /// Operation id that is added to the filter as OperationsID and passed to the card lookup.
        /// The daily and time forms of leave share 5, those of duty share 3, and every other action
        /// type gives 0, which means no operation filter.
        /// </summary>
        private short OperationsId
        {
            get
            {
                short id = 0;
                switch (ActionType)
                {
                    case ActionEnum.DailyLeave:
                        id = 5;
                        break;
                    case ActionEnum.DailyDuty:
                        id = 3;
                        break;
                    case ActionEnum.TimeLeave:
                        id = 5;
                        break;
                    case ActionEnum.TimeDuty:
                        id = 3;
                        break;
                    case ActionEnum.TimeDutyNoReturn:
                        id = 4;
                        break;
                }
                return id;
            }
        }
        #endregion

        #region Public Variables

        /// <summary>
        /// Must be set by the hosting page before Page_Load runs, since the first load uses it to
        /// choose columns, cards and filters.
        /// </summary>
        public ActionEnum ActionType { get; set; }

        public string CaptionRequest
        {
            get { return LblReqCaption.Text; }
            set { LblReqCaption.Text = value; }
        }
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // The first load hides the popup, shows the view toggle only to managers or
            // supervisors and defaults both date pickers to today. Column 14 is hidden after the
            // search, so on first display it stays hidden even when the selected status would show
            // it.
            if (!IsPostBack)
            {
                PnlprogrammaticPopup.Attributes["style"] = "display:none";
                SetActionType();
                SearchWithOperationStatus();
                BtnChangeView.Visible = Mc.UserData.IsManager || Mc.UserData.IsSupervisor;
                BtnChangeView.Attributes.Add("IsCurentView", "true");
                EditFromDate.DateSelect = ShDate.CurrentDateStr();
                EditToDate.DateSelect = ShDate.CurrentDateStr();
                GrdRequestArchive.Columns[14].Visible = false;
            }
            else
            {
                // A postback whose first request parameter value contains btnClose closes the
                // popup, re-enables the grid and ends the load there.
                if (Page.Request.Params[0].Contains("btnClose"))
                {
                    PnlprogrammaticPopup.Attributes["style"] = "display:none";
                    GrdRequestArchive.Enabled = true;
                    return;
                }
                // Postbacks raised by a control whose id contains GrdEmployees rebuild the manager
                // review popup for the stored request id, because a control added with LoadControl
                // is not recreated by ASP.NET on its own. An attribute that was never set is null,
                // which passes the empty-string test, and Convert.ToInt32 of null gives 0.
                if (Page.Request.Params["__EVENTTARGET"].Contains("GrdEmployees"))
                {
                    if (GrdRequestArchive.Attributes["RequestID"] != "")
                    {
                        RequestID = Convert.ToInt32(GrdRequestArchive.Attributes["RequestID"]);
                    }

                    if (RequestID > 0)
                    {
                        // Only a request that is found gets the review control and locks the grid.
                        CurrentRequest = WorkFlowsDatabase.Instance.Requests.GetDataById(RequestID);

                        if (CurrentRequest != null)
                        {
                            ShowManagerIdeaControl();
                            GrdRequestArchive.Enabled = false;
                        }

                    }
                }
            }
        }
        /// <summary>
        /// For each action type, column 16 follows the user's print right for that type. The card
        /// drop-down is filled (day types with isDay true, time types with false) or hidden
        /// together with its label. PartDayLeave, PartDayDuty and unlisted types change nothing. It
        /// is called again before each refilter so columns and cards keep following ActionType.
        /// </summary>
        private void SetActionType()
        {
            switch (ActionType)
            {
                case ActionEnum.DailyLeave:
                    LoadEditCards(true);
                    GrdRequestArchive.Columns[16].Visible = Mc.UserData.ActionAccessPrint.DailyLeave;
                    break;
                case ActionEnum.DailyDuty:
                    GrdRequestArchive.Columns[16].Visible = Mc.UserData.ActionAccessPrint.DailyDuty;
                    LoadEditCards(true);
                    break;
                case ActionEnum.TimeLeave:
                    GrdRequestArchive.Columns[16].Visible = Mc.UserData.ActionAccessPrint.TimeLeave;
                    LoadEditCards(false);
                    break;
                case ActionEnum.InOutCorrection:
                case ActionEnum.InOutCorrectionAdmin:
                    GrdRequestArchive.Columns[16].Visible = Mc.UserData.ActionAccessPrint.InOutCorrection;
                    EditCards.Visible = false;
                    lblCards.Visible = false;
                    break;
                case ActionEnum.OverTime:
                    GrdRequestArchive.Columns[16].Visible = Mc.UserData.ActionAccessPrint.OverTime;
                    EditCards.Visible = false;
                    lblCards.Visible = false;
                    break;
                case ActionEnum.ShiftReplace:
                    GrdRequestArchive.Columns[16].Visible = Mc.UserData.ActionAccessPrint.ShiftReplace;
                    EditCards.Visible = false;
                    lblCards.Visible = false;
                    break;
                case ActionEnum.LeaveAddition:
                    GrdRequestArchive.Columns[16].Visible = Mc.UserData.ActionAccessPrint.LeaveAddition;
                    EditCards.Visible = false;
                    lblCards.Visible = false;
                    break;
                case ActionEnum.ForgottenInOut:
                    GrdRequestArchive.Columns[16].Visible = Mc.UserData.ActionAccessPrint.ForgottenInOut;
                    EditCards.Visible = false;
                    lblCards.Visible = false;
                    break;
                case ActionEnum.TimeDuty:
                    GrdRequestArchive.Columns[16].Visible = Mc.UserData.ActionAccessPrint.TimeDuty;
                    LoadEditCards(false);
                    break;
                case ActionEnum.TimeDutyNoReturn:
                    GrdRequestArchive.Columns[16].Visible = Mc.UserData.ActionAccessPrint.TimeDutyNoReturn;
                    LoadEditCards(false);
                    break;
                case ActionEnum.PartDayLeave:
                    break;
                case ActionEnum.PartDayDuty:
                    break;
            }
        }

        /// <summary>
        /// Shows the card list but fills it only while it is empty, so later calls keep the items
        /// and the selection that the drop-down holds in view state.
        /// </summary>
        private void LoadEditCards(bool isDay)
        {
            EditCards.Visible = true;
            lblCards.Visible = true;
            if (EditCards.Items.Count <= 0)
            {
                DataTable dt = WorkFlowsDatabase.Instance.Cards.GetData(OperationsId, isDay);
                // Inserts a row with CARD_NO 0 at the top as the show-all choice. Selecting it
                // makes the filter methods expand to every card value through CardsList.
                DataRow dr = dt.NewRow();
                dr["CARD_NO"] = 0;
                dr["TITLE"] = "نمایش همه";
                dt.Rows.InsertAt(dr, 0);
                EditCards.DataSource = dt;
                EditCards.DataValueField = "CARD_NO";
                EditCards.DataTextField = "TITLE";
                EditCards.DataBind();
                EditCards.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Expects the sender to carry a string. "Cancel" in any letter case, an empty string or a
        /// non-string sender only sets the grid's Enabled state. Any other text, such as "OK" or
        /// "Delete", also reapplies the action type settings, rebinds the grid and reapplies the
        /// status filter.
        /// </summary>
        public void SetEnableGrid(object sender, bool isEnable)
        {
            GrdRequestArchive.Enabled = isEnable;
          
            var txt = sender as string;
            if (!string.IsNullOrEmpty(txt) && !txt.ToLower().Equals("Cancel".ToLower()))
            {
                SetActionType();
                GrdRequestArchive.BindDataSource();
                SearchWithOperationStatus();

            }
        }

        /// <summary>
        /// Loads the manager review control for the current RequestID into PH_Container, with an id
        /// built from that request id, and sets the description label. Callers disable the grid
        /// themselves.
        /// </summary>
        private void ShowManagerIdeaControl()
        {
            var uc = (ShowManagerIdea)LoadControl("~/Employee/UC/ShowManagerIdea.ascx");
            uc.ID = "uc" + RequestID.ToString();
            uc.PageMode = PageMode;
            uc.RequestID = RequestID;
            PH_Container.Controls.Add(uc);
            LblDesc.Text = "نمایش نظر مدیر به مجوز درخواست شده شما";
            LblDesc.ToolTip = "";
        }
        /// <summary>
        /// Follows the same pattern as ShowManagerIdeaControl but with the flow control. That
        /// control is told to build the flow for RequestID only after it has been added to the
        /// container.
        /// </summary>
        private void ShowFlowControl()
        {
            var uc = (ShowFlow)LoadControl("~/Employee/UC/ShowFlow.ascx");
            uc.ID = "uc" + RequestID.ToString();
            uc.PageMode = PageMode;
            uc.RequestID = RequestID;
            PH_Container.Controls.Add(uc);
            LblDesc.Text = "نمایش گردش درخواست";
            LblDesc.ToolTip = "";
            uc.CreateFlow(RequestID);
        }

        /// <summary>
        /// Supplies the grid's rows. Managers and supervisors get the rows returned for their
        /// employee number as supervisor, and everyone else gets their own requests. The filter
        /// methods then narrow this table.
        /// </summary>
        protected void GrdRequestArchive_DataSourceRequested(out DataTable dataSource)
        {
            if (Mc.UserData.IsSupervisor||Mc.UserData.IsManager)
                dataSource = WorkFlowsDatabase.Instance.Requests.GetDataBySupervisor(Mc.UserData.EmpNo);
            else
                dataSource = WorkFlowsDatabase.Instance.Requests.GetDataByEmployeeNumber(Mc.UserData.EmpNo);
        }

        /// <summary>
        /// The request id is the number left in the button tooltip once the fixed caption prefix is
        /// removed. A positive id is stored on the grid for later postbacks; otherwise the id
        /// stored earlier is used.
        /// </summary>
        protected void BtnOk_Click(object sender, EventArgs e)
        {
            var btn = sender as Button;
            if (btn != null) RequestID = Convert.ToInt32(btn.ToolTip.Replace("انتخاب درخواست", "").Trim());
            if (RequestID > 0)
            {
                GrdRequestArchive.Attributes.Add("RequestID", RequestID.ToString());
            }
            else if (RequestID < 1 && GrdRequestArchive.Attributes["RequestID"] != "")
            {
                RequestID = Convert.ToInt32(GrdRequestArchive.Attributes["RequestID"]);
            }
            // Nothing further happens unless GetDataById returns a request.
            CurrentRequest = WorkFlowsDatabase.Instance.Requests.GetDataById(RequestID);

            if (CurrentRequest != null)
            {
                GrdRequestArchive.Enabled = false;
                // The mode is Reports by default. Only a request with no final decision yet
                // (IsFinalApproved null) that belongs to the signed-in employee opens in
                // EmployeeEdit. For example, another employee's pending request seen by a
                // supervisor still opens as Reports.
                PageModeEnum pageMode=PageModeEnum.Reports;
                if (!CurrentRequest.IsFinalApproved.HasValue)
                {
                    pageMode=PageModeEnum.EmployeeEdit;
                    if( CurrentRequest.EmpNo != Mc.UserData.EmpNo)
                        pageMode=PageModeEnum.Reports;
                    
                }
                On_ShowRequest(sender, new ActionEventArgs(CurrentRequest, RequestID, pageMode));
            }
        }

        
        /// <summary>
        /// Revoke button: CommandArgument holds the request id, and CommandName, set in
        /// GrdRequestArchive_RowDataBound, chooses the action.
        /// </summary>
        protected void BtnRevoke_Click(object sender, EventArgs e)
        {
            var btn = sender as Button;
            if (btn != null)
            {
                RequestID = Convert.ToInt32(btn.CommandArgument);
                if (RequestID > 0)
                {
                    GrdRequestArchive.Attributes.Add("RequestID", RequestID.ToString());
                }
                else if (RequestID < 1 && GrdRequestArchive.Attributes["RequestID"] != "")
                {
                    RequestID = Convert.ToInt32(GrdRequestArchive.Attributes["RequestID"]);
                }
                // CancleRevoke resets the accept code to 0, and OnRevoking marks the request as
                // waiting for revocation.
                if (btn.CommandName.Contains("CancleRevoke"))
                {
                    WorkFlowsDatabase.Instance.Requests.UpdateAcceptCode(RequestID, 0);
                }
                else if (btn.CommandName.Contains("OnRevoking"))
                {
                    WorkFlowsDatabase.Instance.Requests.UpdateAcceptCode(RequestID, (short)AcceptCodeEnum.OnRevoking);
                }
            }
            // Rebinding refreshes each button's text and command from the new AcceptCode, and it
            // runs even without a button sender.
            SearchWithOperationStatus();
        }
        
        /// <summary>
        /// Shows the flow popup for the request id in CommandArgument. The grid stays disabled
        /// until the close postback handled in Page_Load re-enables it.
        /// </summary>
        protected void BtnFlow_Click(object sender, EventArgs e)
        {
            var btn = sender as Button;
            if (btn != null)
            {
                RequestID = Convert.ToInt32(btn.CommandArgument);
                if (RequestID > 0)
                { 
                    GrdRequestArchive.Attributes.Add("RequestID", RequestID.ToString());
                    
                }
                else if (RequestID < 1 && GrdRequestArchive.Attributes["RequestID"] != "")
                {
                    RequestID = Convert.ToInt32(GrdRequestArchive.Attributes["RequestID"]);
                }
                ShowFlowControl();
                GrdRequestArchive.Enabled = false;
                // The popup panel is shown by switching its style, the reverse of the
                // "display:none" set elsewhere.
                PnlprogrammaticPopup.Attributes["style"] = "display:inline";
            }
            SearchWithOperationStatus();
        }

        /// <summary>
        /// A new request passes no request object, id 0 and EmployeeAdd mode to the host. The grid
        /// stays disabled until the host calls SetEnableGrid.
        /// </summary>
        protected void BtnAdd_Click(object sender, ImageClickEventArgs e)
        {
            GrdRequestArchive.Enabled = false;
            On_ShowRequest(sender, new ActionEventArgs(null, 0,PageModeEnum.EmployeeAdd));
        }
        /// <summary>
        /// Reads the request id from the part of the button tooltip after the first colon, with a
        /// fixed trailing caption removed and the rest trimmed.
        /// </summary>
        protected void BtnShowIdea_Click(object sender, EventArgs e)
        {
            var btn = sender as Button;
            if (btn != null)
            {
                var tooltip = btn.ToolTip;
                RequestID = Convert.ToInt32(tooltip.Split(':')[1].Replace("\n تعداد نظر", "").Trim());
            }
            if (RequestID > 0)
            {
                GrdRequestArchive.Attributes.Add("RequestID", RequestID.ToString());
            }
            else if (RequestID < 1 && GrdRequestArchive.Attributes["RequestID"] != "")
            {
                RequestID = Convert.ToInt32(GrdRequestArchive.Attributes["RequestID"]);
            }
            CurrentRequest = WorkFlowsDatabase.Instance.Requests.GetDataById(RequestID);

            if (CurrentRequest != null)
            {
                ShowManagerIdeaControl();
                GrdRequestArchive.Enabled = false;
                PnlprogrammaticPopup.Attributes["style"] = "display:inline";
            }
        }

        /// <summary>
        /// The header row hides column 9 at the start of each bind, and any data row whose
        /// ReviewsCount is not 0 turns it back on. The review column therefore shows only when at
        /// least one bound row has reviews, and rows with 0 reviews hide their own button.
        /// </summary>
        protected void GrdRequestArchive_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                GrdRequestArchive.Columns[9].Visible = false;
                return;
            }
            if (e.Row.RowType != DataControlRowType.DataRow || e.Row.DataItem == null) return;
            // Rows with six or fewer cells are skipped, since the code below reads cells up to
            // index 14.
            if (e.Row.Cells.Count <= 6) return;

            var dr = e.Row.DataItem as DataRowView;
            if (dr == null) return;
           
            // Cells 5 and 6 get left-to-right direction.
            e.Row.Cells[5].Attributes.Add("dir", "ltr");
            e.Row.Cells[6].Attributes.Add("dir", "ltr");
            if (dr["ReviewsCount"].ToString() == "0")
            {
                var button = e.Row.Cells[9].Controls[1] as Button;
                if (button != null) button.Visible = false;
            }
            else
            {
                GrdRequestArchive.Columns[9].Visible = true;
            }
                
            // Long text in cell 13 is shortened: a 60-character text becomes its first 45
            // characters plus " ...", and the full text stays in the tooltip.
            if (e.Row.Cells[13].Text.Length > 50)
            {
                e.Row.Cells[13].ToolTip = e.Row.Cells[13].Text;
                e.Row.Cells[13].Text = e.Row.Cells[13].Text.Substring(0, 45) + " ...";
            }
            
            // Column 14 holds the revoke button. Its label, confirm prompt, enabled state and
            // CommandName follow the row's AcceptCode.
            if (GrdRequestArchive.Columns[14].Visible)
            {
                var button = e.Row.Cells[14].Controls[1] as Button;
                if (button == null)
                    return;
                button.ToolTip = "";
                short revokingStatus;
                // An AcceptCode that does not parse leaves revokingStatus at 0 and falls to the
                // last branch, which offers revocation.
                short.TryParse(dr["AcceptCode"].ToString(),out revokingStatus);
                if(revokingStatus==(short)AcceptCodeEnum.OnRevoking)
                {
                    button.ToolTip = "برای انصراف از درخواست دکمه را فشار دهید";
                    button.Text = "منتظر تایید درخواست ابطال";
                    button.Attributes.Add("onclick", "javascript:return confirm('آیا با انصراف از درخواست ابطال موافقید؟');");
                    button.CommandName = "CancleRevoke";
                }else if (revokingStatus == (short)AcceptCodeEnum.Revoke)
                {
                    button.Enabled = false;
                    button.Text = "ابطال شده";

                }else if (revokingStatus == (short)AcceptCodeEnum.RejectRevoke)
                {
                    button.Enabled = false;
                    button.Text = "درخواست ابطال تایید نشد";
                }
                else
                {
                    // Any other code offers revocation behind a confirm prompt. The OnRevoking
                    // command name makes BtnRevoke_Click mark the request.
                    button.Attributes.Add("onclick", "javascript:return confirm('آیا با ابطال موافقید؟');");
                    button.CommandName = "OnRevoking";
                }
            }
        }

        /// <summary>
        /// Deletes each checked row (checkbox in cell 11) whose status cell 12 holds the fixed sent
        /// label and whose review button in cell 9 was hidden by RowDataBound because it had no
        /// reviews.
        /// </summary>
        protected void BtnDeleteRequest_Click(object sender, ImageClickEventArgs e)
        {
            var IsDelete = false;
            foreach (GridViewRow row in GrdRequestArchive.Rows)
            {
                if (((CheckBox) row.Cells[11].Controls[1]).Checked)
                {
                    var button2 = row.Cells[9].Controls[1] as Button;
                    if (button2 != null)
                        if (row.Cells[12].Text == "ارسالی" && !button2.Visible)
                        {
                            var button = row.Cells[0].Controls[1] as Button;
                            if (button != null)
                            {
                                // The id is taken from the cell 0 button tooltip the same way as
                                // in BtnOk_Click. Each deletion is logged with the page path,
                                // employee number, client address and host name.
                                var reqId = Convert.ToInt32(button.ToolTip.Replace("انتخاب درخواست", "").Trim());
                                WorkFlowsDatabase.Instance.Requests.Delete(reqId);
                                WorkFlowsDatabase.Instance.Log.Insert("حذف درخواست", Page.Request.Url.LocalPath, Mc.UserData.EmpNo, "WF_RequestsDelete : " + reqId.ToString() + ";ip:" + Request.UserHostAddress + ";host=" + Request.UserHostName);

                            }
                            // Set whenever a row passes the checks, even if no id button was found
                            // in cell 0.
                            IsDelete = true;
                        }
                }
            }
            // After a deletion, SetEnableGrid is called with a non-cancel text so the grid is
            // re-enabled, rebound and refiltered.
            if (IsDelete)
            {
                SetEnableGrid("Delete",true);
                ShowAlert("با موفقیت درخواستهای انتخابی حذف شدند!");
            }
            else
            {
                ShowAlert("شما مجاز به حذف نمیباشید!");
            }
        }

        /// <summary>
        /// The search button is the only path that adds the date range to the filter.
        /// </summary>
        protected void BtnSearchEmp_Click(object sender, ImageClickEventArgs e)
        {
            FillData(true);
        }

        protected void EditStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetActionType();
            SearchWithOperationStatus();
        }

        /// <summary>
        /// Comma-joined values of every card item, including the 0 show-all item. Items 0, 3 and 7
        /// give "0,3,7", and an empty list gives "0".
        /// </summary>
        private string CardsList
        {
            get
            {
                string strList = "";
            if (EditCards.Items.Count <= 0) return "0";
            foreach (ListItem item in EditCards.Items)
            {
                strList += "," + item.Value;
            }
            if (strList != "") return strList.Remove(0, 1);
            else return "";
            }
        }
       
        /// <summary>
        /// Builds the grid filter from status, card and operation id, joins the parts with " and ",
        /// then rebinds. Unlike FillData, it adds no date or employee terms.
        /// </summary>
        private void SearchWithOperationStatus()
        {
            string filter = "";
            short status;
            // Status 0 keeps pending requests, 1 approved and 2 rejected. Column 14 with the
            // revoke buttons is turned on only for approved requests of the listed action types.
            if (EditStatus.SelectedIndex > -1)
            {
                status = Convert.ToInt16(EditStatus.SelectedValue);
                switch (status)
                {
                    case 0:
                        filter = filter + "IsFinalApproved IS NULL";
                        GrdRequestArchive.Attributes["FilterExpression"] = "";
                        GrdRequestArchive.Columns[14].Visible =false;
                        break;
                    case 1:
                        filter = filter + "IsFinalApproved = True";
                        if (ActionType == ActionEnum.TimeLeave 
                            || ActionType == ActionEnum.DailyDuty 
                            || ActionType == ActionEnum.DailyLeave 
                            || ActionType == ActionEnum.TimeDuty 
                            || ActionType == ActionEnum.TimeDutyNoReturn 
                            || ActionType == ActionEnum.ForgottenInOut 
                            || ActionType == ActionEnum.InOutCorrection 
                            || ActionType == ActionEnum.OverTime)
                        {
                            GrdRequestArchive.Columns[14].Visible=true;
                        }
                        else
                            GrdRequestArchive.Columns[14].Visible = false;
                        break;
                    case 2:
                        filter = filter + "IsFinalApproved = False";
                        GrdRequestArchive.Columns[14].Visible =false;
                        break;
                }
            }

            // Example: ActionType DailyLeave, status 1 and the show-all card with items 0, 3 and 7
            // give "IsFinalApproved = True and Type in(0,3,7) and OperationsID=5".
            if (EditCards.Visible)
            {
                if (!string.IsNullOrEmpty(EditCards.SelectedValue))
                {
                    if (filter != "")
                        filter = filter + " and ";
                    if (EditCards.SelectedValue == "0")
                    {
                        filter = filter + "Type in(" + CardsList + ")";
                    }
                    else
                    {
                        filter = filter + "Type =" + EditCards.SelectedValue;
                    }
                }   
            }
            else if (!EditCards.Visible && CardNo > 0)
            {
                // With the drop-down hidden the fixed CardNo applies, so ForgottenInOut adds "Type
                // =100", while a CardNo of 0 adds no term.
                if (filter != "")
                    filter = filter + " and ";
                filter = filter + "Type =" + CardNo.ToString();
            }
            if (OperationsId > 0)
            {
                if (filter != "")
                    filter = filter + " and ";
                filter = filter + "OperationsID=" + OperationsId.ToString();
            }
            else
            {
                // With no operation id, the grid's FilterExpression attribute is also cleared.
                GrdRequestArchive.Attributes["FilterExpression"] = "";
            }
            // Assigned only after every part is built, then the grid is rebound so the filter
            // applies to the table from GrdRequestArchive_DataSourceRequested.
            GrdRequestArchive.FilterExpression = filter;
            GrdRequestArchive.BindDataSource();
        }

        protected void BtnChangeView_Click(object sender, EventArgs e)
        {
            // The view is flipped first, so the first click after load, where it starts true,
            // switches to the other view. The button text and tooltip are then set for the new
            // state, and the grid is refiltered without dates.
            IsCurentView = !IsCurentView;
            if (IsCurentView)
            {
                BtnChangeView.Text = "مجوزهای شخصی";
                BtnChangeView.ToolTip = "";
            }
            else
            {
                BtnChangeView.Text = "مجوزهای از طرف";
                BtnChangeView.ToolTip = "مجوزهایی که از طرف پرسنل ثبت کرده ایید";
            }
            SetActionType();
            FillData(false);
        }

        protected void BtnRefresh_Click(object sender, ImageClickEventArgs e)
        {
            // Refresh reuses SetEnableGrid with a non-cancel text to re-enable, rebind and
            // refilter the grid.
            SetEnableGrid("OK", true);
        }

        protected void EditCards_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new card choice reapplies the action type settings before filtering on the
            // selected card.
            SetActionType();
            SearchWithOperationStatus();
        }

        /// <summary>
        /// Applies the same status, card and operation rules as SearchWithOperationStatus, though
        /// pending is written as Isnull(IsFinalApproved,-1) = -1. When isSearchDate is true it adds
        /// the date range, and for managers and supervisors it adds an employee term from the view
        /// toggle.
        /// </summary>
        private void FillData(bool isSearchDate)
        {
            string filter = "";
            short status;
            if (EditStatus.SelectedIndex > -1)
            {
                status = Convert.ToInt16(EditStatus.SelectedValue);
                switch (status)
                {
                    case 0:
                        filter = filter + "Isnull(IsFinalApproved,-1) = -1";
                        GrdRequestArchive.Columns[14].Visible = false;
                        break;
                    case 1:
                        filter = filter + "IsFinalApproved = True";
                        if (ActionType == ActionEnum.TimeLeave 
                            || ActionType == ActionEnum.DailyDuty 
                            || ActionType == ActionEnum.DailyLeave 
                            || ActionType == ActionEnum.TimeDuty 
                            || ActionType == ActionEnum.TimeDutyNoReturn 
                            || ActionType == ActionEnum.ForgottenInOut
                            || ActionType == ActionEnum.InOutCorrection
                            || ActionType == ActionEnum.OverTime)
                        {
                            GrdRequestArchive.Columns[14].Visible = true;
                        }
                        else
                            GrdRequestArchive.Columns[14].Visible = false;
                        break;
                    case 2:
                        filter = filter + "IsFinalApproved = False";
                        GrdRequestArchive.Columns[14].Visible = false;
                        break;
                }
            }

            if (EditCards.Visible)
            {
                if (!string.IsNullOrEmpty(EditCards.SelectedValue))
                {
                    if (filter != "")
                        filter = filter + " and ";
                    if (EditCards.SelectedValue == "0")
                    {
                        filter = filter + "Type in(" + CardsList + ")";
                    }
                    else
                    {
                        filter = filter + "Type =" + EditCards.SelectedValue;
                    }
                }
            }
            else if (!EditCards.Visible && CardNo > 0)
            {
                if (filter != "")
                    filter = filter + " and ";
                filter = filter + "Type =" + CardNo.ToString();
            }
            if (OperationsId > 0)
            {
                if (filter != "")
                    filter = filter + " and ";
                filter = filter + "OperationsID=" + OperationsId.ToString();
            }
            // The from date bounds StartDate from below as entered. The upper bound is one day
            // after the chosen end date, formatted by ShDate.DateToStr. Each bound needs a valid,
            // non-empty picker.
            if (isSearchDate)
            {
                if (EditFromDate.IsValid && EditFromDate.DateSelect!="")
                {
                    if (filter != "")
                        filter = filter + " and ";
                    filter = filter + "StartDate >='" + EditFromDate.DateSelect + "'";
                }
                if (EditToDate.IsValid && EditToDate.DateSelect != "")
                {
                    if (filter != "")
                        filter = filter + " and ";
                    filter = filter + "StartDate <='" + ShDate.DateToStr(EditToDate.Date.AddDays(1), true) + "'";
                }
            }
            // BtnChangeView is visible only to managers and supervisors. Their current view keeps
            // rows with their own EMP_NO, and the other view keeps the rows of other employees;
            // for employee 42 in the other view the term is "EMP_NO <> 42".
            if (BtnChangeView.Visible)
            {
                if (IsCurentView)
                {
                    if (filter != "")
                        filter = filter + " and ";
                    filter = filter + "EMP_NO=" + Mc.UserData.EmpNo.ToString();
                }
                else
                {
                    if (filter != "")
                        filter = filter + " and ";
                    filter = filter + "EMP_NO <> " + Mc.UserData.EmpNo.ToString();
                }
            }
            GrdRequestArchive.FilterExpression = filter;
            GrdRequestArchive.BindDataSource();
        }
    }
}
