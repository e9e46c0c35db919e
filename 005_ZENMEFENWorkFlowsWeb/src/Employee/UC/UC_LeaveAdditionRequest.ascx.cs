/*
 * Drives a form for entering, editing, viewing and approving an hours addition or deduction
 * request, for one employee or a picked group. Page_Load runs SettingPage once. SettingPage sets
 * the duration editor and the employee picker, then calls ControlBinde to fill the fields from
 * CurrentRequest and to enable or lock controls by PageMode. BtnOk_Click saves one request through
 * Mc.RequestInsert or Requests.Update, or hands off to SaveGroup. The popup handlers build the
 * group list in Mc.SelectEmp, which SaveGroup reads and which is cleared after a group save or a
 * cancel.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.Web.UC;

namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public partial class LeaveAdditionRequest : BaseUC
    {
        /// <summary>
        /// The value is reset to false on every request and is only refreshed inside SettingPage. On
        /// postbacks it keeps its default unless SettingPage runs again.
        /// </summary>
        private bool _isMorDay = false;
        /// <summary>
        /// Working copy of the group selection, built in hideModalPopupViaServer_Click and stored
        /// in Mc.SelectEmp; being a field, it is null again on each new request.
        /// </summary>
        private ListItemCollection _licEmp;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on first load: CurrentRequest is reset before SettingPage binds the
            // controls. Postbacks rely on the controls' view state.
            if (!IsPostBack)
            {
                CurrentRequest = null;
                SettingPage(PageMode);
            }
        }

        public void SettingPage(PageModeEnum pgM)
        {
            // Only AddNew clears the editors; other modes keep the delete button, though
            // ControlBinde may hide it again for View and Verify.
            if (PageMode == PageModeEnum.AddNew)
            {
                BtnDelete.Visible = false;
                ResetEditors();
            }
            else
            {
                BtnDelete.Visible = true;
            }
            EditDuration.Visible = true;
            EditDurationDaye.Visible = false;
            // Two editors hold the duration: EditDuration for the hours:minutes form and
            // EditDurationDaye for a plain count. Without a parameter file, the hours:minutes
            // editor stays shown.
            if (Mc.Parmfile != null )
            {
                _isMorDay = Mc.Parmfile.IsMorDay;
                if (_isMorDay)
                {
                    EditDuration.Visible = false;
                    EditDurationDaye.Visible = true;
                }
                else
                {
                    EditDuration.Visible = true;
                    EditDurationDaye.Visible = false;
                }
            }
            // Managers and supervisors get a filled employee drop-down and the group button; for
            // anyone else the drop-down stays empty, so CurrentEmpNo falls back to their own
            // number.
            if (Mc.UserData.IsManager || Mc.UserData.IsSupervisor )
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
            // Both branches end in ControlBinde; with no current request, the submitted time and
            // request date are first set to now and today.
            if (CurrentRequest != null)
            {
                ControlBinde();
            }
            else
            {
                lbl_SubmittedDate.Text = ShDate.CurrentDateStr() + " " + DateTime.Now.ToString("HH:mm");
                EditRequestDate.DateSelect = ShDate.CurrentDateStr();
                ControlBinde();
            }
            // Passes the request id to the cancel button as its command argument.
            BtnCancel.CommandArgument = RequestID.ToString();

        }
        /// <summary>
        /// Picks the employee the request is for. With an empty or unloaded drop-down,
        /// SelectedIndex is -1 and the signed-in user's EmpNo is returned; otherwise the selected
        /// value is parsed as a double.
        /// </summary>
        double CurrentEmpNo
        {
            get
            {
                if (EditEmpNo.SelectedIndex >= 0 && EditEmpNo.SelectedValue != "")
                {
                    return Convert.ToDouble(EditEmpNo.SelectedValue);
                }
                return Mc.UserData.EmpNo;
            }
        }
        /// <summary>
        /// Fills the drop-down with the persons GetPerson returns for the signed-in user. The
        /// user's own entry is then preselected; if no entry has that value, IndexOf gets null and
        /// the index becomes -1, leaving nothing selected.
        /// </summary>
        void LoadEditEmpNo()
        {
            EditEmpNo.DataSource = WorkFlowsDatabase.Instance.EmployeeManagers.GetPerson(Mc.UserData.EmpNo);
            EditEmpNo.DataValueField = "EMP_NO";
            EditEmpNo.DataTextField = "FullName";
            EditEmpNo.DataBind();
            if (Mc.UserData.EmpNo > 0)
                EditEmpNo.SelectedIndex = EditEmpNo.Items.IndexOf(EditEmpNo.Items.FindByValue(Mc.UserData.EmpNo.ToString()));
        }

        void ControlBinde()
        {
            // Copies the stored request into the editors. The radio buttons follow StartHour: 0
            // checks addition, 1 checks deduction, and any other value leaves them as they were.
            if (CurrentRequest != null)
            {
                EditRequestDate.DateSelect = ShDate.DateToStr(CurrentRequest.StartDate);
                if (CurrentRequest.StartHour.ToString().Equals("0"))
                {
                    RbAddition.Checked = true;
                    RbDeduction.Checked = false;
                }
                else if (CurrentRequest.StartHour.ToString().Equals("1"))
                {
                    RbDeduction.Checked = true;
                    RbAddition.Checked = false;
                }
                // The hours:minutes editor gets the duration through MakeTimeFormat; the day
                // editor gets the raw string.
                if (!_isMorDay)
                {
                    EditDuration.Text = UtilitiesTools.MakeTimeFormat(CurrentRequest.Duration);
                }
                else
                {
                    EditDurationDaye.Text = CurrentRequest.Duration;
                }
                EditDescription.Text = CurrentRequest.Description;
                // An employee missing from the drop-down, for example when it was never loaded for
                // a non-manager, is added as an item so the request's owner can still be selected.
                if (EditEmpNo.Items.FindByValue(CurrentRequest.EmpNo.ToString()) == null)
                {
                    var lstItem = new ListItem(CurrentRequest.FullName, CurrentRequest.EmpNo.ToString());
                    EditEmpNo.Items.Add(lstItem);
                }
                EditEmpNo.SelectedIndex = EditEmpNo.Items.IndexOf(EditEmpNo.Items.FindByValue(CurrentRequest.EmpNo.ToString()));
                var sbmTime = Convert.ToDateTime(CurrentRequest.SubmittedDate);
                lbl_SubmittedDate.Text = ShDate.DateToStr( sbmTime) + " " + sbmTime.ToString("HH:mm");

                var tTip = string.Empty;
                lblParallelApprove.Visible = false;
                // GetTooltip fills tTip by reference and returns a number used as a line count.
                // The label shows only when it is above 1; for 3 lines it gets line breaks and a
                // height of 3 × 15 = 45 pixels.
                int parlHeigh = WorkFlowsDatabase.Instance.ParallelApprove.GetTooltip(this.CurrentRequest.RequestsId, (int)this.CurrentRequest.Type, ref tTip);
                if (parlHeigh > 1)
                {
                    lblParallelApprove.Visible = true;
                    lblParallelApprove.ToolTip = tTip;
                    lblParallelApprove.Text = tTip.Replace("\n", "<br />");
                    lblParallelApprove.Height = new Unit(parlHeigh * 15);
                }
            }


            // Enables or locks the editors and buttons for the current mode. View locks everything
            // and hides all buttons. Verify differs from View only by keeping the cancel button.
            switch (PageMode)
            {
                case PageModeEnum.Edit:
                    showModalPopup.Visible = false;
                    EditRequestDate.Enabled = true;
                    RbAddition.Enabled = true;
                    RbDeduction.Enabled = true;
                    EditDuration.Enabled = true;
                    EditDescription.Enabled = true;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = true;
                    BtnDelete.Visible = true;
                    EditEmpNo.Enabled = true;
                    break;

                case PageModeEnum.View:
                    EditDescription.Enabled = false;
                    showModalPopup.Visible = false;
                    EditRequestDate.Enabled = false;
                    RbAddition.Enabled = false;
                    RbDeduction.Enabled = false;
                    EditDuration.Enabled = false;
                    BtnCancel.Visible = false;
                    BtnOk.Visible = false;
                    BtnDelete.Visible = false;
                    EditEmpNo.Enabled = false;
                    break;
                case PageModeEnum.Verify:
                    showModalPopup.Visible = false;
                    EditRequestDate.Enabled = false;
                    RbAddition.Enabled = false;
                    RbDeduction.Enabled = false;
                    EditDuration.Enabled = false;
                    EditDescription.Enabled = false;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = false;
                    BtnDelete.Visible = false;
                    EditEmpNo.Enabled = false;
                    break;
                case PageModeEnum.AddNew:
                    EditDescription.Enabled = true;
                    lbl_SubmittedDate.Text = ShDate.CurrentDateStr() + " " + DateTime.Now.ToString("HH:mm");
                    // A new request after a read-only view gets its editors and buttons back.
                    EditRequestDate.Enabled = true;
                    RbAddition.Enabled = true;
                    RbDeduction.Enabled = true;
                    EditDuration.Enabled = true;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = true;
                    EditEmpNo.Enabled = true;
                    break;
                default:
                    break;
            }

        }
        /// <summary>
        /// Drops any group selection and tooltip count so the next form starts with no group, then
        /// raises "Cancel" to the host.
        /// </summary>
        protected void btnCancel_Click(object sender, EventArgs e)
        {
            _licEmp = null;
            Mc.SelectEmp = null;
            showModalPopup.ToolTip = "";
            On_CancelUserControl("Cancel", e);
        }


        /// <summary>
        /// Single-request save, run after the group check below. For "0012:30" the split gives
        /// "30", which is at most 59, so it passes. The colons are removed to give "001230", which
        /// parses to 1230, so the string "001230" is saved. A day value such as "0005" has no colon
        /// and skips the minutes check.
        /// </summary>
        protected void BtnOk_Click(object sender, EventArgs e)
        {
            // A non-empty group selection takes priority over the single-employee path when a new
            // request is being added.
            if (PageMode == PageModeEnum.AddNew && Mc.SelectEmp != null && Mc.SelectEmp.Count > 0)
            {
                SaveGroup();
                return;
            }

            if (string.IsNullOrEmpty(this.EditDescription.Text) && this.Mc.GetNeedDesc(ActionEnum.AdditionHour))
            {
                lblErr.Text = "توضیحات درخواست را وارد نمایید";
                return;
            }

            var rsltRequest = 0;

            var duration = EditDuration.Visible ? EditDuration.Text : EditDurationDaye.Text;
            // A minutes part that isn't a number makes Convert throw, and the click then returns
            // without a message.
            try
            {
                var dsArr = duration.Split(':');
                if (dsArr.Length > 1)
                if (Convert.ToInt32(dsArr[1]) > 59)
                {
                    lblErr.Text = "مدت دخواست را صحیح وارد نمایید";
                    return;
                }
            }
            catch (Exception)
            {
                return;
            }

            duration=duration.Replace(":", "");
            // The addition radio maps to 0 and deduction to 1, the same 0/1 that ControlBinde
            // reads back from StartHour.
            var additionType = RbAddition.Checked ? 0 : 1;
            double durationValue;
            if (double.TryParse(duration, out durationValue) && durationValue > 0)
            {

                if (PageMode == PageModeEnum.AddNew)
                    rsltRequest = Mc.RequestInsert(CurrentEmpNo, (short)ZENMEFEN.WorkFlows.Model.Request.RequestType.Correct_Record, ActionEnum.AdditionHour,
                        EditRequestDate.Date, Mc.UserData.EmpNo, (int)ZENMEFEN.WorkFlows.Model.Request.RequestStatus.WaitingForApprover, duration, null,
                        EditDescription.Text, additionType, null, StatusEnum.Waiting, IoStatusEnum.None, null, null, null
                        , null, null, null, false);
                else if (PageMode == PageModeEnum.Edit)
                    rsltRequest =
                        WorkFlowsDatabase.Instance.Requests.Update(RequestID, CurrentEmpNo, DateTime.Now, (short)ZENMEFEN.WorkFlows.Model.Request.RequestType.Correct_Record,
                        EditRequestDate.Date, null, additionType, null, duration,
                        Mc.UserData.EmpNo, (int)ZENMEFEN.WorkFlows.Model.Request.RequestStatus.WaitingForApprover, EditDescription.Text, ActionEnum.AdditionHour, false);

                // Negative results from the insert or update each show their own message in the
                // message table, and -3 includes how many days back the request date is. Any other
                // value, including 0 when the mode is neither AddNew nor Edit, raises "OK" to the
                // host.
                switch (rsltRequest)
                {
                    case -1:
                        ShowMessage("اطلاعات ثبت نشد");
                        break;
                    case -2:
                        ShowMessage("اطلاعات ثبت نشد\n مدیری برای شما وجود ندارد");
                        break;
                    case -3:
                        ShowMessage("درخواستهای " + (DateTime.Now - EditRequestDate.Date).Days + " روز قبل را نمی توانید ثبت کنید" +
                                    "\nبا مدیر سیستم صحبت کنید");
                        break;
                    case -4:
                        ShowMessage("مدت مجوز درخواستی مجاز نمی باشد");
                        break;
                    case -5:
                        ShowMessage("تعداد درخواستهای شما از سقف مجاز بیشتر می باشد.");
                        break;
                    default:
                        On_CancelUserControl("OK", null);
                        break;
                }
            }
            else
            {
                lblErr.Text = "مدت درخواست را وارد نمایید!";
            }
        }

        /// <summary>
        /// Deletes the request, writes a log entry with its id and the client's address and host
        /// name, then raises "Delete" to the host.
        /// </summary>
        protected void BtnDelete_Click(object sender, EventArgs e)
        {
            WorkFlowsDatabase.Instance.Requests.Delete(this.RequestID);
            WorkFlowsDatabase.Instance.Log.Insert("حذف درخواست", this.Page.Request.Url.LocalPath, Mc.UserData.EmpNo, "WF_RequestsDelete : " + RequestID.ToString() + ";ip:" + Request.UserHostAddress + ";host=" + Request.UserHostName);
            On_CancelUserControl("Delete", e);
        }

        protected void btn_okMSG_Click(object sender, EventArgs e)
        {
            TBL_MSG.Visible = false;
        }

        /// <summary>
        /// Shows a message in the message table, which stays visible until btn_okMSG_Click hides
        /// it.
        /// </summary>
        void ShowMessage(string str)
        {
            lblConfirm.Text = str;
            TBL_MSG.Visible = true;
        }

        /// <summary>
        /// Default editor values match the input masks: zeros for hours:minutes and for days, with
        /// today's date.
        /// </summary>
        void ResetEditors()
        {
            EditDuration.Text = "0000:00";
            EditDurationDaye.Text = "0000";
            EditRequestDate.DateSelect = ShDate.CurrentDateStr();
            lblErr.Text = "";
        }

        /// <summary>
        /// Runs the checks in order and stops at the first failure, putting its message in lblErr.
        /// The date must be non-empty, exactly 10 characters long and pass ShDate.IsDateValid.
        /// </summary>
        private bool ValidFirstForGroup()
        {
            var valid = true;
            if (EditRequestDate.DateSelect == "")
            {
                lblErr.Text = "تاریخ شروع را وارد نمایید.";
                valid = false;
            }
            else if (EditRequestDate.DateSelect.Length != 10 || !ShDate.IsDateValid(EditRequestDate.DateSelect))
            {
                lblErr.Text = "تاریخ شروع را درست وارد نمایید.";
                valid = false;
            }
            else if (EditDuration.Enabled && EditDuration.Text.Replace(":", "") == "")
            {
                lblErr.Text = "مدت زمان را وارد نمایید.";
                valid = false;
            }
            else if (EditDurationDaye.Enabled && EditDurationDaye.Text.Replace(":", "") == "")
            {
                lblErr.Text = "مدت زمان را وارد نمایید.";
                valid = false;
            }
            else if (string.IsNullOrEmpty(this.EditDescription.Text) && this.Mc.GetNeedDesc(ActionEnum.AdditionHour))
            {
                lblErr.Text = "توضیحات درخواست را وارد نمایید";
                valid = false;
            }
            return valid;
        }

        /// <summary>
        /// Rebinds the group list and ticks again each employee already held in Mc.SelectEmp, so
        /// reopening the popup shows the earlier choice.
        /// </summary>
        protected void showModalPopupServerOperatorButton_Click(Object sender, EventArgs e)
        {
            LoadEditGroupEmpNo();

            if (Mc.SelectEmp != null)
            {
                foreach (ListItem licEmpItem in Mc.SelectEmp)
                {
                    if (licEmpItem.Selected)
                    {
                        EditGroupEmpNo.Items.FindByValue(licEmpItem.Value).Selected = true;
                    }
                }

            }
            programmaticModalPopup.Show();
        }

        /// <summary>
        /// Serves both popup buttons. The stored selection is cleared first, so BtnGroupCancel
        /// leaves an empty group and BtnOk_Click takes the single-employee path.
        /// </summary>
        protected void hideModalPopupViaServer_Click(Object sender, EventArgs e)
        {
            programmaticModalPopup.Hide();
            Mc.SelectEmp?.Clear();

            var btn = sender as LinkButton;
            // Only BtnGroupOk rebuilds the selection. Ticked copies of the chosen items are
            // stored and the list items are unticked. The tooltip shows the count.
            if (btn != null && btn.ID.Equals(BtnGroupOk.ID))
            {
                if (_licEmp == null) _licEmp = new ListItemCollection();
                _licEmp.Clear();
                foreach (ListItem empItem in EditGroupEmpNo.Items)
                {
                    if (empItem.Selected)
                    {
                        _licEmp.Add(new ListItem(empItem.Text, empItem.Value) { Selected = true });
                        empItem.Selected = false;
                    }
                }
                Mc.SelectEmp = _licEmp;

                showModalPopup.ToolTip = "تعداد پرسنل انتخاب شده : " + _licEmp.Count;
            }
        }

        /// <summary>
        /// Gets its data from the same GetPerson call as the single drop-down, so the group offers
        /// the same employees.
        /// </summary>
        void LoadEditGroupEmpNo()
        {
            EditGroupEmpNo.DataSource = WorkFlowsDatabase.Instance.EmployeeManagers.GetPerson(Mc.UserData.EmpNo);
            EditGroupEmpNo.DataValueField = "EMP_NO";
            EditGroupEmpNo.DataTextField = "FullName";
            EditGroupEmpNo.DataBind();
        }

        /// <summary>
        /// Inserts one request per selected employee with the same date, type, duration and
        /// description. The results are counted rather than stopped on failure: with 5 selected and
        /// 1 rejected, the message reports 4 saved and 1 failed. After that the selection and
        /// tooltip are cleared. A validation failure returns early and keeps the selection.
        /// </summary>
        void SaveGroup()
        {
            if (ValidFirstForGroup())
            {
                var duration = EditDuration.Visible ?EditDuration.Text.Replace(":", "") : EditDurationDaye.Text.Replace(":", "");
                // Unlike BtnOk_Click, this parses as Int32, so a packed value beyond Int32
                // range is rejected. Only a positive value reaches the insert
                // loop.
                int durationValue;
                if (int.TryParse(duration, out durationValue) && durationValue > 0)
                {
                    int rsltRequest;
                    int type = RbAddition.Checked ? 0 : 1;
                    int recordErr = 0;
                    int recordIsOk = 0;
                    if (PageMode == PageModeEnum.AddNew)
                    {
                        foreach (var empItem in Mc.SelectEmp)
                        {
                            double e = Convert.ToDouble(((ListItem)empItem).Value);
                            rsltRequest = Mc.RequestInsert( e, (short)ZENMEFEN.WorkFlows.Model.Request.RequestType.Correct_Record, ActionEnum.AdditionHour,
                                EditRequestDate.Date, Mc.UserData.EmpNo, (int)ZENMEFEN.WorkFlows.Model.Request.RequestStatus.WaitingForApprover, duration, null,
                                EditDescription.Text, type, null, StatusEnum.Waiting, IoStatusEnum.None, null, null, null
                                , null, null, null, false);

                            if (rsltRequest > 0)
                            {
                                recordIsOk += 1;
                            }
                            else
                                recordErr += 1;
                        }
                    }

                    ShowMessage((recordIsOk > 0 ? recordIsOk + " درخواست با موفقیت ثبت شد<br />" : "") +(recordErr > 0 ? recordErr + " درخواست ناموفق ثبت شد." : ""));
                    _licEmp = null;
                    Mc.SelectEmp = null;
                    showModalPopup.ToolTip = "";
                    return;
                }
                lblErr.Text = "مدت زمان را صحیح وارد نمایید.";
            }
        }



        /// <summary>
        /// Each handler posts back, so Show is called again to keep the popup open after ticking
        /// all items.
        /// </summary>
        protected void btnCheckAll_Click(Object sender, EventArgs e)
        {
            foreach (var licItem in EditGroupEmpNo.Items)
            {
                ((ListItem)licItem).Selected = true;
            }
            programmaticModalPopup.Show();
        }

        /// <summary>
        /// Inverts every tick in the list, then calls Show again so the popup stays open.
        /// </summary>
        protected void btnRevers_Click(Object sender, EventArgs e)
        {
            foreach (ListItem licItem in EditGroupEmpNo.Items)
            {
                licItem.Selected=  !licItem.Selected;
            }
            programmaticModalPopup.Show();
        }


    }



}
