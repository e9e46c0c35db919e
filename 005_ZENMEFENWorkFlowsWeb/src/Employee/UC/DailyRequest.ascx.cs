/*
 * Creates, edits, views and deletes a day-range leave request for one employee, or in New mode for
 * a group of employees picked in a modal popup. Page_Load wires the date pickers to SetDuration,
 * and on first load SettingPage sets visibility, binds the card and employee lists, fills the
 * fields from CurrentRequest and shows the year totals. BtnOk_Click validates through ValidParam,
 * then inserts through Mc.RequestInsert or updates through WorkFlowsDatabase, and turns negative
 * result codes into messages. The group path runs ValidFirstForGroup once and ValidForGroup for
 * each employee. The group selection lives in Mc.SelectEmp between postbacks, and the control
 * closes through On_CancelUserControl with an "OK", "Cancel" or "Delete" tag.
 */
using System;
using System.Data;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using AjaxControlToolkit;
using ZENMEFEN.Tools;
using ZENMEFEN.Tools.Tools;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    /// <summary>
    /// Reads PageMode, RequestID and CurrentRequest to decide the mode and the record on screen,
    /// and shares Mc with the rest of the request workflow.
    /// </summary>
    public class DailyRequest : BaseUC
    {
        /// <summary>
        /// Rebuilt on each group OK and handed to Mc.SelectEmp. A control instance is created anew
        /// for every request, so this field alone would not keep the selection across postbacks.
        /// </summary>
        private ListItemCollection _licEmp;

        protected HtmlTable TBL_Show;
        protected ImageButton BtnOkHours;
        protected HtmlGenericControl TdHoliday;
        protected HtmlTable TBL_MSG;
        protected Image Image1;
        protected Label lblConfirm;
        protected Button btn_okMSG;
        protected Label lblParallelApprove;
        protected DropDownList EditCards;
        protected Label lbl_SubmittedDate;
        protected ZENMEFEN.WorkFlows.Web.UC.DatePicker EditStartDate;
        protected ZENMEFEN.WorkFlows.Web.UC.DatePicker EditEndDate;
        protected TextBox EditDuration;
        protected TextBox EditDescription;
        protected Label lblEmpNo;
        protected DropDownList EditEmpNo;
        protected LinkButton showModalPopup;
        protected Button hiddenTargetControlForModalPopup;
        protected ModalPopupExtender programmaticModalPopup;
        protected Panel programmaticPopup;
        protected Panel programmaticPopupDragHandle;
        protected LinkButton btnCheckAll;
        protected LinkButton btnRevers;
        protected Panel Container;
        protected CheckBoxList EditGroupEmpNo;
        protected LinkButton BtnGroupOk;
        protected LinkButton BtnGroupCancel;
        protected HtmlTableCell divUpload;
        protected ZENMEFEN.WorkFlows.Web.UC.imageUploadControl imageUploadControl1;
        protected Button BtnDelete;
        protected Button BtnOk;
        protected Button BtnCancel;
        protected Label lblErr;
        protected Label lblInfo;
        protected Label lblSumTime;
        protected Label lblSumRequest;
        protected Label lblSumOther;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Attached on every load, postbacks included, because event subscriptions are not kept
            // between requests. Without this, a date change after the first postback would never
            // reach SetDuration.
            EditStartDate.DateChanging += EditStartDate_DateChanging;
            EditEndDate.DateChanging += EditEndDate_DateChanging;
            // Read again on every request from the parameter file, so the attachment cell follows
            // the current setting.
            divUpload.Visible = Mc.Parmfile.WfIsAttachment;

            if (!IsPostBack)
            {
                CurrentRequest = null;
                SettingPage(PageMode);
            }
        }

        private void EditEndDate_DateChanging(object sender, EventArgs e)
        {
            SetDuration();
        }

        private void EditStartDate_DateChanging(object sender, EventArgs e)
        {
            SetDuration();
        }

        /// <summary>
        /// The group check comes before ValidParam, so a group save never runs the single-request
        /// overlap or holiday checks.
        /// </summary>
        protected void BtnOk_Click(object sender, EventArgs e)
        {
            // In New mode a non-empty group selection takes the group path, and none of the
            // single-request steps below run. SaveGroup inserts only in New mode.
            if (PageMode == PageModeEnum.New && Mc.SelectEmp != null && Mc.SelectEmp.Count > 0)
            {
                SaveGroup();
                return;
            }
            if (!ValidParam()) return;
            // One is added so both ends of the range count. If DifDays returns end minus start,
            // the same start and end day give 0 + 1 = 1. The count is kept as text because both
            // the insert and the update take the duration as a string.
            var dayinc = (ShDate.DifDays(EditEndDate.Date, EditStartDate.Date) + 1).ToString(CultureInfo.InvariantCulture);
            if (int.Parse(dayinc) > 0)
            {
                // res stays 0 when PageMode is neither New nor Edit. Below, 0 is handled like
                // success.
                var res = 0;
                if (PageMode == PageModeEnum.New)
                {
                    res = Mc.RequestInsert(CurrentEmpNo, EditCards.SelectedValue.CastShort(),
                        ActionEnum.RequestNew, EditStartDate.Date, Mc.UserData.EmpNo,
                        (int)CardTypeEnum.Leave, dayinc, EditEndDate.Date,
                        EditDescription.Text);
                    // A positive insert result is used as the new request id that the uploaded
                    // files are attached to.
                    if (res > 0) SaveAttachments(res);
                }
                else if (PageMode == PageModeEnum.Edit)
                {
                    res = WorkFlowsDatabase.Instance.Requests.Update(RequestID, CurrentEmpNo, DateTime.Now,
                        Convert.ToInt16(EditCards.SelectedValue), EditStartDate.Date, EditEndDate.Date, null, null,
                        dayinc,
                        Mc.UserData.EmpNo, (int)CardTypeEnum.Leave,
                        EditDescription.Text, ActionEnum.RequestNew, false);
                    // In Edit mode the files go to the existing RequestID, not to res.
                    if (res > 0) SaveAttachments(RequestID);
                }
                // Each code from -1 to -5 shows its own message in TBL_MSG and leaves the control
                // open so the user can correct the input.
                if (res == -1)
                {
                    ShowMessage("اطلاعات ثبت نشد");
                }
                else if (res == -2)
                {
                    ShowMessage("اطلاعات ثبت نشد\n مدیری برای شما وجود ندارد");
                }
                else if (res == -3)
                {
                    // TimeSpan.Days truncates, so a start 3 days and some hours ago shows 3.
                    ShowMessage("درخواستهای " + (DateTime.Now - EditStartDate.Date).Days +
                                " روز قبل را نمی توانید ثبت کنید\nبا مدیر سیستم صحبت کنید");
                }
                else if (res == -4)
                {
                    ShowMessage("مدت مجوز درخواستی مجاز نمی باشد");
                }
                else if (res == -5)
                {
                    ShowMessage("تعداد درخواستهای شما از سقف مجاز بیشتر می باشد.");
                }
                else if (!TBL_Show.Visible)
                {
                    On_CancelUserControl("OK", null);
                }
            }
            else
            {
                lblErr.Text = "تاریخ شروع و پایان را صحیح وارد نمایید.";
            }
        }

        protected void BtnCancel_Click(object sender, EventArgs e)
        {
            // The selection is cleared locally and in Mc.SelectEmp. Otherwise the next New request
            // would still go down the group path for the previous group.
            _licEmp = null;
            Mc.SelectEmp = null;
            showModalPopup.ToolTip = "";
            // Removes files uploaded in this session that were never moved to a request.
            imageUploadControl1.DeleteAfterCancel();
            On_CancelUserControl("Cancel", e);
        }

        protected void BtnDelete_Click(object sender, EventArgs e)
        {
            // Deletion runs only while CommandArgument is empty. ControlBinde fills it from
            // CurrentRequest.IsFinalApproved whenever a request is bound.
            if (string.IsNullOrEmpty(BtnDelete.CommandArgument))
            {
                WorkFlowsDatabase.Instance.Requests.Delete(RequestID);
                // The log entry records the request id, the client address and host name, and the
                // acting employee.
                WorkFlowsDatabase.Instance.Log.Insert("حذف درخواست", Page.Request.Url.LocalPath,
                    Mc.UserData.EmpNo,
                    "WF_RequestsDelete : " + RequestID + ";ip:" + Request.UserHostAddress + ";host=" + Request.UserHostName);
                On_CancelUserControl("Delete", e);
            }
            else
            {
                ShowMessage("امکان حذف این مجوز را ندارید!");
            }
        }

        protected void BtnOkHours_Click(object sender, ImageClickEventArgs e)
        {
            // Hides the holiday notice, then closes with the same "OK" tag as a normal save.
            TBL_Show.Visible = false;
            On_CancelUserControl("OK", null);
        }

        protected void EditEmpNo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An empty value means no employee is chosen, and CurrentEmpNo would fall back to the
            // logged-in user.
            if (EditEmpNo.SelectedIndex >= 0 && EditEmpNo.SelectedValue != "")
            {
                SetRemainKardex(CurrentEmpNo);
            }
        }

        protected void btn_okMSG_Click(object sender, EventArgs e)
        {
            TBL_MSG.Visible = false;
        }

        protected void btnCheckAll_Click(object sender, EventArgs e)
        {
            foreach (ListItem li in EditGroupEmpNo.Items)
                li.Selected = true;
            // Shown again because the postback from the popup's own buttons would otherwise render
            // it hidden.
            programmaticModalPopup.Show();
        }

        protected void btnRevers_Click(object sender, EventArgs e)
        {
            foreach (ListItem li in EditGroupEmpNo.Items)
                li.Selected = !li.Selected;
            // Inverts each tick, so selected and unselected employees swap.
            programmaticModalPopup.Show();
        }

        #region اقدامات کنترل

        /// <summary>
        /// The order matters. LoadEditCards and LoadEditEmpNo bind the lists before ControlBinde
        /// selects values in them, and SetRemainKardex runs last so it sees the selected card and
        /// employee.
        /// </summary>
        public void SettingPage(PageModeEnum pgMode)
        {
            if (pgMode == PageModeEnum.New)
            {
                BtnDelete.Visible = false;
                // Only New mode resets the dates to today and the duration to 1. Other modes keep
                // what ControlBinde loads.
                ResetEditors();
            }
            else
            {
                BtnDelete.Visible = true;
            }
            LoadEditCards();
            // Only managers and supervisors get the employee list and the group popup. For others
            // the list stays unbound, so CurrentEmpNo is their own number unless ControlBinde adds
            // the request owner.
            if (Mc.UserData.IsManager || Mc.UserData.IsSupervisor)
            {
                lblEmpNo.Visible = true;
                EditEmpNo.Visible = true;
                LoadEditEmpNo();
                showModalPopup.Visible = true;
            }
            else
            {
                lblEmpNo.Visible = false;
                EditEmpNo.Visible = false;
                showModalPopup.Visible = false;
            }
            ControlBinde();
            SetRemainKardex(CurrentEmpNo);
        }

        private void ControlBinde()
        {
            if (CurrentRequest != null)
            {
                // If the card is not in the list, IndexOf returns -1 and the selection is cleared.
                EditCards.SelectedIndex =
                    EditCards.Items.IndexOf(
                        EditCards.Items.FindByValue(CurrentRequest.Type.ToString(CultureInfo.InvariantCulture)));
                EditStartDate.DateSelect = ShDate.DateToStr(CurrentRequest.StartDate);
                // EndDate is nullable. When it has no value, the end picker keeps its current
                // date.
                if (CurrentRequest.EndDate.HasValue)
                    EditEndDate.DateSelect = ShDate.DateToStr(CurrentRequest.EndDate.Value);
                EditDuration.Text = CurrentRequest.Duration;
                EditDescription.Text = CurrentRequest.Description;
                // The request's employee may be missing from the bound list (for example when the
                // list was never loaded), so it is added. This lets the selection and CurrentEmpNo
                // point at the request's owner.
                if (EditEmpNo.Items.FindByValue(CurrentRequest.EmpNo.ToString(CultureInfo.InvariantCulture)) == null)
                {
                    var item = new ListItem(CurrentRequest.FullName,
                        CurrentRequest.EmpNo.ToString(CultureInfo.InvariantCulture));
                    EditEmpNo.Items.Add(item);
                }
                EditEmpNo.SelectedIndex =
                    EditEmpNo.Items.IndexOf(
                        EditEmpNo.Items.FindByValue(CurrentRequest.EmpNo.ToString(CultureInfo.InvariantCulture)));
                // Stored as text for BtnDelete_Click, which checks whether it is empty.
                BtnDelete.CommandArgument = CurrentRequest.IsFinalApproved.ToString();
                var dateSetted = Convert.ToDateTime(CurrentRequest.SubmittedDate);
                lbl_SubmittedDate.Text = ShDate.DateToStr(dateSetted) + " " + dateSetted.ToString("HH:mm");

                #region نمایش لیست کسانی که کارتابل دارند

                var tooltp = string.Empty;
                lblParallelApprove.Visible = false;
                // GetTooltip returns a count and fills tooltp by ref. The list shows only for more
                // than one entry, at 15 units per line, so 3 entries give a height of 45.
                var countPrallelApprove = WorkFlowsDatabase.Instance.ParallelApprove.GetTooltip(CurrentRequest.RequestsId, (int)CurrentRequest.Type, ref tooltp);
                if (countPrallelApprove > 1)
                {
                    lblParallelApprove.Visible = true;
                    lblParallelApprove.ToolTip = tooltp;
                    lblParallelApprove.Text = tooltp.Replace("\n", "<br />");
                    lblParallelApprove.Height = new Unit((countPrallelApprove)*15);
                }

                #endregion
            }
            imageUploadControl1.SetVisible(0);
            // This switch runs after SettingPage's own settings and overrides BtnDelete and
            // showModalPopup per mode. Edit hides the group link, so group entry is possible only
            // in New mode. View hides every button, while ViewOnly keeps Cancel so the user can
            // still close.
            switch (PageMode)
            {
                case PageModeEnum.Edit:
                    EditCards.Enabled = true;
                    EditEndDate.Enabled = true;
                    EditStartDate.Enabled = true;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = true;
                    BtnDelete.Visible = true;
                    EditEmpNo.Enabled = true;
                    showModalPopup.Visible = false;
                    EditDescription.Enabled = true;
                    break;
                case PageModeEnum.New:
                    EditDescription.Enabled = true;
                    EditCards.Enabled = true;
                    EditEndDate.Enabled = true;
                    EditStartDate.Enabled = true;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = true;
                    BtnDelete.Visible = false;
                    EditEmpNo.Enabled = true;
                    // New mode shows the current date and time as the submitted stamp, since
                    // nothing is saved yet.
                    EditDuration.Text = "1";
                    lbl_SubmittedDate.Text = ShDate.CurrentDateStr() + " " + DateTime.Now.ToString("HH:mm");
                    break;
                case PageModeEnum.View:
                    EditDescription.Enabled = false;
                    EditCards.Enabled = false;
                    EditEndDate.Enabled = false;
                    EditStartDate.Enabled = false;
                    BtnCancel.Visible = false;
                    BtnOk.Visible = false;
                    BtnDelete.Visible = false;
                    EditEmpNo.Enabled = false;
                    showModalPopup.Visible = false;
                    break;
                case PageModeEnum.ViewOnly:
                    EditDescription.Enabled = false;
                    showModalPopup.Visible = false;
                    EditCards.Enabled = false;
                    EditEndDate.Enabled = false;
                    EditStartDate.Enabled = false;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = false;
                    BtnDelete.Visible = false;
                    EditEmpNo.Enabled = false;
                    break;
            }
        }

        private void LoadEditCards()
        {
            // Lists the leave-type cards the user may access. When a request is loaded, the
            // RowFilter on the table's DefaultView, which the binding reads, narrows the list to
            // that request's card.
            EditCards.DataSource = WorkFlowsDatabase.Instance.Cards.GetAccessData((short)(int)CardTypeEnum.Leave, true, Mc.UserData.EmpNo);
            if (CurrentRequest != null)
            {
                var card = EditCards.DataSource as DataTable;
                if (card != null) card.DefaultView.RowFilter = "CARD_NO = " + CurrentRequest.Type;
            }
            EditCards.DataValueField = "CARD_NO";
            EditCards.DataTextField = "TITLE";
            EditCards.DataBind();
        }

        /// <summary>
        /// The else-if chain stops at the first failure, and lblErr holds that message. Dates must
        /// be exactly 10 characters and pass IsDateValid. The overlap and holiday checks run only
        /// when everything before them passed.
        /// </summary>
        private bool ValidParam()
        {
            var result = true;
            lblErr.ToolTip = "";
            if (EditStartDate.DateSelect == "")
            {
                lblErr.Text = "تاریخ شروع را وارد نمایید.";
                result = false;
            }
            else if ((EditStartDate.DateSelect.Length != 10) || (!ShDate.IsDateValid(EditStartDate.DateSelect)))
            {
                lblErr.Text = "تاریخ شروع را درست وارد نمایید.";
                result = false;
            }
            else if (EditEndDate.DateSelect == "")
            {
                lblErr.Text = "تاریخ پایان را وارد نمایید.";
                result = false;
            }
            else if ((EditEndDate.DateSelect.Length != 10) || (!ShDate.IsDateValid(EditEndDate.DateSelect)))
            {
                lblErr.Text = "تاریخ پایان را درست وارد نمایید.";
                result = false;
            }
            else if (EditEndDate.Date < EditStartDate.Date)
            {
                lblErr.Text = "زمان پایان نمیتواند کوچکتر از زمان شروع میباشد.";
                result = false;
            }
            else if (EditCards.SelectedValue == "")
            {
                lblErr.Text = "نوع مجوز را مشخص کنید";
                result = false;
            }
            else if (string.IsNullOrEmpty(EditDescription.Text) && Mc.GetNeedDesc(ActionEnum.RequestNew))
            {
                lblErr.Text = "توضیحات درخواست را وارد نمایید";
                result = false;
            }
            else if (EditCards.SelectedValue == "60")
            {
                var estehCounts = "";
                var estehCountsStr = "";
                if (!WorkFlowsDatabase.Instance.Requests.CheckEsteh(CurrentEmpNo, EditStartDate.Date, EditEndDate.Date,ref estehCounts, ref estehCountsStr))
                {
                    lblErr.Text = estehCountsStr;
                    result = false;
                }
            }
            else if (EditCards.SelectedValue == "57")
            {
                var mamReminForYear = "";
                // The inclusive day count uses the same formula as BtnOk_Click, so the remain
                // check sees the number of days that will be saved.
                var errCountDate = ShDate.DifDays(EditEndDate.Date, EditStartDate.Date) + 1;
                string reqCount;
                if (!WorkFlowsDatabase.Instance.MorMam.IsAccessWithReamin(CurrentEmpNo, errCountDate, false, ref mamReminForYear,Mc.Parmfile,out reqCount))
                {
                    lblErr.Text = "مانده منفی می باشد ،شما مجاز به ثبت درخواست نمی باشد";
                    lblErr.ToolTip = "مرخصی استفاده شده و درخواست شده :" + mamReminForYear;
                    result = false;
                }
                // reqCount is shown whether or not the remain check passed.
                if (!string.IsNullOrEmpty(reqCount))
                {
                    lblSumRequest.Text = "مجموع مرخصی بررسی نشده معادل " + reqCount;
                }
            }
            if (result)
            {
                // NullCount counts only outside Edit mode, so an edited request does not clash
                // with itself. Rows from MamGetDataByEmpNo block in every mode. Note that the end
                // date is passed before the start date.
                var o = WorkFlowsDatabase.Instance.Requests.RequestsIsExist(EditStartDate.Date.Date,
                    EditEndDate.Date.Date,
                    CurrentEmpNo);

                if ((WorkFlowsDatabase.Instance.MorMam.MamGetDataByEmpNo(EditEndDate.Date.Date.ToOADate(),
                    EditStartDate.Date.Date.ToOADate(),
                    CurrentEmpNo).Rows.Count > 0) ||
                    (PageMode != PageModeEnum.Edit && o.NullCount > 0))
                {
                    lblErr.Text = "در بازه انتخابی ،شما یک درخواست مجوز دارید ";
                    result = false;
                }
                else
                {
                    // Holiday rows do not fail validation. They only fill TdHoliday with one
                    // sentence per row and show TBL_Show, which later stops BtnOk_Click from
                    // closing the control.
                    var dt = WorkFlowsDatabase.Instance.MorTime.GetShiftIsHoliday(CurrentEmpNo,
                        EditStartDate.Date.Date.ToOADate(),
                        EditEndDate.Date.Date.ToOADate(), EditStartDate.DateSelect.Replace("/", ""),
                        ShDate.IsLeapYear((short)EditStartDate.Date.Year));
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        TdHoliday.InnerText = "";
                        foreach (DataRow row in dt.Rows)
                        {
                            TdHoliday.InnerText += "تاریخ ";
                            TdHoliday.InnerText += ShDate.FormatDate(row["CurDate"].ToString()) + " ";
                            TdHoliday.InnerText += row["TITLE"].ToString();
                            TdHoliday.InnerText += " میباشد";
                        }
                        TBL_Show.Visible = true;
                    }
                }
            }
            return result;
        }

        private void SaveAttachments(int requestId)
        {
            // Moves the files uploaded so far so they belong to the given request id.
            imageUploadControl1.MoveTo(requestId);
        }

        /// <summary>
        /// Uses the employee chosen in EditEmpNo when there is one, and otherwise the logged-in
        /// user. Employee numbers are handled as double throughout this control.
        /// </summary>
        private double CurrentEmpNo
        {
            get
            {
                return (EditEmpNo.SelectedIndex >= 0 && EditEmpNo.SelectedValue != "")
                    ? Convert.ToDouble(EditEmpNo.SelectedValue)
                    : Mc.UserData.EmpNo;
            }
        }

        #endregion

        #region بارگزاری مقادیر

        private void LoadEditEmpNo()
        {
            EditEmpNo.DataSource = WorkFlowsDatabase.Instance.EmployeeManagers.GetPerson(Mc.UserData.EmpNo);
            EditEmpNo.DataValueField = "EMP_NO";
            EditEmpNo.DataTextField = "FullName";
            EditEmpNo.DataBind();
            // Preselects the logged-in user. If that user is not in the list, IndexOf gives -1 and
            // nothing is selected. An EmpNo of 0 or less skips this.
            if (Mc.UserData.EmpNo > 0.0)
                EditEmpNo.SelectedIndex =
                    EditEmpNo.Items.IndexOf(
                        EditEmpNo.Items.FindByValue(Mc.UserData.EmpNo.ToString(CultureInfo.InvariantCulture)));
        }

        #endregion

        #region متدهای کمکی

        /// <summary>
        /// When the setting is off, this shows a notice, hides two labels and returns before any
        /// query. lblSumRequest is left unchanged.
        /// </summary>
        private void SetRemainKardex(double selectEmpNo)
        {
            if (!Mc.Parmfile.ShowRemainKardex)
            {
                lblInfo.Text = "نمایش مانده مرخصی غیر فعال می باشد";
                lblSumTime.Visible = false;
                lblSumOther.Visible = false;
                return;
            }
            var row = WorkFlowsDatabase.Instance.MorMam.SumTimeRequestedInYear(selectEmpNo);
            // A null row leaves the label empty. The sum passes through ConvertToTimeFormat and
            // the count is shown as stored.
            lblSumTime.Text = row != null
                ? string.Format("مرخصی ساعتی مصرفی از اول سال {0} به تعداد {1}",
                    UtilitiesTools.ConvertToTimeFormat(row["sumTime"].ToString()), row["cnt"])
                : string.Empty;
            var row2 = WorkFlowsDatabase.Instance.MorMam.SumOtherMorMamInYear(selectEmpNo);
            lblSumOther.Text = row2 != null ? string.Format("سایر مرخصی های مصرفی از اول سال {0} به تعداد {1}", UtilitiesTools.ConvertToTimeFormat(row2["sumOther"].ToString()), row2["cnt"]) : string.Empty;
            // The remain text is fetched only for card "57". For other cards lblInfo keeps
            // whatever it showed before.
            if (EditCards.SelectedItem != null && EditCards.SelectedIndex > -1 && EditCards.SelectedValue == "57")
            {
                lblInfo.Text = WorkFlowsDatabase.Instance.MorMam.GetRemainKardexFormat(selectEmpNo, Mc.Parmfile);
            }
        }

        private void ResetEditors()
        {
            EditDuration.Text = "1";
            EditEndDate.DateSelect = ShDate.CurrentDateStr();
            EditStartDate.DateSelect = ShDate.CurrentDateStr();
            lblErr.Text = "";
        }

        /// <summary>
        /// TBL_MSG stays visible until btn_okMSG_Click hides it.
        /// </summary>
        private void ShowMessage(string str)
        {
            lblConfirm.Text = str;
            TBL_MSG.Visible = true;
        }

        #endregion

        #region متدهای ثبت گروهی

        /// <summary>
        /// Runs the same field checks as the start of ValidParam, once for the whole group. There
        /// is no end-before-start comparison here, so SaveGroup's positive day count is the only
        /// guard on the range order.
        /// </summary>
        private bool ValidFirstForGroup()
        {
            var result = true;
            if (EditStartDate.DateSelect == "")
            {
                lblErr.Text = "تاریخ شروع را وارد نمایید.";
                result = false;
            }
            else if ((EditStartDate.DateSelect.Length != 10) || (!ShDate.IsDateValid(EditStartDate.DateSelect)))
            {
                lblErr.Text = "تاریخ شروع را درست وارد نمایید.";
                result = false;
            }
            else if (EditEndDate.DateSelect == "")
            {
                lblErr.Text = "تاریخ پایان را وارد نمایید.";
                result = false;
            }
            else if ((EditEndDate.DateSelect.Length != 10) || (!ShDate.IsDateValid(EditEndDate.DateSelect)))
            {
                lblErr.Text = "تاریخ پایان را درست وارد نمایید.";
                result = false;
            }
            else if (EditCards.SelectedValue == "")
            {
                lblErr.Text = "نوع مجوز را مشخص کنید";
                result = false;
            }
            else if (string.IsNullOrEmpty(EditDescription.Text) && Mc.GetNeedDesc(ActionEnum.RequestNew))
            {
                lblErr.Text = "توضیحات درخواست را وارد نمایید";
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Checks one employee. It uses NullTrueCount rather than ValidParam's NullCount, and every
        /// card other than "60" goes through IsAccessWithReamin. Failures from CheckEsteh raise
        /// errEstehCount so SaveGroup can report them apart. No holiday check is made.
        /// </summary>
        private bool ValidForGroup(double empNo, ref int errEstehCount)
        {
            var result = true;
            var o = WorkFlowsDatabase.Instance.Requests.RequestsIsExist(EditStartDate.Date.Date, EditEndDate.Date.Date, empNo);
            if (PageMode != PageModeEnum.Edit && o.NullTrueCount > 0 ||
                WorkFlowsDatabase.Instance.MorMam.MamGetDataByEmpNo(EditEndDate.Date.Date.ToOADate(),
                    EditStartDate.Date.Date.ToOADate(), empNo).Rows.Count > 0)
                result = false;
            else if (EditCards.SelectedValue == "60")
            {
                var estehCounts = "";
                var estehCountsStr = "";
                if (!WorkFlowsDatabase.Instance.Requests.CheckEsteh(empNo, EditStartDate.Date, EditEndDate.Date, ref estehCounts, ref estehCountsStr))
                {
                    errEstehCount++;
                    result = false;
                }
            }
            else
            {
                var mamReminForYear = "";
                var errCountDate = ShDate.DifDays(EditEndDate.Date, EditStartDate.Date) + 1;
                string reqCount;
                if (!WorkFlowsDatabase.Instance.MorMam.IsAccessWithReamin(empNo, errCountDate, false, ref mamReminForYear,Mc.Parmfile,out reqCount))
                {
                    result = false;
                }
            }
            return result;
        }

        protected void showModalPopupServerOperatorButton_Click(object sender, EventArgs e)
        {
            // The list is rebound on each opening, and earlier ticks are restored from
            // Mc.SelectEmp by value.
            LoadEditGroupEmpNo();
            if (Mc.SelectEmp != null)
                foreach (ListItem li in Mc.SelectEmp)
                    if (li.Selected)
                        EditGroupEmpNo.Items.FindByValue(li.Value).Selected = true;
            programmaticModalPopup.Show();
        }

        /// <summary>
        /// Handles both group buttons. Mc.SelectEmp is cleared first, so Cancel leaves an empty
        /// selection and the next BtnOk_Click takes the single-request path.
        /// </summary>
        protected void hideModalPopupViaServer_Click(object sender, EventArgs e)
        {
            programmaticModalPopup.Hide();
            if (Mc.SelectEmp != null)
                Mc.SelectEmp.Clear();
            var btn = sender as LinkButton;
            if (btn != null && btn.ID.Equals(BtnGroupOk.ID))
            {
                if (_licEmp == null) _licEmp = new ListItemCollection();
                _licEmp.Clear();
                foreach (ListItem li in EditGroupEmpNo.Items)
                {
                    if (li.Selected)
                    {
                        // Copies are stored with Selected set, and the list items are unticked.
                        // The popup's next opening restores its ticks from these copies.
                        _licEmp.Add(new ListItem(li.Text, li.Value) { Selected = true });
                        li.Selected = false;
                    }
                }
                Mc.SelectEmp = _licEmp;
                // The tooltip reports how many employees are currently selected.
                showModalPopup.ToolTip = "تعداد پرسنل انتخاب شده : " + _licEmp.Count;
            }
        }

        private void LoadEditGroupEmpNo()
        {
            EditGroupEmpNo.DataSource = WorkFlowsDatabase.Instance.EmployeeManagers.GetPerson(Mc.UserData.EmpNo);
            EditGroupEmpNo.DataValueField = "EMP_NO";
            EditGroupEmpNo.DataTextField = "FullName";
            EditGroupEmpNo.DataBind();
        }

        /// <summary>
        /// A failure in either validation or insert raises errInsert, and errCount is the
        /// CheckEsteh subset. For example, with 5 employees, 3 saved, 1 CheckEsteh failure and 1
        /// overlap, the message reports 3 saved, 2 failed, 1 day-limit case and 1 conflict. Remain
        /// and insert failures also land in that conflict figure.
        /// </summary>
        private void SaveGroup()
        {
            if (!ValidFirstForGroup()) return;
            var dayInc = (ShDate.DifDays(EditEndDate.Date, EditStartDate.Date) + 1);
            if (dayInc > 0)
            {
                var errInsert = 0;
                var sussess = 0;
                var errCount = 0;
                if (PageMode == PageModeEnum.New)
                {
                    foreach (ListItem item in Mc.SelectEmp)
                    {
                        var itemEmpNo = Convert.ToDouble(item.Value);
                        if (ValidForGroup(itemEmpNo,ref errCount))
                            if (Mc.RequestInsert(itemEmpNo, EditCards.SelectedValue.CastShort(),
                                ActionEnum.RequestNew, EditStartDate.Date, Mc.UserData.EmpNo,
                                (int)CardTypeEnum.Leave, dayInc.ToString(), EditEndDate.Date,
                                EditDescription.Text) > 0)
                                sussess++;
                            else
                                errInsert++;
                        else
                            errInsert++;
                    }
                }
                if (errInsert > 0)
                {
                    // The control is not closed after a group save. The result stays in TBL_MSG.
                    ShowMessage((sussess > 0 ? sussess + " درخواست با موفقیت ثبت شد<br />" : "") +
                                (errInsert > 0 ? (errInsert + " درخواست ناموفق ثبت شد.") : "")
                                + (errCount > 0 ? "<br />" + errCount + " درخواست , تعداد روز مرخصی استعلاجی اش در ماه یا سال نمی گنجد" :"")
                                + ((errInsert - errCount >0 )? ("<br \\>" + (errInsert - errCount) + " تداخل درخواست وجود دارد.") : ""));
                }
                else
                    ShowMessage(" درخواست با موفقیت ثبت شد.");
            }
            else
            {
                lblErr.Text = "مقدار تاریخ شروع و پایان را صحیح وارد نمایید.";
            }
        }

        #endregion

        /// <summary>
        /// Keeps EditDuration as an inclusive day count, so a start on the 1st and an end on the
        /// 3rd give 2 + 1 = 3.
        /// </summary>
        private void SetDuration()
        {
            if (EditStartDate.Date <= EditEndDate.Date)
            {
                EditDuration.Text =
                    (EditEndDate.Date.Subtract(EditStartDate.Date).Days + 1).ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                // A valid end date before the start is replaced by the start date and the duration
                // becomes 1. An invalid end date only sets the duration to 0.
                if (EditEndDate.IsValid)
                {
                    EditEndDate.DateSelect = EditStartDate.DateSelect;
                    ShowMessage("زمان پایان نمیتواند کوچکتر از زمان شروع میباشد ");
                    EditDuration.Text = "1";
                }
                else
                    EditDuration.Text = "0";
            }
        }
    }
}
