/*
 * Lets a user create, edit, view, approve or delete one dated request for an employee, with start
 * and end dates, card type, route, travel devices, location, transfer cost and attachments.
 * Managers and supervisors can also pick several employees in a modal popup and file the same
 * request for each of them. On first load, SettingPage fills the dropdowns and then ControlBinde
 * copies CurrentRequest into the editors and sets which controls are enabled for PageMode.
 * BtnOk_Click validates the form, checks for overlapping requests and holidays, then saves through
 * Mc.RequestInsert or Requests.Update. The group selection travels between postbacks in
 * Mc.SelectEmp, which BtnOk_Click reads to choose the group path.
 */
using System;
using System.Data;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxControlToolkit;
using ZENMEFEN.Tools;
using ZENMEFEN.Tools.Tools;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.Web.UC;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public partial class DailyDuty : BaseUC
    {
        /// <summary>
        /// Holds the ticked copies of employees while hideModalPopupViaServer_Click builds the
        /// group, before it hands them to Mc.SelectEmp.
        /// </summary>
        private ListItemCollection _licEmp;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Handlers attached in code are not kept between requests, so both date handlers are
            // wired on every load, postbacks included; without this, changing a date would not
            // refresh the duration.
            EditStartDate.DateChanging += EditStartDate_DateChanging;
            EditEndDate.DateChanging += EditEndDate_DateChanging;
            // The dropdowns are bound and the editors filled only on first load; later postbacks
            // keep the control values from view state.
            if (!IsPostBack)
            {
                CurrentRequest = null;
                SettingPage(PageMode);
                divUpload.Visible = Mc.Parmfile.WfIsAttachment;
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
        /// Any group stored in Mc.SelectEmp in Add mode sends the save to SaveGroup, and the
        /// single-employee path below is skipped entirely.
        /// </summary>
        protected void BtnOk_Click(object sender, EventArgs e)
        {
            if (PageMode == PageModeEnum.Add && Mc.SelectEmp != null && Mc.SelectEmp.Count > 0)
            {
                SaveGroup();
                return;
            }
            if (!ValidParam())
                return;
            // The day count includes both ends, and a range that gives zero or less is refused
            // before anything is saved.
            int dur = ShDate.DifDays(EditEndDate.Date, EditStartDate.Date) + 1;
            if (dur <= 0)
            {
                lblErr.Text = "مقدار تاریخ شروع و پایان را صحیح وارد نمایید.";
                return;
            }
            double? cost = null;
            if (!String.IsNullOrEmpty(EditTransferCost.Text))
                cost = Convert.ToDouble(EditTransferCost.Text);
            short devW, devB;
            // A failed parse leaves the device code at 0, which is then saved as is.
            short.TryParse(EditDeviceWent.SelectedValue, out devW);
            short.TryParse(EditDeviceBack.SelectedValue, out devB);
            // Stays -1 if PageMode is neither Add nor Edit, so the user then gets the not-saved
            // message.
            int res = -1;
            if (PageMode == PageModeEnum.Add)
            {
                res = Mc.RequestInsert(CurrentEmpNo, (short)EditCards.SelectedValue.CastShort(), ActionEnum.Add,
                    EditStartDate.Date, Mc.UserData.EmpNo, 3, dur.ToString(), EditEndDate.Date, Edit_Description.Text,
                    null, null, StatusEnum.None, IoStatusEnum.None, Edit_Source.Text, Edit_Distination.Text,
                    devW, devB, EditLocationCompany.Checked,
                    cost, false);
                // Attachments are moved only after a positive result, using the new id returned by
                // the insert; in Edit mode the existing RequestID is used instead.
                if (res > 0)
                    SaveAttachments(res);
            }
            else if (PageMode == PageModeEnum.Edit)
            {
                res = WorkFlowsDatabase.Instance.Requests.Update(RequestID, CurrentEmpNo, DateTime.Now.Date,
                    Convert.ToInt16(EditCards.SelectedValue), EditStartDate.Date, EditEndDate.Date, null,
                    null, dur.ToString(CultureInfo.InvariantCulture), Mc.UserData.EmpNo
                    , 3, Edit_Description.Text, ActionEnum.Add,
                    Edit_Source.Text, Edit_Distination.Text,
                    devW, devB, EditLocationCompany.Checked,
                    cost, false);
                if (res > 0)
                    SaveAttachments(RequestID);
            }
            // Each negative code from the insert or update picks its own message in TBL_MSG; any
            // other value falls to the default branch.
            switch (res)
            {
                case -1:
                    ShowMessage("اطلاعات ثبت نشد");
                    break;
                case -2:
                    ShowMessage("اطلاعات ثبت نشد\n مدیری برای شما وجود ندارد");
                    break;
                case -3:
                    // Counts whole days from the start date to now, e.g. a start of five days ago
                    // at midnight, checked in the afternoon, gives 5.
                    string t = (DateTime.Now - EditStartDate.Date).Days.ToString();
                    ShowMessage("درخواستهای " + t + " روز قبل را نمی توانید ثبت کنید\nبا مدیر سیستم صحبت کنید");
                    break;
                case -4:
                    ShowMessage("مدت مجوز درخواستی مجاز نمی باشد");
                    break;
                case -5:
                    ShowMessage("تعداد درخواستهای شما از سقف مجاز بیشتر می باشد.");
                    break;
                default:
                    // ValidParam shows TBL_Show when the range holds holiday or shift rows; the
                    // request is still saved, but the control stays open so the user sees that
                    // notice first.
                    if (!(TBL_Show.Visible))
                    {
                        On_CancelUserControl("OK", null);
                    }
                    break;
            }
        }
        /// <summary>
        /// Clears the group in both the field and Mc.SelectEmp so the next OK click does not take
        /// the group path, and discards uploads not yet moved to a request.
        /// </summary>
        protected void BtnCancel_Click(object sender, EventArgs e)
        {

            _licEmp = null;
            Mc.SelectEmp = null;
            showModalPopup.ToolTip = "";
            imageUploadControl1.DeleteAfterCancel();
            On_CancelUserControl("Cancel", e);
        }

        /// <summary>
        /// Only hides the holiday notice; closing the control is left to the user.
        /// </summary>
        protected void BtnOkHours_Click(object sender, ImageClickEventArgs e)
        {

            TBL_Show.Visible = false;
        }

        protected void BtnDelete_Click(object sender, EventArgs e)
        {
            // Deletion is allowed only while the request has no final approval value; otherwise
            // only a message is shown.
            if (CurrentRequest.IsFinalApproved == null)
            {
                WorkFlowsDatabase.Instance.Requests.Delete(RequestID);
                // After deleting, a log entry records the page path, the acting user, the request
                // id and the client address and host name.
                WorkFlowsDatabase.Instance.Log.Insert("حذف درخواست", Page.Request.Url.LocalPath, Mc.UserData.EmpNo,
                    "WF_RequestsDelete : " + RequestID + ";ip:" + Request.UserHostAddress + ";host=" + Request.UserHostName);
                On_CancelUserControl("Delete", e);
            }
            else
                ShowMessage("امکان حذف این مجوز را ندارید!");
        }
        /// <summary>
        /// Closing the message box also resets both dates to today and the duration to 1.
        /// </summary>
        protected void btn_okMSG_Click(object sender, EventArgs e)
        {
            ResetEditors();
            TBL_MSG.Visible = false;
        }
        protected void showModalPopupServerOperatorButton_Click(object sender, EventArgs e)
        {
            // Rebinding the checkbox list from the database drops all ticks, so the stored group
            // is ticked again item by item before the popup opens.
            LoadEditGroupEmpNo();
            if (Mc.SelectEmp != null)
            {
                foreach (ListItem li in Mc.SelectEmp)
                {
                    if (li.Selected)
                    {
                        EditGroupEmpNo.Items.FindByValue(li.Value).Selected = true;
                    }
                }
            }
            // The popup is opened from the server, so it reflects the rebuilt list.
            programmaticModalPopup.Show();
        }

        protected void hideModalPopupViaServer_Click(object sender, EventArgs e)
        {
            programmaticModalPopup.Hide();
            // The stored group is cleared for any sender, so closing the popup with a button other
            // than BtnGroupOk also drops the earlier selection.
            if (Mc.SelectEmp != null) Mc.SelectEmp.Clear();
            LinkButton lnk = sender as LinkButton;
            if (lnk != null && lnk.ID.Equals(BtnGroupOk.ID))
            {
                if (_licEmp == null) _licEmp = new ListItemCollection();
                _licEmp.Clear();
                foreach (ListItem li in EditGroupEmpNo.Items)
                {
                    if (li.Selected)
                    {
                        // Ticked copies of the chosen items go into _licEmp; the list is unticked.
                        // The group is kept in Mc.SelectEmp, which the next OK click reads.
                        // _licEmp itself does not last beyond this request.
                        _licEmp.Add(new ListItem(li.Text, li.Value) { Selected = true });
                        li.Selected = false;
                    }
                }
                Mc.SelectEmp = _licEmp;
                // The tooltip shows the group size, e.g. three ticked employees give a count of 3.
                showModalPopup.ToolTip = "تعداد پرسنل انتخاب شده : " + _licEmp.Count;
            }
        }

        protected void btnCheckAll_Click(object sender, EventArgs e)
        {
            foreach (
                var cbx in EditGroupEmpNo.Items)
            {
                ((ListItem)cbx).Selected = true;
            }
            // The postback closes the popup, so it is shown again to keep the list on screen.
            programmaticModalPopup.Show();
        }
        protected void btnRevers_Click(object sender, EventArgs e)
        {
            foreach (ListItem cbx in EditGroupEmpNo.Items)
            {
                cbx.Selected = !cbx.Selected;
            }
            programmaticModalPopup.Show();
        }

        #region Private Method

        /// <summary>
        /// Gives an inclusive day count, e.g. start on the 1st and end on the 3rd gives 2 + 1 = 3.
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
                // An end date that is valid but earlier than the start is moved onto the start
                // date, with a message and a duration of 1; an invalid end date only sets the
                // duration to 0.
                if (EditEndDate.IsValid)
                {
                    EditEndDate.DateSelect = EditStartDate.DateSelect;
                    ShowMessage("زمان پایان نمیتواند کوچکتر از زمان شروع میباشد ");
                    EditDuration.Text = "1";
                    return;
                }
                EditDuration.Text = "0";
            }
        }

        /// <summary>
        /// The lists must be bound before ControlBinde, because it selects items in them by value.
        /// </summary>
        public void SettingPage(PageModeEnum pgM)
        {
            if (PageMode == PageModeEnum.Add)
            {
                BtnDelete.Visible = false;
                // In Add mode the editors are reset to today before ControlBinde sets the duration
                // and submission time.
                ResetEditors();
            }
            else
            {
                BtnDelete.Visible = true;
            }
            LoadEditCards();
            LoadEditDevice();
            // Only managers and supervisors get the employee dropdown and the group button; for
            // others EditEmpNo stays unbound, so CurrentEmpNo falls back to the user's own number.
            if (Mc.UserData.IsManager || Mc.UserData.IsSupervisor == true)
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
        }

        private void LoadEditDevice()
        {
            // One table feeds both device lists, with BaseValue as the text and BaseCode as the
            // value that BtnOk_Click parses as a short.
            DataTable dt = WorkFlowsDatabase.Instance.BaseInfo.GetData();
            EditDeviceBack.DataSource = dt;
            EditDeviceBack.DataTextField = "BaseValue";
            EditDeviceBack.DataValueField = "BaseCode";
            EditDeviceBack.DataBind();

            EditDeviceWent.DataSource = dt;
            EditDeviceWent.DataTextField = "BaseValue";
            EditDeviceWent.DataValueField = "BaseCode";
            EditDeviceWent.DataBind();
        }
        /// <summary>
        /// Uses the employee chosen in EditEmpNo when it has a non-empty value, and otherwise the
        /// signed-in user's number.
        /// </summary>
        private double CurrentEmpNo
        {
            get
            {
                return EditEmpNo.SelectedIndex >= 0 && EditEmpNo.SelectedValue != ""
                    ? Convert.ToDouble(EditEmpNo.SelectedValue)
                    : Mc.UserData.EmpNo;
            }
        }
        private void LoadEditEmpNo()
        {
            EditEmpNo.DataSource = WorkFlowsDatabase.Instance.EmployeeManagers.GetPerson(Mc.UserData.EmpNo);
            EditEmpNo.DataValueField = "EMP_NO";
            EditEmpNo.DataTextField = "FullName";
            EditEmpNo.DataBind();
            // Preselects the user's own entry; if it is not in the list, IndexOf returns -1, which
            // clears the selection, so CurrentEmpNo still falls back to the user.
            if (Mc.UserData.EmpNo > 0)
                EditEmpNo.SelectedIndex = EditEmpNo.Items.IndexOf(EditEmpNo.Items.
                    FindByValue(Mc.UserData.EmpNo.ToString(CultureInfo.InvariantCulture)));
        }
        /// <summary>
        /// Uses the same source as EditEmpNo; rebinding clears every tick, which is why the popup
        /// handler ticks the stored group again.
        /// </summary>
        private void LoadEditGroupEmpNo()
        {
            EditGroupEmpNo.DataSource = WorkFlowsDatabase.Instance.EmployeeManagers.GetPerson(Mc.UserData.EmpNo);
            EditGroupEmpNo.DataValueField = "EMP_NO";
            EditGroupEmpNo.DataTextField = "FullName";
            EditGroupEmpNo.DataBind();
        }
        private void ControlBinde()
        {

            // Only an existing request is copied into the editors; in Add mode CurrentRequest is
            // null and the defaults set by ResetEditors stay.
            if (CurrentRequest != null)
            {
                EditCards.SelectedIndex = EditCards.Items.IndexOf(EditCards.Items.
                   FindByValue(CurrentRequest.Type.ToString(CultureInfo.InvariantCulture)));
                EditStartDate.DateSelect = ShDate.DateToStr(CurrentRequest.StartDate);
                if (CurrentRequest.EndDate != null)
                    EditEndDate.DateSelect = ShDate.DateToStr(CurrentRequest.EndDate.Value);

                EditDuration.Text = CurrentRequest.Duration;
                Edit_Description.Text = CurrentRequest.Description;
                Edit_Source.Text = CurrentRequest.Source;
                Edit_Distination.Text = CurrentRequest.Distination;
                EditTransferCost.Text = CurrentRequest.TransferCost.ToString();
                if (CurrentRequest.LocationStatus)
                {
                    EditLocationCompany.Checked = true;
                    EditLocationPersonal.Checked = false;
                }
                else
                {
                    EditLocationCompany.Checked = false;
                    EditLocationPersonal.Checked = true;
                }
                EditDeviceWent.SelectedIndex = EditDeviceWent.Items.IndexOf(EditDeviceWent.Items.
                    FindByValue(CurrentRequest.DeviceWent.ToString()));
                EditDeviceBack.SelectedIndex = EditDeviceBack.Items.IndexOf(EditDeviceBack.Items.
                    FindByValue(CurrentRequest.DeviceBack.ToString()));
                // The request's employee may be missing from the bound list, for example for a
                // non-manager whose list was never bound, so it is added and then selected.
                if (EditEmpNo.Items.FindByValue(CurrentRequest.EmpNo.ToString(CultureInfo.InvariantCulture)) == null)
                {
                    ListItem li = new ListItem(CurrentRequest.FullName,
                        CurrentRequest.EmpNo.ToString(CultureInfo.InvariantCulture));
                    EditEmpNo.Items.Add(li);
                }
                EditEmpNo.SelectedIndex = EditEmpNo.Items.IndexOf(EditEmpNo.Items.
                    FindByValue(CurrentRequest.EmpNo.ToString(CultureInfo.InvariantCulture)));

                DateTime dtSubmittedDate = Convert.ToDateTime(CurrentRequest.SubmittedDate);
                lbl_SubmittedDate.Text = ShDate.DateToStr(dtSubmittedDate) + " " + dtSubmittedDate.ToString("HH:mm");
                string toolTip = String.Empty;
                lblParallelApprove.Visible = false;
                // GetTooltip fills toolTip by reference and returns a count; the approvals label
                // appears only when that count is above 1.
                int count = WorkFlowsDatabase.Instance.ParallelApprove.GetTooltip(CurrentRequest.RequestsId,
                    (int)CurrentRequest.Type, ref toolTip);
                if (count > 1)
                {
                    lblParallelApprove.Visible = true;
                    lblParallelApprove.ToolTip = toolTip;
                    lblParallelApprove.Text = toolTip.Replace("\n", "<br />");
                    // Gives 15 pixels per line, e.g. a count of 3 gives 45 pixels; the label text
                    // uses <br /> while the tooltip keeps the raw newlines.
                    lblParallelApprove.Height = Unit.Pixel(count * 15);
                }
            }
            imageUploadControl1.SetVisible(0);
            // Add and Edit enable every editor, with the duration read-only because SetDuration
            // fills it; Confirm hides all three buttons, and Details keeps only Cancel.
            switch (PageMode)
            {
                case PageModeEnum.Add:
                    Edit_Description.Enabled = true;
                    EditCards.Enabled = true;
                    EditStartDate.Enabled = true;
                    EditEndDate.Enabled = true;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = true;
                    BtnDelete.Visible = false;
                    EditEmpNo.Enabled = true;
                    EditDuration.Enabled = true;
                    EditDuration.ReadOnly = true;
                    EditDuration.Text = "1";
                    lbl_SubmittedDate.Text = ShDate.CurrentDateStr() + " " + DateTime.Now.ToString("HH:mm");
                    Edit_Source.Enabled = true;
                    Edit_Distination.Enabled = true;
                    EditDeviceBack.Enabled = true;
                    EditDeviceWent.Enabled = true;
                    EditLocationCompany.Enabled = true;
                    EditLocationPersonal.Enabled = true;
                    EditTransferCost.Enabled = true;
                    break;
                case PageModeEnum.Edit:
                    showModalPopup.Visible = false;
                    Edit_Description.Enabled = true;
                    EditCards.Enabled = true;
                    EditStartDate.Enabled = true;
                    EditEndDate.Enabled = true;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = true;
                    BtnDelete.Visible = true;
                    EditEmpNo.Enabled = true;
                    EditDuration.ReadOnly = true;
                    EditDuration.Enabled = true;
                    Edit_Source.Enabled = true;
                    Edit_Distination.Enabled = true;
                    EditDeviceBack.Enabled = true;
                    EditDeviceWent.Enabled = true;
                    EditLocationCompany.Enabled = true;
                    EditLocationPersonal.Enabled = true;
                    EditTransferCost.Enabled = true;
                    break;
                case PageModeEnum.Confirm:
                    showModalPopup.Visible = false;
                    Edit_Description.Enabled = false;
                    EditCards.Enabled = false;
                    EditStartDate.Enabled = false;
                    EditEndDate.Enabled = false;
                    BtnCancel.Visible = false;
                    BtnOk.Visible = false;
                    BtnDelete.Visible = false;
                    EditEmpNo.Enabled = false;
                    Edit_Source.Enabled = false;
                    Edit_Distination.Enabled = false;
                    EditDeviceBack.Enabled = false;
                    EditDeviceWent.Enabled = false;
                    EditLocationCompany.Enabled = false;
                    EditLocationPersonal.Enabled = false;
                    EditTransferCost.Enabled = false;
                    break;
                case PageModeEnum.Details:
                    showModalPopup.Visible = false;
                    Edit_Description.Enabled = false;
                    EditCards.Enabled = false;
                    EditStartDate.Enabled = false;
                    EditEndDate.Enabled = false;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = false;
                    BtnDelete.Visible = false;
                    EditEmpNo.Enabled = false;
                    Edit_Source.Enabled = false;
                    Edit_Distination.Enabled = false;
                    EditDeviceBack.Enabled = false;
                    EditDeviceWent.Enabled = false;
                    EditLocationCompany.Enabled = false;
                    EditLocationPersonal.Enabled = false;
                    EditTransferCost.Enabled = false;
                    break;

            }
        }
        private void LoadEditCards()
        {
            // The same 3 is passed to RequestInsert and Update when saving.
            EditCards.DataSource = WorkFlowsDatabase.Instance.Cards.GetAccessData(3,
                true, Mc.UserData.EmpNo);
            if (CurrentRequest != null)
            {
                DataTable bookData = EditCards.DataSource as DataTable;
                if (bookData != null)
                    bookData.DefaultView.RowFilter = "CARD_NO = " + (CurrentRequest.Type);
            }
            EditCards.DataValueField = "CARD_NO";
            EditCards.DataTextField = "TITLE";
            EditCards.DataBind();
        }

        private void SaveAttachments(int requestId)
        {
            imageUploadControl1.MoveTo(requestId);
        }
        /// <summary>
        /// Runs only the form-level checks once, then checks overlap for each employee on their
        /// own; no attachments are moved for group requests.
        /// </summary>
        private void SaveGroup()
        {
            if (!ValidFirstForGroup())
                return;
            int dur = ShDate.DifDays(EditEndDate.Date, EditStartDate.Date) + 1;
            if (dur <= 0)
            {
                lblErr.Text = "مقدار تاریخ شروع و پایان را صحیح وارد نمایید.";
                return;
            }
            double? cost = null;
            if (!String.IsNullOrEmpty(EditTransferCost.Text))
                cost = Convert.ToDouble(EditTransferCost.Text);
            short devW, devB;
            short.TryParse(EditDeviceWent.SelectedValue, out devW);
            short.TryParse(EditDeviceBack.SelectedValue, out devB);
            int iY = 0, iN = 0;
            if (PageMode == PageModeEnum.Add)
            {
                foreach (ListItem li in Mc.SelectEmp)
                {
                    double emp = Convert.ToDouble(li.Value);
                    if (ValidForGroup(emp))
                    {
                        if (Mc.RequestInsert(emp, (short)EditCards.SelectedValue.CastShort(), ActionEnum.Add,
                        EditStartDate.Date, Mc.UserData.EmpNo, 3, dur.ToString(), EditEndDate.Date, Edit_Description.Text,
                        null, null, StatusEnum.None, IoStatusEnum.None, Edit_Source.Text, Edit_Distination.Text,
                        devW, devB, EditLocationCompany.Checked,
                        cost, false) > 0)
                        {
                            iY++;
                        }
                        else
                        {
                            iN++;
                        }
                    }
                    else
                    {
                        iN++;
                    }
                }
            }
            // Combines both counts, e.g. four employees with three saved and one refused give a
            // success line of 3 and a failure line of 1.
            ShowMessage((iY > 0 ? iY + " درخواست با موفقیت ثبت شد<br />" : "") + (iN > 0 ? iN + " درخواست ناموفق ثبت شد." : ""));
        }
        /// <summary>
        /// Checks run in order and stop at the first failure, which is written to lblErr; dates
        /// must be non-empty, ten characters long and accepted by ShDate.IsDateValid.
        /// </summary>
        private bool ValidParam()
        {
            bool ret = true;

            if (EditStartDate.DateSelect == "")
            {
                lblErr.Text = "تاریخ شروع را وارد نمایید.";
                ret = false;
            }
            else if (EditStartDate.DateSelect.Length != 10 || !ShDate.IsDateValid(EditStartDate.DateSelect))
            {
                lblErr.Text = "تاریخ شروع را درست وارد نمایید.";
                ret = false;
            }
            else if (EditEndDate.DateSelect == "")
            {
                lblErr.Text = "تاریخ پایان را وارد نمایید.";
                ret = false;
            }
            else if (EditEndDate.DateSelect.Length != 10 || !ShDate.IsDateValid(EditEndDate.DateSelect))
            {
                lblErr.Text = "تاریخ پایان را درست وارد نمایید.";
                ret = false;
            }
            else if (EditCards.SelectedValue == "")
            {
                lblErr.Text = "نوع مجوز را مشخص کنید";
                ret = false;
            }
            else if (String.IsNullOrEmpty(Edit_Description.Text) && Mc.GetNeedDesc(ActionEnum.Add))
            {
                lblErr.Text = "توضیحات درخواست را وارد نمایید";
                ret = false;
            }
            else
            {

                RequestExistCountRow requestCount = WorkFlowsDatabase.Instance.Requests.
                    RequestsIsExist(EditStartDate.Date.Date, EditEndDate.Date.Date, CurrentEmpNo);
                // The overlap check against MorMam runs in Edit mode, or when NullCount from
                // RequestsIsExist is zero or less; a match refuses the save at once.
                if (PageMode == PageModeEnum.Edit || requestCount.NullCount <= 0)
                {
                    // Dates go in as OLE Automation numbers, end date first, then start date.
                    if (WorkFlowsDatabase.Instance.MorMam.MamGetDataByEmpNo(EditEndDate.Date.Date.ToOADate(),
                        EditStartDate.Date.Date.ToOADate(), CurrentEmpNo).Rows.Count > 0)
                    {
                        lblErr.Text = "شما در این روز یک درخواست مجوز دارید ";
                        ret = false;
                        return ret;
                    }
                }

                // The start date is passed both as a number and as its text with the slashes
                // removed, together with a leap-year flag for the start year.
                DataTable dt = WorkFlowsDatabase.Instance.MorTime.GetShiftIsHoliday(CurrentEmpNo,
                    EditStartDate.Date.Date.ToOADate(),
                    EditEndDate.Date.Date.ToOADate(), EditStartDate.DateSelect.Replace("/", ""),
                        ShDate.IsLeapYear((short)EditStartDate.Date.Year));

                // Holiday or shift rows do not fail validation; they only fill TdHoliday with one
                // line per row and show TBL_Show.
                if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
                {
                    TdHoliday.InnerText = "";
                    foreach (DataRow tRow in dt.Rows)
                    {
                        TdHoliday.InnerText += "تاریخ ";
                        TdHoliday.InnerText += tRow["CurDate"] + " ";
                        TdHoliday.InnerText += tRow["TITLE"].ToString();
                        TdHoliday.InnerText += " میباشد";
                    }
                    TBL_Show.Visible = true;
                }
            }
            return ret;
        }
        /// <summary>
        /// Repeats the field checks of ValidParam without the overlap and holiday lookups, which
        /// ValidForGroup does per employee.
        /// </summary>
        private bool ValidFirstForGroup()
        {
            bool ret = true;

            if (EditStartDate.DateSelect == "")
            {
                lblErr.Text = "تاریخ شروع را وارد نمایید.";
                ret = false;
            }
            else if (EditStartDate.DateSelect.Length != 10 || !ShDate.IsDateValid(EditStartDate.DateSelect))
            {
                lblErr.Text = "تاریخ شروع را درست وارد نمایید.";
                ret = false;
            }
            else if (EditEndDate.DateSelect == "")
            {
                lblErr.Text = "تاریخ پایان را وارد نمایید.";
                ret = false;
            }
            else if (EditEndDate.DateSelect.Length != 10 || !ShDate.IsDateValid(EditEndDate.DateSelect))
            {
                lblErr.Text = "تاریخ پایان را درست وارد نمایید.";
                ret = false;
            }
            else if (EditCards.SelectedValue == "")
            {
                lblErr.Text = "نوع مجوز را مشخص کنید";
                ret = false;
            }
            else if (String.IsNullOrEmpty(Edit_Description.Text) && Mc.GetNeedDesc(ActionEnum.Add))
            {
                lblErr.Text = "توضیحات درخواست را وارد نمایید";
                ret = false;
            }

            return ret;
        }
        /// <summary>
        /// Uses NullTrueCount from RequestsIsExist where ValidParam uses NullCount, and returns
        /// false on an overlap without setting lblErr.
        /// </summary>
        private bool ValidForGroup(double empNo)
        {
            bool ret = true;
            RequestExistCountRow requestCount = WorkFlowsDatabase.Instance.Requests.
                    RequestsIsExist(EditStartDate.Date.Date, EditEndDate.Date.Date, empNo);
            if (PageMode == PageModeEnum.Edit || requestCount.NullTrueCount <= 0)
            {
                if (WorkFlowsDatabase.Instance.MorMam.MamGetDataByEmpNo(EditEndDate.Date.Date.ToOADate(),
                    EditStartDate.Date.Date.ToOADate(), empNo).Rows.Count > 0)
                {
                    ret = false;
                }
            }
            return ret;
        }
        /// <summary>
        /// All user messages go through TBL_MSG, which btn_okMSG_Click hides again.
        /// </summary>
        private void ShowMessage(string str)
        {
            lblConfirm.Text = str;
            TBL_MSG.Visible = true;
        }
        private void ResetEditors()
        {
            EditDuration.Text = "1";
            EditEndDate.DateSelect = ShDate.CurrentDateStr();
            EditStartDate.DateSelect = ShDate.CurrentDateStr();
            lblErr.Text = "";
        }

        #endregion

    }
}
