/*
 * Renders one workflow request for a decision and carries out the accept, reject, move-up and
 * review actions on it. SetUc reloads the request by RequestID and rebuilds the request-specific
 * child controls inside PH_Container. Each action button first opens the shared message box
 * through Message, with the action name in btn_okMSG.CommandArgument. btn_okMSG_Click then runs
 * Accept, Reject or MoveUp, and each of these reopens the box as an alert tagged with an "...OK"
 * argument that closes the control through On_CancelUserControl. RequestID is recovered on
 * postbacks from BtnAccept.CommandArgument or the grid's "RequestID" attribute, and three
 * parallel-mode flags are kept in view state.
 */
using System;
using System.Web;
using ZENMEFEN.WorkFlows.Model;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.Tools;

namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public class ShowRequestForDecision : BaseUC
    {
        protected HtmlGenericControl TBL_MSG;
        protected Label lblConfirm;
        protected Image Image1;
        protected Button btn_cancelMSG;
        protected Button btn_okMSG;
        protected HtmlTableRow trBtn;
        protected ImageButton BtnAccept;
        protected ImageButton BtnReject;
        protected ImageButton BtnReview;
        protected ImageButton BtnMoveUp;
        protected HtmlTableRow trReviewed;
        protected HtmlGenericControl divGrdEmployees;
        protected ZENMEFEN.Tools.Component.GridViewEx GrdEmployees;
        protected HtmlGenericControl divReviewed;
        protected Label lblDate;
        protected Panel PanOpinion;
        protected RadioButton RbNoAnswer;
        protected RadioButton RbAccept;
        protected RadioButton RbReject;
        protected TextBox EditDesc;
        protected CheckBox EditIs_ShowPersonal;
        protected Literal ltlRemoved;
        protected Literal ltlCount;
        protected Button btnCancelReview;
        protected Button btnSaveReview;
        protected Panel PanRequest;
        protected PlaceHolder PH_Container;
        protected Label LblMessage;
        protected Button btnClose;

        /// <summary>
        /// Stored in view state under "spage" as the string form of the bool. Convert.ToBoolean
        /// returns false for a missing (null) entry, and the catch turns any text that cannot be
        /// parsed into false.
        /// </summary>
        public bool IsParallel
        {
            get
            {
                try
                {
                    return Convert.ToBoolean(ViewState["spage"]);
                }
                catch
                {
                    return false;
                }
            }
            set { ViewState.Add("spage", value.ToString()); }
        }
        /// <summary>
        /// Same view-state pattern as IsParallel, under the key "IsParallelForSection". Every
        /// RequestParallelApproval.Insert call in this control passes its negation as the last
        /// argument.
        /// </summary>
        public bool IsParallelForSection
        {
            get
            {
                try
                {
                    return Convert.ToBoolean(ViewState["IsParallelForSection"]);
                }
                catch
                {
                    return false;
                }
            }
            set { ViewState.Add("IsParallelForSection", value.ToString()); }
        }
        /// <summary>
        /// Same view-state pattern, under the key "IsNew". In SetUc, with IsParallel, it forces the
        /// decision buttons visible. In GrdEmployees_DataSourceRequested it keeps the review row
        /// shown at full width when there are no reviews.
        /// </summary>
        public bool IsParallelNew
        {
            get
            {
                try
                {
                    return Convert.ToBoolean(ViewState["IsNew"]);
                }
                catch
                {
                    return false;
                }
            }
            set { ViewState.Add("IsNew", value.ToString()); }
        }

        /// <summary>
        /// Switches the review editor as a whole: the save and cancel buttons, the opinion radio
        /// panel, the description box and the show-personal check box. Enabled is kept in view
        /// state, so the setting carries across postbacks until it is changed again.
        /// </summary>
        private void SetIsEnableIdeaPan(bool isEnabled)
        {
            btnCancelReview.Enabled = isEnabled;
            btnSaveReview.Enabled = isEnabled;
            PanOpinion.Enabled = isEnabled;

            EditDesc.Enabled = isEnabled;
            EditIs_ShowPersonal.Enabled = isEnabled;
        }

        /// <summary>
        /// Finds the control that caused the postback. Controls that post through __doPostBack put
        /// their UniqueID in __EVENTTARGET, so that is tried first. Plain buttons leave it empty
        /// and appear only as a form key. Image buttons post "name.x" and "name.y" keys instead of
        /// their name. Only a key ending "$BtnOk.x" is rewritten, so "uc1$BtnOk.x" becomes
        /// "uc1$BtnOk" and resolves, while other image buttons' ".x" keys find no control.
        /// </summary>
        public System.Web.UI.Control GetPostBackControl(System.Web.UI.Page page)
        {
            string ctrlname = page.Request.Params.Get("__EVENTTARGET");
            if (ctrlname != null && ctrlname != string.Empty)
                return page.FindControl(ctrlname);
            else
            {
                try
                {

                    System.Collections.IEnumerator ctrlStr = page.Request.Form.GetEnumerator();
                    while (ctrlStr.MoveNext())
                    {
                        // Returns the first form key that resolves to a Button or ImageButton, so
                        // the order of the form keys decides the result. It returns null when none
                        // matches or when FindControl throws.
                        if (ctrlStr.Current != null)
                        {
                            string strCtl = ctrlStr.Current.ToString().Replace("$BtnOk.x", "$BtnOk");
                            Control c = page.FindControl(strCtl);
                            if (c is ImageButton || c is Button)
                                return c;
                        }
                    }
                    return null;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Rebuilds everything tied to the request on every call: it reloads CurrentRequest, sets
        /// trBtn visibility and re-creates the child controls. Dynamically loaded controls are not
        /// kept between requests, so every postback handler calls this again before the page
        /// renders.
        /// </summary>
        private void SetUc()
        {
            // On a postback RequestID can come back below 1, so the id stored in
            // BtnAccept.CommandArgument by SettingControl is used instead.
            if (this.RequestID < 1)
                this.RequestID = Convert.ToInt32(BtnAccept.CommandArgument);


            this.CurrentRequest = WorkFlowsDatabase.Instance.Requests.GetDataById(this.RequestID);
            // If GetDataById returns null, nothing below runs: trBtn keeps its previous visibility
            // and the old child controls stay in PH_Container.
            if (this.CurrentRequest != null)
            {
                if (IsParallel && IsParallelNew)
                {
                    trBtn.Visible = true;
                }
                else
                {
                    // Outside the parallel-new case the buttons show when AcceptCode is 21 and
                    // IsFinalApproved is true, or when IsFinalApproved has no value at all.
                    // Example: AcceptCode 5 with IsFinalApproved false hides them; AcceptCode 21
                    // with IsFinalApproved true shows them.
                    if (this.CurrentRequest.AcceptCode == 21 && this.CurrentRequest.IsFinalApproved.HasValue && CurrentRequest.IsFinalApproved.Value)
                        trBtn.Visible = true;
                    else
                        trBtn.Visible = this.CurrentRequest.IsFinalApproved.HasValue ? false : true;

                    // The next two checks can only hide the buttons. A request starting before
                    // Mc.StartDate is hidden. So is a request that has been moved up at least once
                    // (MoveUpCnt > 0) whose CurEmpNo differs from Mc.UserData.EmpNo.
                    if (Mc.StartDate.HasValue && this.CurrentRequest.StartDate < Mc.StartDate)
                        trBtn.Visible = false;

                    if (this.CurrentRequest.MoveUpCnt > 0 && CurrentRequest.CurEmpNo != Mc.UserData.EmpNo)
                        trBtn.Visible = false;
                }

                this.PageMode = Model.PageModeEnum.ForDecision;
                // Cleared first so that repeated SetUc calls in one request, for example in
                // Message and again in a click handler, do not add duplicate controls with the
                // same ID.
                PH_Container.Controls.Clear();
                // First of two independent switches. This one picks a card control by request
                // Type, and the next one picks by OperationsId. A request matching a case in both
                // gets two controls, and one matching neither gets none.
                switch ((WFCardNoEnum)this.CurrentRequest.Type)
                {
                    case WFCardNoEnum.ForgottenInOut:
                        ForgottenInOutRequest forgottenInOutRequest = (ForgottenInOutRequest)LoadControl("~/Employee/UC/ForgottenInOutRequest.ascx");
                        // The ID includes RequestID so the same request produces the same control
                        // ID on each postback. ASP.NET needs a matching ID to restore the child's
                        // view state and route its events.
                        forgottenInOutRequest.ID = "ForgottenInOutRequest" + RequestID.ToString();
                        forgottenInOutRequest.CurrentRequest = this.CurrentRequest;
                        forgottenInOutRequest.PageMode = this.PageMode;
                        forgottenInOutRequest.SettingPage(PageMode);
                        PH_Container.Controls.Add(forgottenInOutRequest);
                        break;
                    case WFCardNoEnum.InOutCorrection:
                        InOutCorrectionRequest inOutCorrectionRequest = (InOutCorrectionRequest)LoadControl("~/Employee/UC/InOutCorrectionRequest.ascx");
                        inOutCorrectionRequest.ID = "InOutCorrectionRequest" + RequestID.ToString();
                        inOutCorrectionRequest.CurrentRequest = this.CurrentRequest;
                        inOutCorrectionRequest.PageMode = this.PageMode;
                        inOutCorrectionRequest.SettingPage(PageMode);
                        PH_Container.Controls.Add(inOutCorrectionRequest);
                        break;
                    case (WFCardNoEnum)Model.Ext.RequestTypeEnum.InOutTypeCorrectionRequest:
                        InOutTypeCorrectionRequest inOutTypeCorrectionRequest = (InOutTypeCorrectionRequest)LoadControl("~/Employee/UC/InOutTypeCorrectionRequest.ascx");
                        inOutTypeCorrectionRequest.ID = "InOutTypeCorrectionRequest" + RequestID.ToString();
                        inOutTypeCorrectionRequest.CurrentRequest = this.CurrentRequest;
                        inOutTypeCorrectionRequest.PageMode = this.PageMode;
                        inOutTypeCorrectionRequest.SettingPage(PageMode);
                        PH_Container.Controls.Add(inOutTypeCorrectionRequest);
                        break;
                    case WFCardNoEnum.ShiftReplace:
                        ShiftReplaceRequest shiftReplaceRequest = (ShiftReplaceRequest)LoadControl("~/Employee/UC/ShiftReplaceRequest.ascx");
                        shiftReplaceRequest.ID = "ShiftReplaceRequest" + RequestID.ToString();
                        shiftReplaceRequest.CurrentRequest = this.CurrentRequest;
                        shiftReplaceRequest.PageMode = this.PageMode;
                        shiftReplaceRequest.SettingPage(PageMode);
                        PH_Container.Controls.Add(shiftReplaceRequest);
                        break;
                    case WFCardNoEnum.Overtime:
                        OvertimeRequest overtimeRequest = (OvertimeRequest)LoadControl("~/Employee/UC/OvertimeRequest.ascx");
                        overtimeRequest.ID = "OvertimeRequest" + RequestID.ToString();
                        overtimeRequest.CurrentRequest = this.CurrentRequest;
                        overtimeRequest.PageMode = this.PageMode;
                        overtimeRequest.SettingPage(PageMode);
                        PH_Container.Controls.Add(overtimeRequest);
                        break;
                    case WFCardNoEnum.LeaveAddition:
                        LeaveAdditionRequest leaveAdditionRequest = (LeaveAdditionRequest)LoadControl("~/Employee/UC/LeaveAdditionRequest.ascx");
                        leaveAdditionRequest.ID = "LeaveAdditionRequest" + RequestID.ToString();
                        leaveAdditionRequest.CurrentRequest = this.CurrentRequest;
                        leaveAdditionRequest.PageMode = this.PageMode;
                        leaveAdditionRequest.SettingPage(PageMode);
                        PH_Container.Controls.Add(leaveAdditionRequest);
                        break;
                }
                // The second switch, on OperationsId: day or time variants of leave and duty, plus
                // duty-not-return. For parallel day requests, an Accept control is added after the
                // request control.
                switch ((CardTypeEnum)this.CurrentRequest.OperationsId)
                {


                    case CardTypeEnum.Leave:

                        if (this.CurrentRequest.IsDay)
                        {
                            DailyRequest ctlDailyRequest = (DailyRequest)LoadControl("~/Employee/UC/DailyRequest.ascx");
                            ctlDailyRequest.ID = "DailyRequest" + RequestID.ToString();
                            ctlDailyRequest.CurrentRequest = this.CurrentRequest;
                            ctlDailyRequest.PageMode = this.PageMode;
                            ctlDailyRequest.SettingPage(PageMode);
                            PH_Container.Controls.Add(ctlDailyRequest);
                            // In parallel mode the daily request gets an Accept control, filled
                            // with the title, the start and optional end date as strings, and the
                            // duration. It replaces BtnAccept. Its CancelUserControl event is
                            // wired to ac_CancelUserControl, which records the parallel approval.
                            if (IsParallel)
                            {
                                Accept ac = (Accept)LoadControl("~/Employee/UC/Accept.ascx");
                                ac.CancelUserControl += new EventHandler(ac_CancelUserControl);
                                ac.Title = CurrentRequest.Title;
                                ac.FDate = ShDate.DateToStr(CurrentRequest.StartDate);
                                // EndDate is nullable. When it has no value, ToDate is left unset.
                                if (CurrentRequest.EndDate != null)
                                    ac.ToDate = ShDate.DateToStr(CurrentRequest.EndDate.Value);
                                ac.Duration = CurrentRequest.Duration;
                                ac.SetEnable();
                                BtnAccept.Visible = false;
                                PH_Container.Controls.Add(ac);
                            }
                        }
                        else
                        {
                            TimeLeave ctlTimeLeave = (TimeLeave)LoadControl("~/Employee/UC/TimeLeave.ascx");
                            ctlTimeLeave.ID = "TimeLeave" + RequestID.ToString();
                            ctlTimeLeave.CurrentRequest = this.CurrentRequest;
                            ctlTimeLeave.PageMode = this.PageMode;
                            ctlTimeLeave.SettingPage(PageMode);
                            PH_Container.Controls.Add(ctlTimeLeave);
                        }
                        break;
                    case CardTypeEnum.Duty:
                        if (this.CurrentRequest.IsDay)
                        {
                            DailyDuty ctlDailyDuty = (DailyDuty)LoadControl("~/Employee/UC/DailyDuty.ascx");
                            ctlDailyDuty.ID = "DailyDuty" + RequestID.ToString();
                            ctlDailyDuty.CurrentRequest = this.CurrentRequest;
                            ctlDailyDuty.PageMode = this.PageMode;
                            ctlDailyDuty.SettingPage(PageMode);
                            PH_Container.Controls.Add(ctlDailyDuty);

                            if (IsParallel)
                            {
                                Accept ac = (Accept)LoadControl("~/Employee/UC/Accept.ascx");
                                ac.CancelUserControl += new EventHandler(ac_CancelUserControl);
                                ac.Title = CurrentRequest.Title;
                                ac.FDate = ShDate.DateToStr(CurrentRequest.StartDate);
                                if (CurrentRequest.EndDate != null)
                                    ac.ToDate = ShDate.DateToStr(CurrentRequest.EndDate.Value);
                                ac.Duration = CurrentRequest.Duration;
                                ac.SetEnable();
                                BtnAccept.Visible = false;
                                PH_Container.Controls.Add(ac);
                            }
                        }
                        else
                        {
                            TimeDuty ctlTimeDuty = (TimeDuty)LoadControl("~/Employee/UC/TimeDuty.ascx");
                            ctlTimeDuty.ID = "TimeDuty" + RequestID.ToString();
                            ctlTimeDuty.CurrentRequest = this.CurrentRequest;
                            ctlTimeDuty.PageMode = this.PageMode;
                            ctlTimeDuty.SettingPage(PageMode);
                            PH_Container.Controls.Add(ctlTimeDuty);
                        }



                        break;
                    case CardTypeEnum.DutyNotReturn:
                        TimeDutyNoReturn ctlTimeDutyNoReturn = (TimeDutyNoReturn)LoadControl("~/Employee/UC/TimeDutyNoReturn.ascx");
                        ctlTimeDutyNoReturn.ID = "TimeDutyNoReturn" + RequestID.ToString();
                        ctlTimeDutyNoReturn.CurrentRequest = this.CurrentRequest;
                        ctlTimeDutyNoReturn.PageMode = this.PageMode;
                        ctlTimeDutyNoReturn.SettingPage(PageMode);
                        PH_Container.Controls.Add(ctlTimeDutyNoReturn);
                        break;
                }
            }
        }

        /// <summary>
        /// Fills the review editor from one row of the reviews table. BtnReview is enabled only
        /// when the row's ReviewedByEmployeeID string equals Mc.UserData.EmpNo as a string.
        /// </summary>
        private void SetReview(System.Data.DataRow drReview)
        {
            string strEmpNo = drReview["ReviewedByEmployeeID"].ToString();
            BtnReview.Enabled = strEmpNo == Mc.UserData.EmpNo.ToString();
            // A row with no review yet has an empty or DBNull ID, and DBNull.ToString() gives "".
            // That case resets the editor to "no answer" and clears the save mode.
            if (drReview["ID"].ToString() != "")
            {
                ReviewsRow review = new ReviewsRow(drReview);
                EditDesc.Text = review.Description;
                // Status 1 selects accept and 2 selects reject; any other value, such as 0, falls
                // back to no answer.
                switch (review.ReviewStatus)
                {
                    case 1:
                        RbAccept.Checked = true;
                        RbReject.Checked = false;
                        RbNoAnswer.Checked = false;
                        break;
                    case 2:
                        RbReject.Checked = true;
                        RbAccept.Checked = false;
                        RbNoAnswer.Checked = false;
                        break;
                    default:
                        RbReject.Checked = false;
                        RbAccept.Checked = false;
                        RbNoAnswer.Checked = true;
                        break;
                }
                lblDate.Text = ShDate.DateToStr(review.ReviewDate, true);
                EditIs_ShowPersonal.Checked = review.IsShowPersonal;
                // The save mode is "IsUpdate" only when the reviewer's number equals
                // Mc.UserData.EmpNo, compared as doubles. For any other reviewer it is "IsInsert",
                // which btnSaveReview_Click treats as a new review.
                btnSaveReview.CommandArgument = Convert.ToDouble(strEmpNo) == Mc.UserData.EmpNo ? "IsUpdate" : "IsInsert";
            }
            else
            {
                EditDesc.Text = "";
                RbNoAnswer.Checked = true;
                lblDate.Text = "";
                EditIs_ShowPersonal.Checked = false;
                btnSaveReview.CommandArgument = "";
            }
        }

        /// <summary>
        /// Closes the confirmation box without acting and rebuilds the request controls for the
        /// render.
        /// </summary>
        protected void btn_cancelMSG_Click(object sender, EventArgs e)
        {
            TBL_MSG.Visible = false;
            SetUc();
        }

        /// <summary>
        /// Second step of every confirmed action. SetUc runs first so that CurrentRequest and
        /// PH_Container are loaded before Accept, Reject or MoveUp read them. Accept looks up the
        /// Accept control in PH_Container by index.
        /// </summary>
        protected void btn_okMSG_Click(object sender, EventArgs e)
        {
            TBL_MSG.Visible = false;
            SetUc();
            switch (btn_okMSG.CommandArgument)
            {
                case "Accept":
                    this.Accept();
                    break;
                case "Reject":
                    Reject();
                    break;
                case "MoveUp":
                    MoveUp();
                    break;
                // "Review" is the argument of the alert asking for a grid row, so OK only closes
                // the box.
                case "Review":
                    break;
                // The "...OK" arguments come from the result alerts, and all four close the
                // control by raising the cancel event with "OK" as the sender.
                case "AcceptOK":
                    On_CancelUserControl("OK", e);
                    break;
                case "MoveUpOK":
                    On_CancelUserControl("OK", e);
                    break;
                case "RejectOK":
                    On_CancelUserControl("OK", e);
                    break;
                case "ReviewOK":
                    On_CancelUserControl("OK", e);
                    break;
            }
        }

        /// <summary>
        /// Forwards the request up the chart. It asks Sections for a manager of Mc.UserData.EmpNo
        /// and lets Conferment replace that manager. Then it moves the request and logs the move.
        /// </summary>
        private void MoveUp()
        {
            if (this.RequestID < 1)
                this.RequestID = Convert.ToInt32(BtnAccept.CommandArgument);
            RequestRow request = this.CurrentRequest;
            // Requests with AcceptCode 21 are refused here with an alert and are not moved.
            if (request.AcceptCode == 21)
            {
                Message(true, "درخواست ابطال قابلیت ارجاع ندارد", "MoveUpOK");
                return;
            }
            int curSection = request.CurSection;
            // curSection is passed by ref, so after this call it holds whatever section
            // GetManagerOfSection sets. request.CurSection still holds the section from before the
            // call, and both are written to the move log below.
            double mEmpNo = WorkFlowsDatabase.Instance.Sections.GetManagerOfSection(Mc.UserData.EmpNo, ref curSection);

            // If the lookup returns Mc.UserData.EmpNo itself, there is nobody above to move to,
            // and the request stays where it is.
            if (mEmpNo == Mc.UserData.EmpNo)
            {
                Message(true, "در چارت سازمانی مدیر بالاتر برای شما تعریف نشده اشت", "MoveUpOK");
                return;
            }
            bool isDay;
            // When reading IsDay throws, the request is treated as a day request for the
            // conferment lookup.
            try
            {
                isDay = CurrentRequest.IsDay;
            }
            catch
            {
                isDay = true;
            }
            System.Data.DataRow newManagerrow = WorkFlowsDatabase.Instance.Conferment.GetConferment(mEmpNo, GetActionRequest(request, isDay), Convert.ToInt32(curSection));

            // If a conferment row is found, its EMP_NO replaces the manager. If not, the manager
            // from the section lookup is kept.
            if (newManagerrow != null)
                mEmpNo = Convert.ToDouble(newManagerrow["EMP_NO"]);
            // A target number of 0 or less gets the alert whose text mentions conferment, and
            // nothing is written.
            if (mEmpNo > 0)
            {
                if (WorkFlowsDatabase.Instance.Requests.MoveUp(mEmpNo, curSection, request.RequestsId))
                {
                    // The MoveUp log is written only after Requests.MoveUp reports success. It
                    // records the request, both employees, the type, the old section and the new
                    // section.
                    WorkFlowsDatabase.Instance.MoveUp.Insert(request.RequestsId, Mc.UserData.EmpNo, mEmpNo, (int)request.Type, (int)request.CurSection, Convert.ToDouble(curSection));
                    Message(true, "با موفقیت انجام شد", "MoveUpOK");
                }
                else
                {
                    Message(true, "انجام نشد", "MoveUpOK");
                }
            }
            else
            {
                Message(true, "انجام نشد<br />در تفویض اختیار شما مشکلی وجود دارد", "MoveUpOK");
            }
        }

        /// <summary>
        /// Parallel requests record an approval row instead of finalising the request, and others
        /// are saved through SaveToPwKara. Every outcome ends in an alert tagged "AcceptOK".
        /// </summary>
        private void Accept()
        {
            if (IsParallel)
            {
                Accept ac = null;
                // Controls[1] is the Accept control that SetUc adds after the daily request
                // control, when the Type switch added nothing. If that slot holds something else,
                // the cast gives null and the direct Insert below is used.
                if (PH_Container.Controls.Count > 1)
                {
                    ac = this.PH_Container.Controls[1] as Accept;
                }
                if (ac != null)
                {
                    // The approval is handed to the Accept control, which records nothing here
                    // itself. The recording and the alert happen in ac_CancelUserControl when that
                    // control raises CancelUserControl.
                    ac.AcceptRequest(null);
                    return;
                }
                else if (WorkFlowsDatabase.Instance.RequestParallelApproval.Insert(CurrentRequest.RequestsId, Mc.UserData.EmpNo, true, DateTime.Now, 0,!IsParallelForSection))
                {
                    Message(true, "درخواست " + HttpUtility.HtmlEncode(CurrentRequest.Title) + " با موفقیت تایید شد.  <br /> ", "AcceptOK");
                    return;
                }
                else
                {
                    Message(true, "درخواست " + HttpUtility.HtmlEncode(CurrentRequest.Title) + " ثبت نشد.", "AcceptOK");
                    return;
                }

            }
            string ErrorMsg = "";
            // ErrorMsg is passed by ref, so SaveToPwKara can return text in it. On success that
            // text follows the confirmation after a line break; on failure it is appended only
            // when not empty.
            if (WorkFlowsDatabase.Instance.Requests.SaveToPwKara(this.CurrentRequest, Mc.UserData.EmpNo, Mc.UserPassword, ref ErrorMsg, Mc.Parmfile.RegisterTolerance))
            {
                // The title is HTML-encoded because the message ends up in lblConfirm.Text, and
                // the text includes a <br /> tag.
                ErrorMsg = "درخواست " + HttpUtility.HtmlEncode(this.CurrentRequest.Title) + " با موفقیت تایید شد.  <br /> " + ErrorMsg;
                Message(true, ErrorMsg, "AcceptOK");
            }
            else
            {
                ErrorMsg = "درخواست " + HttpUtility.HtmlEncode(this.CurrentRequest.Title) + " ثبت نشد." + ((!string.IsNullOrEmpty(ErrorMsg)) ? ("<br />" + ErrorMsg) : "");
                Message(true, ErrorMsg, "AcceptOK");
            }
        }

        /// <summary>
        /// Records a rejection. Parallel requests get an approval row with false, and others go
        /// through Requests.AcceptRequest.
        /// </summary>
        private void Reject()
        {
            if (this.RequestID < 1)
                this.RequestID = Convert.ToInt32(BtnAccept.CommandArgument);
            if (IsParallel)
            {

                // The last argument is the negation of IsParallelForSection, as in the parallel
                // Insert calls of Accept and ac_CancelUserControl.
                if (WorkFlowsDatabase.Instance.RequestParallelApproval.Insert(CurrentRequest.RequestsId, Mc.UserData.EmpNo, false, DateTime.Now, 0,!IsParallelForSection))
                {
                    Message(true, "با موفقیت انجام شد", "RejectOK");

                    return;
                }
                else
                {
                    Message(true, " عملیات انجام نشد", "RejectOK");

                    return;
                }

            }
            // For AcceptCode 21 the call passes true with code 23 and reports under "AcceptOK".
            // Other requests pass false with code 0 and report under "RejectOK".
            if (this.CurrentRequest.AcceptCode == 21)
            {
                if (WorkFlowsDatabase.Instance.Requests.AcceptRequest(true, Mc.UserData.EmpNo, CurrentRequest.RequestsId, "", 23))
                    Message(true, "درخواست ابطال با موفقیت ثبت شد.", "AcceptOK");
                else
                    Message(true, "درخواست ابطال ثبت نشد.", "AcceptOK");
            }
            else if (WorkFlowsDatabase.Instance.Requests.AcceptRequest(false, Mc.UserData.EmpNo, this.RequestID, "", 0))
                Message(true, "با موفقیت انجام شد", "RejectOK");
        }

        /// <summary>
        /// Shows the shared message box. The command argument is set before the box opens, so the
        /// next OK click in btn_okMSG_Click knows which step follows. With isAlert true only the OK
        /// button shows; with false, cancel shows as well, making it a yes/no confirmation.
        /// </summary>
        private void Message(bool isAlert, string str, string commandArgument)
        {
            btn_okMSG.CommandArgument = commandArgument;

            // SetUc runs here so every path that shows a message also has the request controls
            // rebuilt for the render.
            this.SetUc();
            lblConfirm.Text = str;
            if (isAlert)
            {
                btn_cancelMSG.Visible = false;
                btn_okMSG.Text = "تایید";
            }
            else
            {
                btn_cancelMSG.Visible = true;
                btn_okMSG.Text = "بله";
            }
            TBL_MSG.Visible = true;
        }
        #region Events

        /// <summary>
        /// The review editor starts disabled on the first load. After that, its enabled state comes
        /// from view state, set by BtnReview_Click or btnCancelReview_Click.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                SetIsEnableIdeaPan(false);
            }
        }
        /// <summary>
        /// Prepares the control for one request. RequestID can fall back to the grid's "RequestID"
        /// attribute, which GrdEmployees_DataSourceRequested writes, and is then stored in
        /// BtnAccept.CommandArgument for later postbacks. With isClose only the child controls are
        /// removed; otherwise the request controls, the review grid and the review editor are
        /// loaded in that order.
        /// </summary>
        public void SettingControl(bool isClose)
        {
            // Move-up is offered only outside parallel mode.
            BtnMoveUp.Visible = !IsParallel;
            if (this.RequestID < 1)
                this.RequestID = Convert.ToInt32(this.GrdEmployees.Attributes["RequestID"]);
            BtnAccept.CommandArgument = this.RequestID.ToString();
            if (!isClose)
            {
                this.SetUc();
                this.GrdEmployees.BindDataSource();
                // Runs after the grid is bound so the editor is filled from the selected row's
                // data key, replacing what SetReview wrote from the first row.
                ManageReviewStatus();
            }
            else
                PH_Container.Controls.Clear();
        }
        /// <summary>
        /// Handler for the Accept control's CancelUserControl event. The sender is expected to be
        /// an AcceptFields, whose FDate and Duration are stored with the approval instead of the
        /// current time and 0. A sender of any other type gets the failure alert and nothing is
        /// written.
        /// </summary>
        void ac_CancelUserControl(object sender, EventArgs e)
        {
            AcceptFields acceptFields = sender as AcceptFields;
            if (acceptFields != null)
                if (WorkFlowsDatabase.Instance.RequestParallelApproval.Insert(this.RequestID, Mc.UserData.EmpNo, true, acceptFields.FDate, acceptFields.Duration, !IsParallelForSection))
                {
                    Message(true, "درخواست " + HttpUtility.HtmlEncode(this.CurrentRequest.Title) + " با موفقیت تایید شد.  <br /> ", "AcceptOK");
                }
                else
                {
                    Message(true, "درخواست " + HttpUtility.HtmlEncode(this.CurrentRequest.Title) + " ثبت نشد.  <br /> ", "AcceptOK");
                }
            else
            {
                Message(true, "درخواست " + HttpUtility.HtmlEncode(this.CurrentRequest.Title) + " ثبت نشد.  <br /> ", "AcceptOK");
            }

        }
        /// <summary>
        /// Supplies the review grid's data and lays out the review area. The request id is copied
        /// into a grid attribute so SettingControl can recover it.
        /// </summary>
        protected void GrdEmployees_DataSourceRequested(out System.Data.DataTable dataSource)
        {
            int selectedIndex = this.GrdEmployees.SelectedIndex;
            dataSource = WorkFlowsDatabase.Instance.Reviews.GetManagerReviewsByRequestId(RequestID, false);
            GrdEmployees.Attributes.Add("RequestID", RequestID.ToString());
            // With reviews present, the grid and the editor share the row at 30% and 70%. The
            // selected index is kept when it is above 0 and otherwise reset to 0, so -1 becomes 0.
            // The editor is still filled from row 0 whatever index is kept.
            if (dataSource != null && dataSource.Rows != null && dataSource.Rows.Count > 0)
            {
                trReviewed.Visible = true;
                divGrdEmployees.Visible = true;
                this.GrdEmployees.SelectedIndex = selectedIndex > 0 ? selectedIndex : 0;
                SetReview(dataSource.Rows[0]);
                divGrdEmployees.Style["width"] = "30%";
                divReviewed.Style["width"] = "70%";
            }
            else
            {
                // With no reviews the grid is hidden. The editor row is shown at full width for
                // parallel-new requests, or outside parallel mode when IsFinalApproved has no
                // value. Otherwise the editor row is hidden too.
                if (IsParallel)
                {
                    if (IsParallelNew)
                    {
                        trReviewed.Visible = true;
                        this.divReviewed.Style["width"] = "100%";
                    }
                    else
                    {
                        trReviewed.Visible = false;
                        divGrdEmployees.Style["width"] = "30%";
                        divReviewed.Style["width"] = "70%";
                    }
                }
                else if (!CurrentRequest.IsFinalApproved.HasValue)
                {
                    trReviewed.Visible = true;
                    this.divReviewed.Style["width"] = "100%";
                }
                else
                {
                    trReviewed.Visible = false;
                    divGrdEmployees.Style["width"] = "30%";
                    divReviewed.Style["width"] = "70%";
                }
                divGrdEmployees.Visible = false;
            }


        }
        /// <summary>
        /// First step of accepting: it only opens a yes/no confirmation tagged "Accept". The actual
        /// accept happens in btn_okMSG_Click. The SetUc after Message rebuilds the request controls
        /// a second time.
        /// </summary>
        protected void BtnAccept_Click(object sender, ImageClickEventArgs e)
        {
            Message(false, "شما گزینه تایید را انتخاب کرده اید.<br />آیا ادامه میدهید؟", "Accept");
            this.SetUc();
        }

        /// <summary>
        /// First step of rejecting, confirmed in btn_okMSG_Click through the "Reject" argument.
        /// </summary>
        protected void BtnReject_Click(object sender, ImageClickEventArgs e)
        {
            Message(false, "شما گزینه رد تایید را انتخاب کرده اید.<br />آیا ادامه میدهید؟", "Reject");
            this.SetUc();
        }

        /// <summary>
        /// Opens the review editor for input and sets the date label to today. This changes neither
        /// the stored review nor the save mode.
        /// </summary>
        protected void BtnReview_Click(object sender, ImageClickEventArgs e)
        {
            SetIsEnableIdeaPan(true);
            this.SetUc();
            lblDate.Text = ShDate.CurrentDateStr();

        }
        /// <summary>
        /// Closes the control by raising the cancel event with "Cancel" as the sender, unlike the
        /// "OK" used after a finished action.
        /// </summary>
        protected void btnClose_Click(object sender, EventArgs e)
        {
            On_CancelUserControl("Cancel", e);
        }

        /// <summary>
        /// Saves the editor as a review for RequestID. A save mode other than "IsUpdate" inserts a
        /// new review, and this includes the empty mode set for a row without a review. "IsUpdate"
        /// changes the review behind the selected grid row. Both store today's date without the
        /// time.
        /// </summary>
        protected void btnSaveReview_Click(object sender, EventArgs e)
        {
            bool isSuccess = false;
            if (this.RequestID < 1)
                this.RequestID = Convert.ToInt32(BtnAccept.CommandArgument);
            if (this.RequestID > 0)
            {

                // Radio buttons map to a status in order: accept wins, then reject, and neither
                // gives NoAnswer.
                Model.ReviewStatusesEnum reviewstatuses = RbAccept.Checked ? Model.ReviewStatusesEnum.Acceptive : RbReject.Checked ? Model.ReviewStatusesEnum.regret : Model.ReviewStatusesEnum.NoAnswer;



                if (btnSaveReview.CommandArgument != "IsUpdate")
                {
                    if (WorkFlowsDatabase.Instance.Reviews.Insert(this.RequestID, Mc.UserData.EmpNo, EditDesc.Text, (short)reviewstatuses, DateTime.Now.Date, EditIs_ShowPersonal.Checked) > 0)
                    {
                        isSuccess = true;
                        Message(true, "با موفقیت انجام شد", "ReviewOK");
                    }
                }
                else
                {
                    // An update needs a selected row, whose data key supplies the review Id. With
                    // no selection, an alert tagged "Review" is shown and nothing is saved.
                    if (this.GrdEmployees.SelectedIndex < 0)
                    {
                        Message(true, "یک ردیف انتخاب کنید", "Review");
                    }
                    else if (this.GrdEmployees.SelectedDataKey != null)
                    {

                        ReviewsRow review = new ReviewsRow(this.GrdEmployees.SelectedDataKey.Values);
                        if (WorkFlowsDatabase.Instance.Reviews.Update(review.Id, Mc.UserData.EmpNo, EditDesc.Text, (short)reviewstatuses, DateTime.Now.Date, EditIs_ShowPersonal.Checked) > 0)
                        {
                            isSuccess = true;
                            Message(true, "با موفقیت انجام شد", "ReviewOK");
                        }
                    }
                }
            }
            // When nothing was saved, no Message call has rebuilt the request controls on the
            // success path, so SetUc runs here instead. For example, a failed Insert shows no
            // alert but still re-renders the request.
            if (!isSuccess)
                this.SetUc();
        }

        /// <summary>
        /// Disables the editor again without touching its values or the stored review, and rebuilds
        /// the request controls.
        /// </summary>
        protected void btnCancelReview_Click(object sender, EventArgs e)
        {
            SetIsEnableIdeaPan(false);
            SetUc();
        }

        /// <summary>
        /// Selecting another grid row refills the editor from that row's data key values.
        /// </summary>
        protected void GrdEmployees_SelectedIndexChanged(object sender, EventArgs e)
        {
            ManageReviewStatus();
        }

        /// <summary>
        /// Data-key counterpart of SetReview. It reads ReviewedByEmployeeID, ID and the review
        /// fields from the selected row's key values and applies the same status mapping and
        /// save-mode rule. When no row is selected, the editor is left as it is.
        /// </summary>
        private void ManageReviewStatus()
        {
            if (this.GrdEmployees.SelectedDataKey != null && this.GrdEmployees.SelectedDataKey.Values != null)
            {
                string strEmpNo = this.GrdEmployees.SelectedDataKey.Values["ReviewedByEmployeeID"].ToString();
                BtnReview.Enabled = strEmpNo == Mc.UserData.EmpNo.ToString();
                if (this.GrdEmployees.SelectedDataKey.Values["ID"].ToString() != "")
                {
                    ReviewsRow review = new ReviewsRow(this.GrdEmployees.SelectedDataKey.Values);
                    EditDesc.Text = review.Description;
                    if (review.ReviewStatus == 1)
                    {
                        RbAccept.Checked = true;
                        RbReject.Checked = false;
                        RbNoAnswer.Checked = false;
                    }
                    else if (review.ReviewStatus == 2)
                    {
                        RbReject.Checked = true;
                        RbAccept.Checked = false;
                        RbNoAnswer.Checked = false;
                    }
                    else
                    {
                        RbReject.Checked = false;
                        RbAccept.Checked = false;
                        RbNoAnswer.Checked = true;
                    }
                    lblDate.Text = ShDate.DateToStr(review.ReviewDate, true);
                    EditIs_ShowPersonal.Checked = review.IsShowPersonal;
                    if (Convert.ToDouble(strEmpNo) == Mc.UserData.EmpNo)
                    {
                        btnSaveReview.CommandArgument = "IsUpdate";
                    }
                    else
                    {
                        btnSaveReview.CommandArgument = "IsInsert";
                    }
                }
                else
                {
                    EditDesc.Text = "";
                    RbNoAnswer.Checked = true;
                    lblDate.Text = "";
                    EditIs_ShowPersonal.Checked = false;
                    btnSaveReview.CommandArgument = "";
                }
            }
        }

        /// <summary>
        /// First step of moving the request up, confirmed in btn_okMSG_Click through the "MoveUp"
        /// argument. The button is hidden in parallel mode by SettingControl.
        /// </summary>
        protected void BtnMoveUp_Click(object sender, ImageClickEventArgs e)
        {

            Message(false, "شما گزینه ارجاع به بالا را انتخاب کرده اید.<br />آیا ادامه میدهید؟", "MoveUp");
            this.SetUc();
        }
        #endregion
    }
}
