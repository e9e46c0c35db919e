/*
 * Lists workflow requests that a warden may see in a paged, filterable grid, and lets the warden
 * open one request in a detail child control or open its reviews. On first load Page_Load sets
 * default filters and binds the grid. On every load SetUc rebuilds the child controls, using the
 * button that caused the postback and the selection saved in grid attributes. FillData turns the
 * filter inputs into a filter string kept in the grid's "FilterExpression" attribute, and GetData
 * turns that into the paged query. ltlCount and ltlRemoved carry the child-control count and the
 * IDs to skip between requests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Globalization;
using System.Text;
using System.Web.UI.HtmlControls;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.WorkFlows.Web.UC;
using ZENMEFEN.Tools;

namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public partial class WardenControl : BaseUC
    {
        /// <summary>
        /// Runs on every request. Filter defaults and the first bind happen only on the initial
        /// GET, while SetUc and the pager subscription must run on postbacks too.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The default date range runs from yesterday to today, as date strings produced by
                // ShDate.
                EditFromDate.DateSelect = ShDate.DateToStr(DateTime.Now.AddDays(-1));
                EditToDate.DateSelect = ShDate.CurrentDateStr();
                // The list-filling calls come before FillData because FillData reads their
                // selected values. FillEditOperation also fills the card list for the default
                // "all" operation.
                FillEditOperation();
                FillEditSection();
                FillData();
                // The search panel is shown only to admins or to wardens whose day window is
                // longer than one day.
                DivSearch.Visible = Mc.IsAdmin || Mc.UserData.WardenDayCount > 1;
                // Column 9 holds the reviews button; GrdRequestArchive_RowDataBound also toggles
                // its visibility on each bind, within this user setting.
                if (Mc.UserData.WardenIsShowReview != null)
                    GrdRequestArchive.Columns[9].Visible = (bool)Mc.UserData.WardenIsShowReview;
                if (Mc.UserData.WardenIsShowRequest != null)
                {
                    // Columns 0 and 16 are shown or hidden together, both following the same user
                    // setting.
                    GrdRequestArchive.Columns[0].Visible = (bool)Mc.UserData.WardenIsShowRequest;
                    GrdRequestArchive.Columns[16].Visible =  GrdRequestArchive.Columns[0].Visible;
                }
            }

            // Dynamically loaded child controls are not kept between requests. SetUc must rebuild
            // them on every load, before event handling, or their cancel events and posted values
            // would be lost.
            SetUc();
            // Event subscriptions are not kept between requests, so the pager handler is attached
            // again on every load.
            custPager.PageChanged += new CustomDelegateClass.PageChangedEventHandler(custPager_PageChanged);

        }

        /// <summary>
        /// Checks, without regard to case, whether an ID is in ltlRemoved's pipe-separated list.
        /// For example, with "uc0|uc2", both "UC2" and "uc2" return true. An empty list splits into
        /// one empty entry, which matches no non-empty ID.
        /// </summary>
        private bool InDeletedList(string controlId)
        {
            string[] del = ltlRemoved.Text.Split('|');
            for (int i = 0; i <= del.GetLength(0) - 1; i++)
            {
                if (controlId.ToLower() == del[i].ToLower())
                {
                    return true;
                }
            }

            return false;

        }

        /// <summary>
        /// Finds the control that raised the postback. The __EVENTTARGET field set by script-driven
        /// postbacks is checked first. Otherwise the posted form keys are scanned for a Button,
        /// because a submit button's name is posted only when that button was clicked.
        /// </summary>
        public Control GetPostBackControl(Page page)
        {
            string eventTarget = page.Request.Params.Get("__EVENTTARGET");
            if ((eventTarget != null) && (eventTarget != string.Empty))
            {
                return page.FindControl(eventTarget);
            }

            // Any exception while enumerating the form or resolving a control makes the method
            // return null, which SetUc treats as "no button".
            try
            {
                // Enumerate the form elements which may have caused the postback.
                IEnumerator elementEnumerator = page.Request.Form.GetEnumerator();
                // The first posted key that resolves to a Button is taken as the submitter. Other
                // posted fields, such as text boxes and hidden fields, resolve to non-Button
                // controls and are passed over.
                while (elementEnumerator.MoveNext())
                    if (elementEnumerator.Current != null)
                    {
                        string controlID = elementEnumerator.Current.ToString();
                        Control control = page.FindControl(controlID);
                        // Check if this is a valid control, and not a "special" control.
                        // There may be several special elements which may cause a
                        // postback, but we are looking for elements, which issue
                        // Page.Submit() commands, attached to buttons.
                        if (control is Button)
                            return control;

                    }
            }
            catch
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Rebuilds the child controls for the selected request. It works out which request is
        /// selected and in which mode, saves or restores that choice in grid attributes, then loads
        /// ltlCount copies of the matching user control into PH_Container.
        /// </summary>
        private void SetUc()
        {
            // The container is cleared first so that each load adds the controls afresh with the
            // same uc0, uc1, ... IDs. Matching IDs let posted values and events reach the rebuilt
            // controls.
            PH_Container.Controls.Clear();
            Control cntCtrl = GetPostBackControl(this.Page);
            // true shows the request's own detail control; false shows the ShowManagerIdea
            // control. When no grid button caused the postback, the mode is read back from the
            // "postBackControl" grid attribute.
            bool wardenMode = true;

            #region GetButton

            // Only the grid's BtnOk and BtnShowIdea buttons start a new selection. Each click
            // raises ltlCount by one and takes the request ID from the clicked button's ToolTip.
            if (cntCtrl != null)
            {
                if (cntCtrl.ID == "BtnOk")
                {
                    ltlCount.Text = (Convert.ToInt16(ltlCount.Text) + 1).ToString();
                    Button buttemp = cntCtrl as Button;
                    // The ToolTip must hold the request ID after a fixed label text is removed.
                    // Convert.ToInt32 throws if anything else is left.
                    if (buttemp != null)
                        RequestID = Convert.ToInt32(buttemp.ToolTip.Replace("انتخاب درخواست", "").Trim());
                }
                else if (cntCtrl.ID == "BtnShowIdea")
                {
                    wardenMode = false;
                    ltlCount.Text = (Convert.ToInt16(ltlCount.Text) + 1).ToString();
                    Button buttemp = cntCtrl as Button;
                    // The ID is read from the text after the first colon, up to the next colon if
                    // any, with a fixed label that starts with a newline removed. For example, a
                    // tooltip "label:42" plus that label yields 42.
                    if (buttemp != null)
                        RequestID = Convert.ToInt32(buttemp.ToolTip.Split(':')[1].Replace("\n تعداد نظر", "").Trim());
                }
            }
            else
                wardenMode = Convert.ToBoolean(GrdRequestArchive.Attributes["postBackControl"]);

            // The selection is saved in grid attributes, which the grid keeps across postbacks. A
            // later postback from a child control's button then still knows which request and mode
            // to rebuild.
            if (RequestID > 0)
            {
                GrdRequestArchive.Attributes.Add("RequestID", RequestID.ToString());
                GrdRequestArchive.Attributes.Add("postBackControl", wardenMode.ToString());
            }
            else if (RequestID < 1 && GrdRequestArchive.Attributes["RequestID"] != "")
            {
                // Restores the saved selection. If no request was ever saved, the attribute is
                // null: null differs from "", Convert.ToInt32(null) returns 0 and
                // Convert.ToBoolean(null) returns false, so RequestID becomes 0.
                RequestID = Convert.ToInt32(GrdRequestArchive.Attributes["RequestID"]);
                wardenMode = Convert.ToBoolean(GrdRequestArchive.Attributes["postBackControl"]);
            }
            #endregion

            // Child controls are built only when this lookup returns a request.
            CurrentRequest = WorkFlowsDatabase.Instance.Requests.GetDataById(RequestID);
            if (CurrentRequest != null)
            {
                // cnt is shared across all loop passes, so IDs run uc0, uc1, ... and skip any
                // listed in ltlRemoved. For example, with ltlCount "2" and ltlRemoved "uc1", the
                // controls get uc0 and uc2.
                int cnt = 0;
                if (wardenMode == false)
                {
                    // Builds one ShowManagerIdea control per counted selection. Its cancel event
                    // goes to RUSM_CancelUserControl, which closes the view and re-enables the
                    // grid.
                    for (int i = 0; i <= Convert.ToInt16(ltlCount.Text) - 1; i++)
                    {
                        #region ShowManagerIdea

                        // Load User Control
                        var buttemp = (ShowManagerIdea)(LoadControl("~/Employee/UC/ShowManagerIdea.ascx"));
                        while (InDeletedList("uc" + cnt.ToString()))
                            cnt = cnt + 1;
                        buttemp.ID = "uc" + cnt.ToString();
                        buttemp.PageMode = PageModeEnum.Delete;
                        buttemp.RequestID = RequestID;
                        buttemp.CancelUserControl += RUSM_CancelUserControl;
                        PH_Container.Controls.Add(buttemp);
                        cnt = cnt + 1;
                        #endregion

                    }
                }

                else
                {
                    // The child control type is chosen from the request's OperationsId, cast to
                    // CardTypeEnum, and, within some cases, from its Type card number. Operations
                    // not listed here build nothing.
                    switch ((CardTypeEnum)CurrentRequest.OperationsId)
                    {
                        #region Daily

                        // For Daily, a positive Type that IsDayByCardNo accepts gets DailyRequest.
                        // Otherwise Type 104 gets LeaveAdditionRequest and any other positive Type
                        // gets TimeLeave. Type 0 or less also gets LeaveAdditionRequest. The
                        // day-card test comes first, so 104 reaches its branch only when it is not
                        // a day card.
                        case CardTypeEnum.Daily:
                            if (CurrentRequest.Type > 0)
                            {
                                if (WorkFlowsDatabase.Instance.Cards.IsDayByCardNo(CurrentRequest.Type))
                                {
                                    for (int i = 0; i <= Convert.ToInt16(ltlCount.Text) - 1; i++)
                                    {
                                        #region DailyRequest

                                        // Load User Control
                                        var buttemp = (DailyRequest)(LoadControl("~/Employee/UC/DailyRequest.ascx"));
                                        while (InDeletedList("uc" + cnt.ToString()))
                                            cnt = cnt + 1;
                                        buttemp.ID = "uc" + cnt.ToString();
                                        buttemp.CurrentRequest = CurrentRequest;
                                        buttemp.PageMode = PageModeEnum.Delete;
                                        buttemp.RequestID = RequestID;
                                        // CurrentRequest, PageMode and RequestID are all assigned
                                        // before SettingPage runs, so they are already set when it
                                        // is called.
                                        buttemp.SettingPage(PageModeEnum.Delete);
                                        // Detail controls report cancel through
                                        // UC_CancelUserControl, which closes the panel and lowers
                                        // the count.
                                        buttemp.CancelUserControl += UC_CancelUserControl;
                                        PH_Container.Controls.Add(buttemp);
                                        cnt = cnt + 1;
                                        #endregion

                                    }
                                }
                                else if (CurrentRequest.Type == 104)
                                {
                                    for (int i = 0; i <= Convert.ToInt16(ltlCount.Text) - 1; i++)
                                    {
                                        #region LeaveAdditionRequest

                                        // Load User Control
                                        var buttemp = (LeaveAdditionRequest)(LoadControl("~/Employee/UC/LeaveAdditionRequest.ascx"));
                                        while (InDeletedList("uc" + cnt.ToString()))

                                            cnt = cnt + 1;
                                        buttemp.ID = "uc" + cnt.ToString();
                                        buttemp.CurrentRequest = CurrentRequest;
                                        buttemp.PageMode = PageModeEnum.Delete;
                                        buttemp.RequestID = RequestID;
                                        buttemp.SettingPage(PageModeEnum.Delete);
                                        buttemp.CancelUserControl += UC_CancelUserControl;
                                        PH_Container.Controls.Add(buttemp);
                                        cnt = cnt + 1;
                                        #endregion

                                    }
                                }
                                else
                                {
                                    for (int i = 0; i <= Convert.ToInt16(ltlCount.Text) - 1; i++)
                                    {
                                        #region TimeLeave

                                        // Load User Control
                                        var buttemp = (TimeLeave)(LoadControl("~/Employee/UC/TimeLeave.ascx"));
                                        while (InDeletedList("uc" + cnt.ToString()))
                                            cnt = cnt + 1;
                                        buttemp.ID = "uc" + cnt.ToString();
                                        buttemp.CurrentRequest = CurrentRequest;
                                        buttemp.PageMode = PageModeEnum.Delete;
                                        buttemp.RequestID = RequestID;
                                        buttemp.SettingPage(PageModeEnum.Delete);
                                        buttemp.CancelUserControl += UC_CancelUserControl;
                                        PH_Container.Controls.Add(buttemp);
                                        cnt = cnt + 1;
                                        #endregion

                                    }
                                }
                            }
                            else
                            {
                                for (int i = 0; i <= Convert.ToInt16(ltlCount.Text) - 1; i++)
                                {
                                    #region LeaveAdditionRequest


                                    // Load User Control
                                    var buttemp = (LeaveAdditionRequest)(LoadControl("~/Employee/UC/LeaveAdditionRequest.ascx"));
                                    while (InDeletedList("uc" + cnt.ToString()))
                                        cnt = cnt + 1;
                                    buttemp.ID = "uc" + cnt.ToString();
                                    buttemp.CurrentRequest = CurrentRequest;
                                    buttemp.PageMode = PageModeEnum.Delete;
                                    buttemp.RequestID = RequestID;
                                    buttemp.SettingPage(PageModeEnum.Delete);
                                    buttemp.CancelUserControl += UC_CancelUserControl;
                                    PH_Container.Controls.Add(buttemp);
                                    cnt = cnt + 1;
                                    #endregion

                                }
                            }
                            break;

                        #endregion

                        #region DutyAndOutBoundation

                        // For duty requests, a day card gets DailyDuty and any other positive Type
                        // gets TimeDuty. A Type of 0 or less builds nothing.
                        case CardTypeEnum.DutyAndOutBoundation:
                            if (CurrentRequest.Type > 0)
                            {
                                if (WorkFlowsDatabase.Instance.Cards.IsDayByCardNo(CurrentRequest.Type))
                                {
                                    for (int i = 0; i <= Convert.ToInt16(ltlCount.Text) - 1; i++)
                                    {
                                        #region DailyDuty

                                        // Load User Control
                                        var buttemp = (DailyDuty)(LoadControl("~/Employee/UC/DailyDuty.ascx"));
                                        while (InDeletedList("uc" + cnt.ToString()))
                                            cnt = cnt + 1;
                                        buttemp.ID = "uc" + cnt.ToString();
                                        buttemp.CurrentRequest = CurrentRequest;
                                        buttemp.PageMode = PageModeEnum.Delete;
                                        buttemp.RequestID = RequestID;
                                        buttemp.SettingPage(PageModeEnum.Delete);
                                        buttemp.CancelUserControl += UC_CancelUserControl;
                                        PH_Container.Controls.Add(buttemp);
                                        cnt = cnt + 1;
                                        #endregion

                                    }
                                }
                                else
                                {
                                    for (int i = 0; i <= Convert.ToInt16(ltlCount.Text) - 1; i++)
                                    {
                                        #region TimeDuty

                                        // Load User Control
                                        var buttemp = (TimeDuty)(LoadControl("~/Employee/UC/TimeDuty.ascx"));
                                        while (InDeletedList("uc" + cnt.ToString()))
                                            cnt = cnt + 1;
                                        buttemp.ID = "uc" + cnt.ToString();
                                        buttemp.CurrentRequest = CurrentRequest;
                                        buttemp.PageMode = PageModeEnum.Delete;
                                        buttemp.RequestID = RequestID;
                                        buttemp.SettingPage(PageModeEnum.Delete);
                                        buttemp.CancelUserControl += UC_CancelUserControl;
                                        PH_Container.Controls.Add(buttemp);
                                        cnt = cnt + 1;
                                        #endregion

                                    }
                                }
                            }
                            break;

                        #endregion

                        #region OverTime
                        // Overtime requests always get OvertimeRequest, whatever their Type.
                        case CardTypeEnum.OverTime:

                            for (int i = 0; i <= Convert.ToInt16(ltlCount.Text) - 1; i++)
                            {
                                #region OvertimeRequest

                                // Load User Control
                                var buttemp = (OvertimeRequest)(LoadControl("~/Employee/UC/OvertimeRequest.ascx"));
                                while (InDeletedList("uc" + cnt.ToString()))
                                    cnt = cnt + 1;
                                buttemp.ID = "uc" + cnt.ToString();
                                buttemp.CurrentRequest = CurrentRequest;
                                buttemp.PageMode = PageModeEnum.Delete;
                                buttemp.RequestID = RequestID;
                                buttemp.SettingPage(PageModeEnum.Delete);
                                buttemp.CancelUserControl += UC_CancelUserControl;
                                PH_Container.Controls.Add(buttemp);
                                cnt = cnt + 1;
                                #endregion

                            }
                            break;

                        #endregion

                        #region InOut

                        // For InOut, the Types 100, 101, 5 and 102 each map to their own
                        // correction or replacement control. Any other Type, including 0 or less,
                        // builds nothing.
                        case CardTypeEnum.InOut:

                            if (CurrentRequest.Type > 0)
                            {
                                switch (CurrentRequest.Type)
                                {
                                    case 100:
                                        for (int i = 0; i <= Convert.ToInt16(ltlCount.Text) - 1; i++)
                                        {
                                            #region ForgottenInOutRequest

                                            // Load User Control
                                            var buttemp = (ForgottenInOutRequest)(LoadControl("~/Employee/UC/ForgottenInOutRequest.ascx"));
                                            while (InDeletedList("uc" + cnt.ToString()))
                                                cnt = cnt + 1;
                                            buttemp.ID = "uc" + cnt.ToString();
                                            buttemp.CurrentRequest = CurrentRequest;
                                            buttemp.PageMode = PageModeEnum.Delete;
                                            buttemp.RequestID = RequestID;
                                            buttemp.SettingPage(PageModeEnum.Delete);
                                            buttemp.CancelUserControl += UC_CancelUserControl;
                                            PH_Container.Controls.Add(buttemp);
                                            cnt = cnt + 1;
                                            #endregion

                                        }

                                        break;

                                    case 101:
                                        for (int i = 0; i <= Convert.ToInt16(ltlCount.Text) - 1; i++)
                                        {
                                            #region InOutCorrectionRequest

                                            // Load User Control
                                            var buttemp = (InOutCorrectionRequest)(LoadControl("~/Employee/UC/InOutCorrectionRequest.ascx"));
                                            while (InDeletedList("uc" + cnt.ToString()))
                                                cnt = cnt + 1;
                                            buttemp.ID = "uc" + cnt.ToString();
                                            buttemp.CurrentRequest = CurrentRequest;
                                            buttemp.PageMode = PageModeEnum.Delete;
                                            buttemp.RequestID = RequestID;
                                            buttemp.SettingPage(PageModeEnum.Delete);
                                            buttemp.CancelUserControl += UC_CancelUserControl;
                                            PH_Container.Controls.Add(buttemp);
                                            cnt = cnt + 1;
                                            #endregion

                                        }

                                        break;
                                    case 5:
                                        for (int i = 0; i <= Convert.ToInt16(ltlCount.Text) - 1; i++)
                                        {
                                            #region InOutTypeCorrectionRequest

                                            // Load User Control
                                            var buttemp = (InOutTypeCorrectionRequest)(LoadControl("~/Employee/UC/InOutTypeCorrectionRequest.ascx"));
                                            while (InDeletedList("uc" + cnt.ToString()))
                                                cnt = cnt + 1;
                                            buttemp.ID = "uc" + cnt.ToString();
                                            buttemp.CurrentRequest = CurrentRequest;
                                            buttemp.PageMode = PageModeEnum.Delete;
                                            buttemp.RequestID = RequestID;
                                            buttemp.SettingPage(PageModeEnum.Delete);
                                            buttemp.CancelUserControl += UC_CancelUserControl;
                                            PH_Container.Controls.Add(buttemp);
                                            cnt = cnt + 1;
                                            #endregion

                                        }

                                        break;

                                    case 102:
                                        for (int i = 0; i <= Convert.ToInt16(ltlCount.Text) - 1; i++)
                                        {
                                            #region ShiftReplaceRequest

                                            // Load User Control
                                            var buttemp = (ShiftReplaceRequest)(LoadControl("~/Employee/UC/ShiftReplaceRequest.ascx"));
                                            while (InDeletedList("uc" + cnt.ToString()))
                                                cnt = cnt + 1;
                                            buttemp.ID = "uc" + cnt.ToString();
                                            buttemp.CurrentRequest = CurrentRequest;
                                            buttemp.PageMode = PageModeEnum.Delete;
                                            buttemp.RequestID = RequestID;
                                            buttemp.SettingPage(PageModeEnum.Delete);
                                            buttemp.CancelUserControl += UC_CancelUserControl;
                                            PH_Container.Controls.Add(buttemp);
                                            cnt = cnt + 1;
                                            #endregion

                                        }

                                        break;


                                }

                            }

                            break;

                        #endregion

                        #region InOutType

                        // InOutType requests get TimeDutyNoReturn. Unlike the other branches,
                        // RequestID is not assigned on this control; only CurrentRequest is set.
                        case CardTypeEnum.InOutType:

                            for (int i = 0; i <= Convert.ToInt16(ltlCount.Text) - 1; i++)
                            {
                                #region TimeDutyNoReturn

                                // Load User Control
                                var buttemp = (TimeDutyNoReturn)(LoadControl("~/Employee/UC/TimeDutyNoReturn.ascx"));
                                while (InDeletedList("uc" + cnt.ToString()))
                                    cnt = cnt + 1;
                                buttemp.ID = "uc" + cnt.ToString();
                                buttemp.CurrentRequest = CurrentRequest;
                                buttemp.PageMode = PageModeEnum.Delete;
                                buttemp.SettingPage(PageModeEnum.Delete);
                                buttemp.CancelUserControl += UC_CancelUserControl;
                                PH_Container.Controls.Add(buttemp);
                                cnt = cnt + 1;

                                #endregion

                            }

                            break;

                            #endregion


                    }
                }

                // While any child control is shown, the grid is disabled so no other row can be
                // chosen. Both cancel handlers enable it again.
                if (PH_Container.Controls.Count > 0)
                    GrdRequestArchive.Enabled = false;

            }
        }

        /// <summary>
        /// Closes the review view. Lowering ltlCount by one means the next SetUc builds one fewer
        /// control; for example, 1 becomes 0 and nothing is rebuilt, although the saved RequestID
        /// attribute remains.
        /// </summary>
        void RUSM_CancelUserControl(object sender, EventArgs e)
        {
            PH_Container.Controls.Clear();
            ltlCount.Text = (Convert.ToInt16(ltlCount.Text) - 1).ToString();
            Pan_Container.Visible = false;
            GrdRequestArchive.Enabled = true;

        }

        /// <summary>
        /// Closes a detail control in the same way as RUSM_CancelUserControl: it clears the
        /// container, lowers the count, hides the panel and re-enables the grid.
        /// </summary>
        void UC_CancelUserControl(object sender, EventArgs e)
        {
            GrdRequestArchive.Enabled = true;
            PH_Container.Controls.Clear();
            ltlCount.Text = (Convert.ToInt16(ltlCount.Text) - 1).ToString();
            Pan_Container.Visible = false;
        }

        /// <summary>
        /// Binds the operation list with an extra first row whose OperationsID is 0. FillData
        /// treats 0 as "no operation filter".
        /// </summary>
        private void FillEditOperation()
        {
            DataTable dtOperation = WorkFlowsDatabase.Instance.OperationTypes.OperationTypesGetData();
            #region AddNoneItem
            DataRow dr0 = dtOperation.NewRow();
            dr0["OperationsID"] = 0;
            dr0["NAME"] = "نمایش همه";
            dtOperation.Rows.InsertAt(dr0, 0);
            #endregion

            EditOperation.DataSource = dtOperation;
            EditOperation.DataTextField = "NAME";
            EditOperation.DataValueField = "OperationsID";
            EditOperation.DataBind();
            // Items[0] is the inserted 0 row, so the card list starts out filled for operation 0.
            FillEditCardNo(Convert.ToInt16(EditOperation.Items[0].Value));
        }
        /// <summary>
        /// Binds only the sections returned for the current user's EmpNo, with a leading SEC_NO 0
        /// row that FillData treats as "no section filter".
        /// </summary>
        private void FillEditSection()
        {
            DataTable dtSection = WorkFlowsDatabase.Instance.Sections.GetSectionByWarden(Mc.UserData.EmpNo);
            #region AddNoneItem
            DataRow dr0 = dtSection.NewRow();
            dr0["SEC_NO"] = 0;
            dr0["TITLE"] = "نمایش همه";
            dtSection.Rows.InsertAt(dr0, 0);
            #endregion

            EditSection.DataSource = dtSection;
            EditSection.DataTextField = "TITLE";
            EditSection.DataValueField = "SEC_NO";
            EditSection.DataBind();
        }
        /// <summary>
        /// Fills the card-number list for an operation. When the lookup returns null or no rows,
        /// the list is hidden and left unbound, and FillData then skips the card filter because it
        /// checks Visible.
        /// </summary>
        private void FillEditCardNo(short operationId)
        {
            DataTable dtCardNo = WorkFlowsDatabase.Instance.Cards.GetAccessData(operationId);
            if (dtCardNo == null || dtCardNo.Rows.Count < 1)
            {
                EditCardNo.Visible = false;
                return;
            }
            #region AddNoneItem
            // The leading CARD_NO 0 row is the "no card filter" choice, and FillData skips value
            // "0".
            DataRow dr0 = dtCardNo.NewRow();
            dr0["CARD_NO"] = 0;
            dr0["TITLE"] = "نمایش همه";
            dtCardNo.Rows.InsertAt(dr0, 0);
            #endregion
            EditCardNo.Visible = true;
            EditCardNo.DataSource = dtCardNo;
            EditCardNo.DataTextField = "TITLE";
            EditCardNo.DataValueField = "CARD_NO";
            EditCardNo.DataBind();
        }
        /// <summary>
        /// Builds a filter string from every search input, joining clauses with " and ", then binds
        /// the grid. The string uses DataColumn-expression syntax in places, such as
        /// Convert(...,'System.String'), which GetData rewrites into SQL before querying.
        /// </summary>
        private void FillData()
        {
            string filterExpression = "";
            
            // Status values map to conditions as follows: 0 means IsFinalApproved is null; 1 means
            // approved with AcceptCode other than 22; 2 means IsFinalApproved = 0; 3 means
            // MoveUpCnt > 0; 5 means approved with AcceptCode 22. Any other value adds no
            // condition.
            if (EditStatus.SelectedIndex > -1)
                switch (Convert.ToInt16(EditStatus.SelectedValue))
                {
                    case 0:
                        filterExpression += "IsFinalApproved IS NULL";
                        break;
                    case 1:
                        filterExpression += "IsFinalApproved = 1 AND AcceptCode<>" + ((short) 22);
                        break;
                    case 2:
                        filterExpression += "IsFinalApproved = 0";
                        break;
                    case 3:
                        filterExpression += "MoveUpCnt > 0";
                        break;

                    case 5:
                        filterExpression += "IsFinalApproved = 1 AND AcceptCode=" + ((short) 22);
                        break;
                }
            if (EditIsWardenCheck.SelectedIndex > -1)
                switch (Convert.ToInt16(EditIsWardenCheck.SelectedValue))
                {
                    case 0:
                        if (filterExpression != "") filterExpression += " and ";
                        filterExpression += "IsWardenCheck = 0";
                        break;
                    case 1:
                        if (filterExpression != "") filterExpression += " and ";
                        filterExpression += "IsWardenCheck = 1";
                        break;
                }
            // Value "0" is the inserted "all" row, so it adds no condition.
            if (EditOperation.SelectedItem != null && EditOperation.SelectedValue != "0")
            {
                if (filterExpression != "") filterExpression += " and ";
                filterExpression += "OperationsID=" + EditOperation.SelectedValue;
            }
            if (EditCardNo.SelectedItem != null && EditCardNo.Visible && EditCardNo.SelectedValue != "0")
            {
                if (filterExpression != "") filterExpression += " and ";
                filterExpression += "Type=" + EditCardNo.SelectedValue;
            }
            if (EditSection.SelectedItem != null && EditSection.SelectedValue != "0")
            {
                if (filterExpression != "") filterExpression += " and ";
                filterExpression += "SEC_NO=" + EditSection.SelectedValue;
            }
            // A date bound is applied only when that date is within WardenDayCount days of now.
            // For example, with WardenDayCount 7 and a from-date 10 days back, no lower bound is
            // added here; non-admins are still limited by the window in GetData. This check
            // applies to admins as well.
            if (EditFromDate.IsValid && EditFromDate.DateSelect != "")
            {
                if ((DateTime.Now.Subtract(EditFromDate.Date)).TotalDays <= Mc.UserData.WardenDayCount)
                {
                    if (filterExpression != "") filterExpression += " and ";
                    // Dates use yyyy-MM-dd formatted with en-US culture, so the text has Gregorian
                    // dates and Latin digits whatever the thread's culture is.
                    filterExpression += "MiladyStartDate >='" + EditFromDate.Date.Date.ToString("yyyy-MM-dd", new CultureInfo("en-US")) + "'";
                }
            }
            if (EditToDate.IsValid && EditToDate.DateSelect != "")
            {
                if ((DateTime.Now.Subtract(EditToDate.Date)).TotalDays <= Mc.UserData.WardenDayCount)
                {
                    if (filterExpression != "") filterExpression += " and ";
                    filterExpression += "MiladyStartDate <='" + EditToDate.Date.Date.ToString("yyyy-MM-dd", new CultureInfo("en-US")) + "'";
                }
            }
            if (!string.IsNullOrEmpty(EditEmpName.Text))
            {
                if (filterExpression != "") filterExpression += " and ";
                // Single quotes are doubled so the name stays inside the string literal; for
                // example, O'Neil becomes O''Neil.
                filterExpression += "Employee LIKE '%" + EditEmpName.Text.Replace("'", "''") + "%'";
            }
            if (!string.IsNullOrEmpty(EditEmpNo.Text))
            {
                if (filterExpression != "") filterExpression += " and ";
                // Emp_No is matched as text so that partial numbers match. GetData replaces this
                // Convert(...) form with ltrim(str(Emp_No)).
                filterExpression += "  Convert(Emp_No,'System.String')  like '%" + EditEmpNo.Text.Replace("'", "''") + "%'";
            }

            // The filter is kept in a grid attribute so that GetData, called from the grid's
            // data-source event or from the Excel export, can read it on this and later postbacks.
            GrdRequestArchive.Attributes["FilterExpression"] = filterExpression;
            GrdRequestArchive.BindDataSource();
        }
        /// <summary>
        /// Supplies one page of data to the grid. PageIndex 0 is changed to 1 because paging here
        /// counts from 1. totalPages actually comes back as the total row count, which is kept for
        /// the export and turned into a page count: 45 rows at size 20 give 3 pages, and 40 give 2.
        /// </summary>
        protected void GrdRequestArchive_DataSourceRequested(out DataTable dataSource)
        {
            int totalPages = 0;
            GrdRequestArchive.PageIndex = GrdRequestArchive.PageIndex == 0 ? 1 : GrdRequestArchive.PageIndex;
            dataSource = GetData(ref totalPages, GrdRequestArchive.PageIndex, GrdRequestArchive.PageSize);
            BtnSaveExcel.CommandArgument = totalPages.ToString();
            custPager.TotalPages = totalPages % GrdRequestArchive.PageSize == 0 ? totalPages / GrdRequestArchive.PageSize : (totalPages / GrdRequestArchive.PageSize) + 1;
        }

        /// <summary>
        /// Runs the paged query. For non-admins, the filter becomes a fragment that starts with
        /// JOIN and limits rows to sections and cards assigned to this warden within the last
        /// WardenDayCount days. Admins pass the filter as it is, which may be empty.
        /// </summary>
        private DataTable GetData(ref int totalPages, int pageIndex, int pageSize)
        {
            string sortExpresion;
            string filterExpression = GrdRequestArchive.Attributes["FilterExpression"];
            // Turns the DataColumn-style conversion from FillData into a SQL expression that gives
            // Emp_No as text with no leading spaces.
            filterExpression = filterExpression.Replace("Convert(Emp_No,'System.String')", "ltrim(str(Emp_No))");
            if (!Mc.IsAdmin)
            {
                // The user filter is wrapped in parentheses after the warden conditions. For
                // example, with EmpNo 12, WardenDayCount 3 and filter "IsWardenCheck = 0", the
                // result ends with "...MiladyStartDate >= GETDATE()-3 AND (IsWardenCheck = 0)".
                if (filterExpression != "")
                    filterExpression = " JOIN WardenSection ws ON WF_GetRequest_VI.SEC_NO=ws.SecNo \n " +
                               "JOIN WardenCards wc ON WF_GetRequest_VI.Type=wc.CardNo \n " +
                               "WHERE ws.WardenEmp_NO=" + Mc.UserData.EmpNo + "\n " +
                               "AND wc.WardenEmp_NO=" + Mc.UserData.EmpNo + "\n " +
                               "AND WF_GetRequest_VI.MiladyStartDate >= GETDATE()-" + Mc.UserData.WardenDayCount + "\n " +
                               "AND (" + filterExpression + ")";

                else
                    filterExpression = " JOIN WardenSection ws ON WF_GetRequest_VI.SEC_NO=ws.SecNo \n " +
                               "JOIN WardenCards wc ON WF_GetRequest_VI.Type=wc.CardNo \n " +
                               "WHERE ws.WardenEmp_NO=" + Mc.UserData.EmpNo + "\n " +
                               "AND wc.WardenEmp_NO=" + Mc.UserData.EmpNo + "\n " +
                               "AND WF_GetRequest_VI.MiladyStartDate >= GETDATE()-" + Mc.UserData.WardenDayCount;
            }
            // Uses the grid's current sort column and direction; with no sort, the newest
            // StartDate comes first.
            if (!string.IsNullOrEmpty(GrdRequestArchive.CurrentSortExpression))
            {

                sortExpresion = GrdRequestArchive.CurrentSortExpression + (GrdRequestArchive.CurrentSortDirection == SortDirection.Ascending ? " ASC" : " DESC");
            }
            else
            {
                sortExpresion = "StartDate DESC";
            }

            // Every view column is selected along with a ReviewsCount subquery per request.
            // GrdRequestArchive_RowDataBound uses ReviewsCount to hide the reviews button.
            return WorkFlowsDatabase.Instance.Requests.GetPagingData("WF_GetRequest_VI", "WF_GetRequest_VI.RequestsID", sortExpresion, pageIndex, pageSize,"WF_GetRequest_VI.*,(SELECT COUNT(1) FROM Reviews r WHERE WF_GetRequest_VI.RequestsID=r.RequestID) ReviewsCount", filterExpression, ref totalPages);
        }

        /// <summary>
        /// Applies the pager's page size and number, then rebuilds the filter and rebinds, which
        /// calls GrdRequestArchive_DataSourceRequested again.
        /// </summary>
        protected void custPager_PageChanged(object sender, CustomPageChangeArgs e)
        {
            GrdRequestArchive.PageSize = e.CurrentPageSize;
            GrdRequestArchive.PageIndex = e.CurrentPageNumber;
            FillData();
        }
        /// <summary>
        /// Only shows the panel. The selected request and its control were already set up by SetUc
        /// during Page_Load, which runs before click handlers.
        /// </summary>
        protected void BtnOk_Click(object sender, EventArgs e)
        {
            Pan_Container.Visible = true;
        }

        protected void BtnShowIdea_Click(object sender, EventArgs e)
        {
            Pan_Container.Visible = true;
        }

        /// <summary>
        /// Formats each bound row. The header row hides column 9 at the start of each bind, and any
        /// data row with reviews turns it back on, within the user's setting. So the column appears
        /// only when at least one shown request has reviews.
        /// </summary>
        protected void GrdRequestArchive_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                GrdRequestArchive.Columns[9].Visible = false;
                return;
            }
            // Cells 5 and 6 are set left-to-right; cell 14's date text, if it parses, is rewritten
            // as an ShDate string plus short time.
            if (e.Row.RowType == DataControlRowType.DataRow && e.Row.DataItem != null && e.Row.Cells.Count > 14)
            {
                e.Row.Cells[5].Attributes.Add("dir", "ltr");
                e.Row.Cells[6].Attributes.Add("dir", "ltr");
                DateTime miladyDate;
                if (DateTime.TryParse(e.Row.Cells[14].Text,out miladyDate))
                {
                    e.Row.Cells[14].Text = ShDate.DateToStr(miladyDate, true) + " " + miladyDate.ToShortTimeString();
                }

                var drv = e.Row.DataItem as DataRowView;
                // Cell 15's second child control is an ImageButton whose image shows whether
                // IsWardenCheck is set. A failed cast leaves the image unchanged.
                if (drv != null && Convert.ToBoolean(drv["IsWardenCheck"]))
                {
                    var buttonControl = e.Row.Cells[15].Controls[1] as ImageButton;
                    if (buttonControl != null) buttonControl.ImageUrl = "~/images/check.png";
                }
                else
                {
                    var buttonControl = e.Row.Cells[15].Controls[1] as ImageButton;
                    if (buttonControl != null) buttonControl.ImageUrl = "~/images/question.png";
                }
                // A request with no reviews has its reviews button hidden. Here, return only ends
                // formatting for this row.
                if (drv != null && drv["ReviewsCount"].ToString() == "0")
                {
                    var buttonControl = e.Row.Cells[9].Controls[1] as Button;
                    if (buttonControl != null)
                    {
                        buttonControl.Visible = false;
                        return;
                    }

                }
                else
                {
                    // At least one row has reviews, so the column is shown unless
                    // WardenIsShowReview says otherwise.
                    GrdRequestArchive.Columns[9].Visible =true;
                    if (Mc.UserData.WardenIsShowReview != null)
                        GrdRequestArchive.Columns[9].Visible = (bool) Mc.UserData.WardenIsShowReview;
                }

            }
        }
        /// <summary>
        /// Any command whose name contains "IsWardenCheck" updates that request, whose ID is taken
        /// from CommandArgument. The grid is then rebound so the check icon refreshes.
        /// </summary>
        protected void GrdRequestArchive_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Contains("IsWardenCheck"))
            {
                WorkFlowsDatabase.Instance.Requests.UpdateIsWardenCheck(Convert.ToInt32(e.CommandArgument));
                GrdRequestArchive.BindDataSource();
            }
        }

        /// <summary>
        /// Changing the card rebuilds the filter and rebinds.
        /// </summary>
        protected void EditCardNo_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillData();
        }

        /// <summary>
        /// The card list is refilled for the new operation before FillData, so the filter reads the
        /// new list, whose first item is the "all" row.
        /// </summary>
        protected void EditOperation_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillEditCardNo(Convert.ToInt16(EditOperation.SelectedValue));
            FillData();
        }

        protected void EditStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillData();
        }

        /// <summary>
        /// The search button rebuilds the filter from all inputs and rebinds.
        /// </summary>
        protected void BtnSearch_Click(object sender, ImageClickEventArgs e)
        {
            FillData();
        }

        /// <summary>
        /// CommandArgument holds the row count from the last bind. Asking for page 1 with a page
        /// size equal to that count returns every matching row in one page, with the same filter
        /// and sort as the grid.
        /// </summary>
        protected void BtnSaveExcel_Click(object sender, ImageClickEventArgs e)
        {
            int totalPages = Convert.ToInt32(BtnSaveExcel.CommandArgument);
            DataTable dataSource = GetData(ref totalPages, 1, totalPages);
            ExporttoExcel(dataSource);
        }

        /// <summary>
        /// Streams an HTML table served as an Excel attachment named requests.xls. There is one
        /// header cell per BoundField in grid order plus an extra Description column, and one row
        /// per data row with values taken by each column's DataField.
        /// </summary>
        private void ExporttoExcel(DataTable table)
        {
            // Buffered output is cleared first so no page markup comes before the table. Buffering
            // lets headers still be added after the first Write.
            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.ClearContent();
            HttpContext.Current.Response.ClearHeaders();
            HttpContext.Current.Response.Buffer = true;
            HttpContext.Current.Response.ContentType = "application/ms-excel";
            HttpContext.Current.Response.Write("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\">");
            HttpContext.Current.Response.AddHeader("Content-Disposition", "attachment;filename=requests.xls");
            HttpContext.Current.Response.Charset = "utf-8";
            HttpContext.Current.Response.ContentEncoding = System.Text.Encoding.GetEncoding("UTF-8");
            HttpContext.Current.Response.Write("<font style='font-size:10.0pt; font-family:Calibri;'>");
            HttpContext.Current.Response.Write("<BR><BR><BR>");
            HttpContext.Current.Response.Write("<Table border='1' bgColor='#ffffff' " +
              "borderColor='#000000' cellSpacing='0' cellPadding='0' " +
              "style='font-size:10.0pt; font-family:tahoma; background:white;'> <TR>");
            // Only BoundField columns are exported. Template and button columns have no DataField
            // and are skipped, in the header row and in the data rows alike.
            foreach (var col in GrdRequestArchive.Columns)
            {
                var c = col as BoundField;
                if (c != null)
                {
                    HttpContext.Current.Response.Write("<Td>");
                    HttpContext.Current.Response.Write("<B>");
                    HttpContext.Current.Response.Write(c.HeaderText);
                    HttpContext.Current.Response.Write("</B>");
                    HttpContext.Current.Response.Write("</Td>");
                }
            }
            HttpContext.Current.Response.Write("<Td>");
            HttpContext.Current.Response.Write("<B>");
            HttpContext.Current.Response.Write("توضیحات");
            HttpContext.Current.Response.Write("</B>");
            HttpContext.Current.Response.Write("</Td>");
            HttpContext.Current.Response.Write("</TR>");
            foreach (DataRow row in table.Rows)
            {
                HttpContext.Current.Response.Write("<TR>");
                foreach (var col in GrdRequestArchive.Columns)
                {
                    var c = col as BoundField;
                    if (c != null)
                    {
                        HttpContext.Current.Response.Write("<Td>");
                        // Values are HTML-encoded so characters such as < or & in the data do not
                        // break the table markup.
                        HttpContext.Current.Response.Write(HttpUtility.HtmlEncode(row[c.DataField].ToString()));
                        HttpContext.Current.Response.Write("</Td>");
                    }
                }
                HttpContext.Current.Response.Write("<Td>");
                HttpContext.Current.Response.Write(HttpUtility.HtmlEncode(row["Description"].ToString()));
                HttpContext.Current.Response.Write("</Td>");
                HttpContext.Current.Response.Write("</TR>");
            }
            HttpContext.Current.Response.Write("</Table>");
            HttpContext.Current.Response.Write("</font>");
            HttpContext.Current.Response.Flush();
            // Response.End stops page processing after the flush, so the rest of the page is not
            // added to the downloaded file.
            HttpContext.Current.Response.End();

        }

    }

}
