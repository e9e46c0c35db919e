/*
 * Lists an archive of workflow requests in a grid and, when a row button is clicked, rebuilds a
 * detail user control for that request inside a placeholder that is shown as a popup. On first
 * load, Page_Load sets which filter controls appear based on the user's role, fills the operation
 * list and binds the grid. On every load it calls SetUc, which finds the posted-back control,
 * works out the request id and recreates the dynamic controls. State between postbacks lives in
 * ltlCount (how many controls to create), ltlRemoved (pipe-separated IDs to skip) and the grid's
 * RequestID and postBackControl attributes. GetdataSource picks the query by role, FillData builds
 * the row filter the grid applies, and the two cancel handlers undo what SetUc opened.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.Tools.Component;

namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public partial class RequestsArchive : BaseUC
    {
        #region Event Handlers

        /// <summary>
        /// Role setup and the first bind run only on the initial request; SetUc runs on every
        /// request, postbacks included.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The popup stays hidden until BtnOk_Click or BtnShowIdea_Click sets it back to
                // display:inline.
                PnlprogrammaticPopup.Attributes["style"] = "display:none";
                // Managers see both the employee list and the view selector. Supervisors see only
                // the view selector. Everyone else sees neither, and the trManager row is hidden
                // as well.
                if (Mc.UserData.IsManager)
                {
                    EditEmpNo.Visible = true;
                    lblManagerList.Visible = true;
                    EditChangeView.Visible = true;
                    lblChangeView.Visible = true;
                    LoadEditEmpNo();

                }
                else if (Mc.UserData.IsSupervisor)
                {
                    EditEmpNo.Visible = false;
                    lblManagerList.Visible = false;
                    lblChangeView.Visible = true;
                    EditChangeView.Visible = true;
                }
                else
                {
                    EditEmpNo.Visible = false;
                    lblManagerList.Visible = false;
                    lblChangeView.Visible = false;
                    EditChangeView.Visible = false;
                    trManager.Visible = false;
                }
                // The operation list must be filled before FillData, because FillData reads
                // EditOperation.SelectedItem and SelectedValue.
                FillEditOperation();
                // FillData runs before the date pickers get their defaults. The first bind uses
                // whatever the pickers hold at that moment, and the one-year range only takes
                // effect on the next FillData call.
                FillData(true);
                EditFromDate.DateSelect = ShDate.DateToStr(DateTime.Now.AddYears(-1));
                EditToDate.DateSelect = ShDate.CurrentDateStr();
            }
            // Dynamically loaded controls must be recreated on every request, so their state and
            // events survive. That is why this call sits outside the IsPostBack check.
            SetUc();
        }
        /// <summary>
        /// Fills the manager dropdown from the sections under the current user's EmpNo and selects
        /// the first entry. GetdataSource treats index 0 as "use my own EmpNo", so a later choice
        /// only matters when its index is above 0.
        /// </summary>
        private void LoadEditEmpNo()
        {

            EditEmpNo.DataSource = WorkFlows.SqlDal.WorkFlowsDatabase.Instance.Sections.GetSubsetSection(Mc.UserData.EmpNo);
            EditEmpNo.DataValueField = "EmpManager";
            EditEmpNo.DataTextField = "ManagerName";
            EditEmpNo.DataBind();
            EditEmpNo.SelectedIndex = 0;
        }

        /// <summary>
        /// Reports whether a dynamic control ID appears in the pipe-separated ltlRemoved text,
        /// ignoring case. For example, with "uc0|UC2", "uc2" returns true. When the text is empty,
        /// Split yields one empty element, so no "uc" ID can match.
        /// </summary>
        private bool InDeletedList(string controlId)
        {
            var Arr = ltlRemoved.Text.Split('|');
            for (var i = Arr.GetLength(0) - 1; i >= 0; i--)
            {
                if (controlId.ToLower() == Arr[i].ToLower())
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Finds which control caused the postback. It first reads the __EVENTTARGET value written
        /// by client-side postbacks, then falls back to the form keys that a clicked submit button
        /// posts under its own name.
        /// </summary>
        public Control GetPostBackControl(Page page)
        {
            var tmp = page.Request.Params.Get("__EVENTTARGET");
            // A non-empty target holds the control's unique name, which FindControl resolves
            // directly.
            if (tmp != null & tmp != string.Empty)
                return page.FindControl(tmp);

            // if __EVENTTARGET is null, the control is a button type and we need to
            // iterate over the form collection to find it
            try
            {
                var ctrlStr = String.Empty;
                Control ctl;

                // iterate through the Request.Form keys to figure out the control ID
                foreach (string key in page.Request.Form)
                {
                    if (key != null)
                    {
                        ctrlStr = key;
                        ctl = page.FindControl(ctrlStr);
                        // Only a Button can match here. An ImageButton click such as BtnSearch or
                        // BtnSaveExcel does not count, so for those the method returns null.
                        if (ctl is Button)
                            return ctl;
                    }
                }
                return null;
            }
            catch
            {
                // Any exception during the scan gives null, which SetUc handles the same as "no
                // control found".
                return null;
            }
        }

        /// <summary>
        /// Works out which request to show and in which mode, then rebuilds the matching detail
        /// controls in PH_Container. A BtnOk click selects the card-specific control, BtnShowIdea
        /// selects ShowManagerIdea, and any other postback reuses the id and mode stored on the
        /// grid.
        /// </summary>
        private void SetUc()
        {
            var lastUcClicked = GetPostBackControl(Page);
            bool isClickOk = true;
            if (lastUcClicked != null)
            {
                // This compares the plain ID, not the unique name, so a BtnOk in any grid row
                // matches.
                if (lastUcClicked.ID == "BtnOk")
                {

                    // Each open raises the count by one. For example, "0" becomes "1", which later
                    // gives intlCount = 0 and exactly one control is created.
                    ltlCount.Text = (Convert.ToInt16(ltlCount.Text) + 1).ToString();
                    if (lastUcClicked is Button)
                    {
                        // The tooltip carries a fixed text prefix followed by the request id.
                        // Removing the prefix and trimming leaves the number, for example " 42"
                        // becomes 42.
                        RequestID = Convert.ToInt32((lastUcClicked as Button).ToolTip.Replace("انتخاب درخواست", "").Trim());
                    }
                }
                else if (lastUcClicked.ID == "BtnShowIdea")
                {
                    // false routes the rebuild to the ShowManagerIdea branch instead of the
                    // per-card controls.
                    isClickOk = false;
                    ltlCount.Text = (Convert.ToInt16(ltlCount.Text) + 1).ToString();
                    if (lastUcClicked is Button)
                    {
                        var toolTip = (lastUcClicked as Button).ToolTip;
                        // The id sits after the first ':' and before a fixed newline-led suffix.
                        // For example, "label: 42" followed by that suffix yields 42.
                        RequestID = Convert.ToInt32(toolTip.Split(':')[1].Replace("\n تعداد نظر", "").Trim());
                    }
                }
            }
            else
            {
                // With no identifiable control, the mode comes from the value stored earlier. A
                // missing attribute is null, and Convert.ToBoolean on a null string gives false.
                isClickOk = Convert.ToBoolean(GrdRequestArchive.Attributes["postBackControl"]);
            }

            if (RequestID > 0)
            {
                // The chosen id and mode are written onto the grid, so later postbacks without a
                // row click can rebuild the same controls.
                GrdRequestArchive.Attributes.Add("RequestID", RequestID.ToString());
                GrdRequestArchive.Attributes.Add("postBackControl", isClickOk.ToString());
            }
            else if (RequestID < 1 && GrdRequestArchive.Attributes["RequestID"] != "")
            {
                RequestID = Convert.ToInt32(GrdRequestArchive.Attributes["RequestID"]);
                isClickOk = Convert.ToBoolean(GrdRequestArchive.Attributes["postBackControl"]);
            }
            // If no request is found for the id, nothing is rebuilt and the placeholder keeps
            // whatever it already held.
            CurrentRequest = WorkFlows.SqlDal.WorkFlowsDatabase.Instance.Requests.GetDataById(RequestID);
            if (CurrentRequest != null)
            {

                var i = 0;

                // A request with any final decision, true or false, opens read-only (Browse). A
                // pending one, with a null value, opens in Edit.
                var ucMode = (CurrentRequest.IsFinalApproved.HasValue ? PageModeEnum.Browse : PageModeEnum.Edit);
                PH_Container.Controls.Clear();
                // The loops below run from 0 to intlCount inclusive, so they create exactly
                // ltlCount controls. When ltlCount is "0", intlCount is -1 and nothing is created.
                var intlCount = Convert.ToInt16(ltlCount.Text) - 1;
                if (!isClickOk)
                {
                    for (var count = 0; count <= intlCount; count++)
                    {
                        var uc = (ShowManagerIdea)LoadControl(@"~/Employee/UC/ShowManagerIdea.ascx");
                        // IDs are uc0, uc1, … with removed ones skipped. For example, with
                        // ltlRemoved "uc0" the first control becomes uc1. Keeping the IDs stable
                        // across requests lets view state and events reach the same instances.
                        while (InDeletedList("uc" + i.ToString()))
                            i++;
                        uc.ID = "uc" + i.ToString();
                        uc.PageMode = ucMode;
                        uc.RequestID = RequestID;
                        // This cancel handler hides the popup without rebinding the grid.
                        uc.CancelUserControl += RUSM_CancelUserControl;
                        PH_Container.Controls.Add(uc);
                        i++;
                    }
                }
                else
                {
                    // OperationsId is cast straight to CardTypeEnum to choose the detail control.
                    // Values with no case below leave the placeholder empty.
                    var operationId = (CardTypeEnum)(CurrentRequest.OperationsId);
                    switch (operationId)
                    {
                        // These two card types add no control, so the grid stays enabled.
                        case CardTypeEnum.EzafeCard:
                            break;
                        case CardTypeEnum.ErfCard:
                            break;
                        case CardTypeEnum.RotbeCard:

                            // A positive Type is passed to IsDayByCardNo as a card number. A
                            // day-based card gets DailyRequest, Type 104 gets
                            // LeaveAdditionRequest, and any other value gets TimeLeave.
                            if (CurrentRequest.Type > 0)
                            {
                                if (WorkFlows.SqlDal.WorkFlowsDatabase.Instance.Cards.IsDayByCardNo(CurrentRequest.Type))
                                {
                                    for (int count = 0; count <= intlCount; count++)
                                    {
                                        var uc = (DailyRequest)LoadControl(@"~/Employee/UC/DailyRequest.ascx");
                                        while (InDeletedList("uc" + i.ToString()))
                                            i++;
                                        uc.ID = "uc" + i.ToString();
                                        uc.CurrentRequest = CurrentRequest;
                                        uc.PageMode = ucMode;
                                        uc.RequestID = RequestID;
                                        uc.SettingPage(ucMode);
                                        uc.CancelUserControl += UC_CancelUserControl;
                                        PH_Container.Controls.Add(uc);
                                        i++;
                                    }
                                }
                                else if (CurrentRequest.Type == 104)
                                {
                                    for (int count = 0; count <= intlCount; count++)
                                    {
                                        var uc = (LeaveAdditionRequest)LoadControl(@"~/Employee/UC/LeaveAdditionRequest.ascx");
                                        while (InDeletedList("uc" + i.ToString()))
                                            i++;
                                        uc.ID = "uc" + i.ToString();
                                        uc.CurrentRequest = CurrentRequest;
                                        uc.PageMode = ucMode;
                                        uc.RequestID = RequestID;
                                        uc.SettingPage(ucMode);
                                        uc.CancelUserControl += UC_CancelUserControl;
                                        PH_Container.Controls.Add(uc);
                                        i++;
                                    }
                                }
                                else
                                {
                                    for (int count = 0; count <= intlCount; count++)
                                    {
                                        var uc = (TimeLeave)LoadControl(@"~/Employee/UC/TimeLeave.ascx");
                                        while (InDeletedList("uc" + i.ToString()))
                                            i++;
                                        uc.ID = "uc" + i.ToString();
                                        uc.CurrentRequest = CurrentRequest;
                                        uc.PageMode = ucMode;
                                        uc.RequestID = RequestID;
                                        uc.SettingPage(ucMode);
                                        uc.CancelUserControl += UC_CancelUserControl;
                                        PH_Container.Controls.Add(uc);
                                        i++;
                                    }
                                }
                            }
                            else
                            {

                                // When Type is zero or negative, this card always uses
                                // LeaveAdditionRequest.
                                for (int count = 0; count <= intlCount; count++)
                                {
                                    var uc = (LeaveAdditionRequest)LoadControl(@"~/Employee/UC/LeaveAdditionRequest.ascx");
                                    while (InDeletedList("uc" + i.ToString()))
                                        i++;
                                    uc.ID = "uc" + i.ToString();
                                    uc.CurrentRequest = CurrentRequest;
                                    uc.PageMode = ucMode;
                                    uc.RequestID = RequestID;
                                    uc.SettingPage(ucMode);
                                    uc.CancelUserControl += UC_CancelUserControl;
                                    PH_Container.Controls.Add(uc);
                                    i++;
                                }

                            }
                            break;
                        case CardTypeEnum.EtmamCard:
                            // As with the previous card, IsDayByCardNo chooses between the daily
                            // and time controls. Here, though, a Type of zero or below adds
                            // nothing.
                            if (CurrentRequest.Type > 0)
                            {
                                if (WorkFlows.SqlDal.WorkFlowsDatabase.Instance.Cards.IsDayByCardNo(CurrentRequest.Type))
                                {
                                    for (int count = 0; count <= intlCount; count++)
                                    {
                                        var uc = (DailyDuty)LoadControl(@"~/Employee/UC/DailyDuty.ascx");
                                        while (InDeletedList("uc" + i.ToString()))
                                            i++;
                                        uc.ID = "uc" + i.ToString();
                                        uc.CurrentRequest = CurrentRequest;
                                        uc.PageMode = ucMode;
                                        uc.RequestID = RequestID;
                                        uc.SettingPage(ucMode);
                                        uc.CancelUserControl += UC_CancelUserControl;
                                        PH_Container.Controls.Add(uc);
                                        i++;
                                    }
                                }
                                else
                                {
                                    for (int count = 0; count <= intlCount; count++)
                                    {
                                        var uc = (TimeDuty)LoadControl(@"~/Employee/UC/TimeDuty.ascx");
                                        while (InDeletedList("uc" + i.ToString()))
                                            i++;
                                        uc.ID = "uc" + i.ToString();
                                        uc.CurrentRequest = CurrentRequest;
                                        uc.PageMode = ucMode;
                                        uc.RequestID = RequestID;
                                        uc.SettingPage(ucMode);
                                        uc.CancelUserControl += UC_CancelUserControl;
                                        PH_Container.Controls.Add(uc);
                                        i++;
                                    }
                                }
                            }
                            break;
                        case CardTypeEnum.Overtime:
                            // Overtime ignores Type and always uses OvertimeRequest.
                            for (int count = 0; count <= intlCount; count++)
                            {
                                var uc = (OvertimeRequest)LoadControl(@"~/Employee/UC/OvertimeRequest.ascx");
                                while (InDeletedList("uc" + i.ToString()))
                                    i++;
                                uc.ID = "uc" + i.ToString();
                                uc.CurrentRequest = CurrentRequest;
                                uc.PageMode = ucMode;
                                uc.RequestID = RequestID;
                                uc.SettingPage(ucMode);
                                uc.CancelUserControl += UC_CancelUserControl;
                                PH_Container.Controls.Add(uc);
                                i++;
                            }
                            break;
                        case CardTypeEnum.InOutForoget:
                            if (CurrentRequest.Type > 0)
                            {
                                // Only the Type values 100, 101, 5 and 102 map to a control. Any
                                // other positive value adds nothing.
                                switch (CurrentRequest.Type)
                                {
                                    case 100:
                                        for (int count = 0; count <= intlCount; count++)
                                        {
                                            var uc = (ForgottenInOutRequest)LoadControl(@"~/Employee/UC/ForgottenInOutRequest.ascx");
                                            while (InDeletedList("uc" + i.ToString()))
                                                i++;
                                            uc.ID = "uc" + i.ToString();
                                            uc.CurrentRequest = CurrentRequest;
                                            uc.PageMode = ucMode;
                                            uc.RequestID = RequestID;
                                            uc.SettingPage(ucMode);
                                            uc.CancelUserControl += UC_CancelUserControl;
                                            PH_Container.Controls.Add(uc);
                                            i++;
                                        }
                                        break;
                                    case 101:
                                        for (int count = 0; count <= intlCount; count++)
                                        {
                                            var uc = (InOutCorrectionRequest)LoadControl(@"~/Employee/UC/InOutCorrectionRequest.ascx");
                                            while (InDeletedList("uc" + i.ToString()))
                                                i++;
                                            uc.ID = "uc" + i.ToString();
                                            uc.CurrentRequest = CurrentRequest;
                                            uc.PageMode = ucMode;
                                            uc.RequestID = RequestID;
                                            uc.SettingPage(ucMode);
                                            uc.CancelUserControl += UC_CancelUserControl;
                                            PH_Container.Controls.Add(uc);
                                            i++;
                                        }
                                        break;
                                    case 5:
                                        for (int count = 0; count <= intlCount; count++)
                                        {
                                            var uc = (InOutTypeCorrectionRequest)LoadControl(@"~/Employee/UC/InOutTypeCorrectionRequest.ascx");
                                            while (InDeletedList("uc" + i.ToString()))
                                                i++;
                                            uc.ID = "uc" + i.ToString();
                                            uc.CurrentRequest = CurrentRequest;
                                            uc.PageMode = ucMode;
                                            uc.RequestID = RequestID;
                                            uc.SettingPage(ucMode);
                                            uc.CancelUserControl += UC_CancelUserControl;
                                            PH_Container.Controls.Add(uc);
                                            i++;
                                        }
                                        break;
                                    case 102:
                                        for (int count = 0; count <= intlCount; count++)
                                        {
                                            var uc = (ShiftReplaceRequest)LoadControl(@"~/Employee/UC/ShiftReplaceRequest.ascx");
                                            while (InDeletedList("uc" + i.ToString()))
                                                i++;
                                            uc.ID = "uc" + i.ToString();
                                            uc.CurrentRequest = CurrentRequest;
                                            uc.PageMode = ucMode;
                                            uc.RequestID = RequestID;
                                            uc.SettingPage(ucMode);
                                            uc.CancelUserControl += UC_CancelUserControl;
                                            PH_Container.Controls.Add(uc);
                                            i++;
                                        }
                                        break;
                                }
                            }
                            break;
                        case CardTypeEnum.TimeDutyNoReturn:
                            // TimeDutyNoReturn also ignores Type.
                            for (int count = 0; count <= intlCount; count++)
                            {
                                var uc = (TimeDutyNoReturn)LoadControl(@"~/Employee/UC/TimeDutyNoReturn.ascx");
                                while (InDeletedList("uc" + i.ToString()))
                                    i++;
                                uc.ID = "uc" + i.ToString();
                                uc.CurrentRequest = CurrentRequest;
                                uc.PageMode = ucMode;
                                uc.RequestID = RequestID;
                                uc.SettingPage(ucMode);
                                uc.CancelUserControl += UC_CancelUserControl;
                                PH_Container.Controls.Add(uc);
                                i++;
                            }
                            break;
                    }//switch
                }


                // The grid is locked while a detail control is open. Both cancel handlers enable
                // it again.
                if (PH_Container.Controls.Count > 0)
                {
                    GrdRequestArchive.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Closes the ShowManagerIdea view. Lowering the count by one means the next SetUc creates
        /// one control fewer, for example "1" goes to "0" and nothing is rebuilt.
        /// </summary>
        private void RUSM_CancelUserControl(object sender, EventArgs e)
        {
            PH_Container.Controls.Clear();
            ltlCount.Text = (Convert.ToInt16(ltlCount.Text) - 1).ToString();
            PnlprogrammaticPopup.Attributes["style"] = "display:none";
            GrdRequestArchive.Enabled = true;
        }

        /// <summary>
        /// Closes a card detail control the same way, and also rebinds the grid when the close came
        /// from a delete action, so removed rows disappear.
        /// </summary>
        private void UC_CancelUserControl(object sender, EventArgs e)
        {
            PH_Container.Controls.Clear();
            ltlCount.Text = (Convert.ToInt16(ltlCount.Text) - 1).ToString();
            PnlprogrammaticPopup.Attributes["style"] = "display:none";
            // This check matches when the sender itself is a string with either label. A Button's
            // ToString gives its type name, which is why the next check reads its Text instead.
            if (sender.ToString().Equals("حذف") || sender.ToString().Equals("Delete"))
            {
                GrdRequestArchive.BindDataSource();
            }
            var btnsender = sender as Button;
            if (btnsender != null && btnsender.Text.Equals("حذف"))
            {
                GrdRequestArchive.BindDataSource();
            }
            GrdRequestArchive.Enabled = true;
        }

        /// <summary>
        /// The grid raises this whenever it needs rows. Role-based selection happens in
        /// GetdataSource, while FillData's filter is kept separately on the grid.
        /// </summary>
        protected void GrdRequestArchive_DataSourceRequested(out DataTable dataSource)
        {
            dataSource = GetdataSource();
        }
        /// <summary>
        /// Picks the query by role. Managers get the supervisor query for the employee chosen in
        /// EditEmpNo, or for themselves at index 0. Supervisors get it for themselves. Everyone
        /// else gets only their own requests by employee number.
        /// </summary>
        private DataTable GetdataSource()
        {
            if (Mc.UserData.IsSupervisor || Mc.UserData.IsManager)
            {
                if (Mc.UserData.IsManager)
                {
                    if (EditEmpNo.SelectedIndex > 0)
                    {
                        return WorkFlows.SqlDal.WorkFlowsDatabase.Instance.Requests.GetDataBySupervisor(Convert.ToDouble(EditEmpNo.SelectedValue));
                    }
                    else
                    {
                        return WorkFlows.SqlDal.WorkFlowsDatabase.Instance.Requests.GetDataBySupervisor(Mc.UserData.EmpNo);
                    }
                }
                else
                {
                    return WorkFlows.SqlDal.WorkFlowsDatabase.Instance.Requests.GetDataBySupervisor(Mc.UserData.EmpNo);
                }

            }
            else
            {
                return WorkFlows.SqlDal.WorkFlowsDatabase.Instance.Requests.GetDataByEmployeeNumber(Mc.UserData.EmpNo);
            }
        }   

        /// <summary>
        /// Page_Load, and so SetUc, has already rebuilt the detail control before this click
        /// handler runs. All that is left is to show the popup.
        /// </summary>
        protected void BtnOk_Click(object sender, EventArgs e)
        {
            PnlprogrammaticPopup.Attributes["style"] = "display:inline";
        }

        protected void BtnShowIdea_Click(object sender, EventArgs e)
        {

            PnlprogrammaticPopup.Attributes["style"] = "display:inline";
        }

        #endregion

        /// <summary>
        /// On the header, column 9 is hidden. A data row with zero reviews hides its own button in
        /// that cell. Any row with reviews sets the column visible again, so one reviewed row is
        /// enough to turn it back on.
        /// </summary>
        protected void GrdRequestArchive_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                GrdRequestArchive.Columns[9].Visible = false;
                return;
            }
            if (e.Row.RowType == DataControlRowType.DataRow && e.Row.DataItem != null && e.Row.Cells.Count>6)
            {
                // Cells 5 and 6 are forced to left-to-right direction inside the otherwise
                // localized grid.
                e.Row.Cells[5].Attributes.Add("dir", "ltr");
                e.Row.Cells[6].Attributes.Add("dir", "ltr");
                var item = e.Row.DataItem as System.Data.DataRowView;
                if (item != null && item["ReviewsCount"].ToString() == "0")
                {

                    // Controls[1] relies on the column template's layout, with the button as the
                    // second child of cell 9.
                    var btn = e.Row.Cells[9].Controls[1] as Button;
                    if (btn != null)
                    {
                        btn.Visible = false;
                        return;
                    }
                }
                else
                {
                    GrdRequestArchive.Columns[9].Visible = true;
                }
            }
        }

        /// <summary>
        /// Binds the operation list with an extra leading row whose OperationsID is 0 and whose
        /// label is a fixed text. FillData treats 0 as "no operation filter". The view filter then
        /// hides OperationsID 6.
        /// </summary>
        private void FillEditOperation()
        {

            var dt = WorkFlows.SqlDal.WorkFlowsDatabase.Instance.OperationTypes.OperationTypesGetData();
            var dr = dt.NewRow();
            dr["OperationsID"] = 0;
            dr["NAME"] = "نمایش همه";
            dt.Rows.InsertAt(dr, 0);
            dt.DefaultView.RowFilter="OperationsID<>6";
            EditOperation.DataSource = dt.DefaultView;
            EditOperation.DataTextField = "NAME";
            EditOperation.DataValueField = "OperationsID";
            EditOperation.DataBind();
        }

        /// <summary>
        /// Builds a row filter from every filter control, joining clauses with " and ". For
        /// example, status 1, operation 3 and view 2 with no dates or search text give
        /// "IsFinalApproved = True and OperationsID=3 and EMP_NO=&lt;own EmpNo&gt;". The grid's
        /// filter is set and rebound only when isBindDataSource is true; the string is returned
        /// either way.
        /// </summary>
        private string FillData(bool isBindDataSource = true)
        {
            string strFilter = "";
            if (EditStatus.SelectedIndex > -1)
            {
                // Status 0 means pending (null), 1 means approved and 2 means rejected. Any other
                // value adds no clause.
                switch (Convert.ToInt16(EditStatus.SelectedValue))
                {
                    case 0:
                        strFilter += "IsFinalApproved Is Null";
                        break;
                    case 1:
                        strFilter += "IsFinalApproved = True";
                        break;
                    case 2:
                        strFilter += "IsFinalApproved = False";
                        break;

                }
            }
            if (EditOperation.SelectedItem != null && EditOperation.SelectedValue != "0")
            {
                if (strFilter != "")
                    strFilter += " and ";
                strFilter += "OperationsID=" + EditOperation.SelectedValue;
            }
            if (EditFromDate.IsValid && EditFromDate.DateSelect != "")
            {
                if (strFilter != "")
                    strFilter += " and ";
                // Dates are inserted as quoted strings in the picker's own text format and
                // compared against StartDate in that form.
                strFilter = strFilter + "StartDate >='" + EditFromDate.DateSelect + "'";
            }
            if (EditToDate.IsValid && EditToDate.DateSelect != "")
            {
                if (strFilter != "")
                    strFilter += " and ";
                // The end bound is the selected day plus 12 hours, formatted by ShDate.DateToStr
                // with its second argument set to true.
                strFilter = strFilter + "StartDate <='" + ShDate.DateToStr(EditToDate.Date.AddHours(12), true) + "'";
            }
            // View index 1 excludes the user's own requests, 2 keeps only them, and 0 or -1 adds
            // no clause.
            switch (EditChangeView.SelectedIndex)
            {
                case 1:
                    if (strFilter != "")
                        strFilter += " and ";
                    strFilter = strFilter + "EMP_NO <> " + Mc.UserData.EmpNo.ToString();
                    break;
                case 2:
                    if (strFilter != "")
                        strFilter += " and ";
                    strFilter = strFilter + "EMP_NO=" + Mc.UserData.EmpNo.ToString();
                    break;
            }
            if (!string.IsNullOrEmpty(EditEmpInfo.Text))
            {
                if (strFilter != "")
                    strFilter = strFilter + " and ";
                strFilter += GetSearchEmployeStr();
            }
            if (isBindDataSource)
            {
                GrdRequestArchive.FilterExpression = strFilter;
                GrdRequestArchive.BindDataSource();
            }

            return strFilter;
        }

        /// <summary>
        /// Builds an OR of three matches: the name clause from
        /// UtilitiesTools.GetFarsiAlternatesFiletr on EmployeeName, and substring matches on Emp_No
        /// and RequestsID converted to strings. For example, "12" matches Emp_No 1205 or RequestsID
        /// 312. Single quotes are doubled only in the two substring parts.
        /// </summary>
        private string GetSearchEmployeStr()
        {
            var searchText = EditEmpInfo.Text.Replace("'", "''");
            return "((" + UtilitiesTools.GetFarsiAlternatesFiletr(EditEmpInfo.Text, "like", "EmployeeName", typeof(string)) + " ) OR (Convert(Emp_No,System.String) like '%" + searchText + "%') OR (Convert(RequestsID,System.String) like '%" + searchText + "%'))";
        }

        protected void EditStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillData(true);
        }

        protected void EditOperation_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillData(true);
        }

        /// <summary>
        /// The chosen employee changes which rows GetdataSource returns, not the filter string, so
        /// a rebind is enough here.
        /// </summary>
        protected void EditEmpNo_SelectedIndexChanged(object sender, EventArgs e)
        {

            GrdRequestArchive.BindDataSource();
        }

        protected void EditChangeView_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillData(true);
        }

        protected void BtnSearch_Click(object sender, ImageClickEventArgs e)
        {
            FillData(true);
        }

        /// <summary>
        /// Sends the rows as an HTML table under an Excel content type. It calls GetdataSource
        /// directly, so the grid's filter expression is not applied, and response.End stops the
        /// rest of the page from being rendered.
        /// </summary>
        protected void BtnSaveExcel_Click(object sender, ImageClickEventArgs e)
        {

            var response = HttpContext.Current.Response;
            response.Clear();
            response.Charset = "";
            response.ContentType = @"application/vnd.ms-excel";
            response.AddHeader("Content-Disposition", "attachment;filename=ExcelFile.xls");
            using (var stringWrite = new StringWriter())
            {
                using (var htmlWrite = new HtmlTextWriter(stringWrite))
                {
                    var dataGrid = new DataGrid { DataSource = GetdataSource() };
                    dataGrid.DataBind();
                    dataGrid.RenderControl(htmlWrite);
                    response.Write(stringWrite.ToString());
                    response.End();
                }
            }
        }
    }
}
