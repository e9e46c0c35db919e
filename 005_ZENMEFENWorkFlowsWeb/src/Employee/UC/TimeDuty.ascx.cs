/*
 * Edits one hourly duty request for one employee, or creates the same request for several
 * employees picked in a modal popup. On first load, SettingPage binds the card, device and
 * employee lists. ControlBinde then fills the editors from CurrentRequest and enables or hides
 * controls for PageMode. BtnOk_Click checks the times, looks for overlapping requests and punches
 * through OverLapTime, then inserts or updates and reports the numeric result. In New mode with a
 * non-empty Mc.SelectEmp it passes the work to SaveGroup, which inserts one request per employee
 * chosen in hideModalPopupViaServer_Click.
 */
using System;
using System.Web.UI.WebControls;
using AjaxControlToolkit;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.Tools;
using ZENMEFEN.Tools.Tools;


namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public partial class TimeDuty : BaseUC
    {

        /// <summary>
        /// Holds the group chosen in the popup while it is copied into Mc.SelectEmp. As an instance
        /// field it starts null on every request, so the selection lives in Mc.SelectEmp, not here.
        /// </summary>
        ListItemCollection _licEmp;
        protected void Page_Load(object sender, EventArgs e)
        {

            // Binding runs only on the first request, so postbacks keep the user's edits instead
            // of reloading them.
            if (IsPostBack) return;

            // CurrentRequest is set to null before SettingPage runs, and SettingPage then branches
            // on it.
            CurrentRequest = null;
            SettingPage(PageMode);

        }



        /// <summary>
        /// Saves the request. A group selection in New mode takes the SaveGroup path; otherwise one
        /// request is checked, tested for overlap, and inserted or updated.
        /// </summary>
        protected void BtnOk_Click(object sender, EventArgs e)
        {
            // If the popup was closed without OK, Mc.SelectEmp is cleared but not null. Count is
            // then 0, so the code falls through to the single-employee save.
            if (PageMode == PageModeEnum.New && Mc.SelectEmp != null && Mc.SelectEmp.Count > 0)
            {
                SaveGroup();
                return;
            }
            if (!ValidParam()) return;



            int result = 0;

            // Times are read as HHmm integers with the colon removed, so "08:30" becomes 830.
            // "00:00" gives 0 and is rejected, which means a start at midnight cannot be entered.
            var startHour = Convert.ToInt32(EditStartTime.Text.Replace(":", ""));
            if (startHour < 1 || startHour >= 2400)
            {
                lblErr.Text = "ساعت شروع را صحیح وارد نمایید";
                return;
            }
            var duration = Convert.ToInt32(EditDuration.Text.Replace(":", ""));
            if (duration < 1 || duration >= 2400)
            {
                lblErr.Text = "مدت را صحیح وارد نمایید";
                return;
            }


            // A second parse as a TimeSpan gives real hours and minutes for the end-time
            // arithmetic. The HHmm integer alone cannot be added correctly, since 0830 + 0045 is
            // not 0915.
            TimeSpan durationTime;
            if (!TimeSpan.TryParse(EditDuration.Text, out durationTime) || durationTime.TotalMinutes <= 0)
            {
                lblErr.Text = "مدت را صحیح وارد نمایید";
                return;
            }
            TimeSpan startTime;
            if (!TimeSpan.TryParse(EditStartTime.Text, out startTime) || startTime.TotalMinutes <= 0)
            {
                lblErr.Text = "ساعت شروع را صحیح وارد نمایید";
                return;
            }

            // The duration is rebuilt from the TimeSpan's Hours and Minutes through
            // ConvertToTowDigitNumber and stored as text. Any Days part of the parsed value is not
            // included.
            var strDuration = Convert.ToInt32(durationTime.Hours + durationTime.Minutes.ConvertToTowDigitNumber()).ToString();
            if (Convert.ToInt32(strDuration) <= 0)
            {
                lblErr.Text = "مدت نمی تواند صفر باشد";
                return;
            }
            // The end time is start plus duration. For example, 22:00 + 03:00 gives 1.01:00, so
            // Days is 1, the label shows "next day" and the end is stored from Hours and Minutes
            // as 1:00.
            var endTimeTimeSapn = durationTime.Add(startTime);
            if (endTimeTimeSapn.Days > 0)
            {
                if (endTimeTimeSapn.Days == 1)
                    lblEndTime.Text = "روز بعد";
                else
                    lblEndTime.Text = endTimeTimeSapn.Days + " روز بعد";

            }
            else
            {
                lblEndTime.Text = "";
            }
            // Only Hours and Minutes go into endTime. A request that crosses midnight therefore
            // stores an end hour smaller than its start hour, and the next-day label is the only
            // sign of it.
            var endTime = Convert.ToInt32(endTimeTimeSapn.Hours + endTimeTimeSapn.Minutes.ConvertToTowDigitNumber());
            short deviceWent, deviceBack;
            // If a device dropdown has no numeric selection, TryParse leaves the value at 0.
            short.TryParse(EditDeviceWent.SelectedValue, out deviceWent);
            short.TryParse(EditDeviceBack.SelectedValue, out deviceBack);
            double? transferCost = null;
            if (!string.IsNullOrEmpty(EditTransferCost.Text))
            {
                transferCost = Convert.ToDouble(EditTransferCost.Text);
            }

            // The overlap check is skipped only when an existing request is edited and its start
            // and end hours are unchanged. In Edit mode this line reads CurrentRequest, so a
            // stored request is expected there.
            if (PageMode != PageModeEnum.Edit || CurrentRequest.StartHour != startHour || CurrentRequest.EndHour != endTime)
            {
                var overLapTime = OverLapTime(CurrentEmpNo);

                if (overLapTime > 0)
                {
                    lblErr.Text = "در بازه درخواست شده،" + overLapTime + " مجوز ساعتی ثبت شده است!";
                    return;
                }
            }


            // Insert records the logged-in user as the submitter and CurrentEmpNo as the employee,
            // so a manager can file for a subordinate.
            if (PageMode == PageModeEnum.New)
            {
                result = Mc.RequestInsert(CurrentEmpNo, EditCards.SelectedValue.CastShort(), ActionEnum.TimeRequest, EditRequestDate.Date, Mc.UserData.EmpNo, Convert.ToInt16(CardTypeEnum.Duty), strDuration, null, Edit_Description.Text, startHour, endTime, StatusEnum.NewRequest, IoStatusEnum.None, null, null, deviceWent, deviceBack, null, transferCost, chbIsFirstTimeShift.Checked);

            }
            else if (PageMode == PageModeEnum.Edit)
            {

                // Update keeps the same RequestID and stamps DateTime.Now. Neither branch runs in
                // Readonly or Approve mode, so result stays 0 and reaches the default case.
                result = WorkFlowsDatabase.Instance.Requests.Update(RequestID, CurrentEmpNo, DateTime.Now, Convert.ToInt16(EditCards.SelectedValue), EditRequestDate.Date, null, startHour, endTime, strDuration, Mc.UserData.EmpNo, Convert.ToInt16(CardTypeEnum.Duty), Edit_Description.Text, ActionEnum.TimeRequest, null, null, deviceWent, deviceBack, null, transferCost, chbIsFirstTimeShift.Checked);
            }

            // Negative results are refusal codes from the data layer, each shown as its own
            // message. Zero or a positive result counts as success.
            switch (result)
            {
                case -1:
                    ShowMessage("اطلاعات ثبت نشد");
                    break;
                case -2:
                    ShowMessage("اطلاعات ثبت نشد\n مدیری برای شما وجود ندارد");
                    break;
                case -3:
                    // The day count shown is computed here from today minus the request date, not
                    // returned by the data layer.
                    ShowMessage("درخواستهای " + (DateTime.Now - EditRequestDate.Date).Days + " روز قبل را نمی توانید ثبت کنید\nبا مدیر سیستم صحبت کنید");
                    break;
                case -4:
                    ShowMessage("مدت مجوز درخواستی مجاز نمی باشد");
                    break;
                case -5:
                    ShowMessage("تعداد درخواستهای شما از سقف مجاز بیشتر می باشد.");
                    break;
                default:

                    // While the Show Hours table is open, the control stays on screen instead of
                    // raising "OK" to its host.
                    if (!TBL_ShowHours.Visible)
                        On_CancelUserControl("OK", null);



                    break;
            }
        }



        /// <summary>
        /// Cancel also discards any pending group selection and the tooltip that showed its count,
        /// so a later save works on a single employee again.
        /// </summary>
        protected void BtnCancel_Click(object sender, EventArgs e)
        {
            _licEmp = null;
            Mc.SelectEmp = null;
            showModalPopup.ToolTip = "";
            On_CancelUserControl("Cancel", e);
        }
        /// <summary>
        /// Deletes by RequestID and writes a log entry with the page path, the acting employee
        /// number, the request id, and the client's IP and host. Then it raises "Delete" so the
        /// host can refresh.
        /// </summary>
        protected void BtnDelete_Click(object sender, EventArgs e)
        {
            WorkFlowsDatabase.Instance.Requests.Delete(RequestID);
            WorkFlowsDatabase.Instance.Log.Insert("حذف درخواست", Page.Request.Url.LocalPath, Mc.UserData.EmpNo, "WF_RequestsDelete : " + RequestID + ";ip:" + Request.UserHostAddress + ";host=" + Request.UserHostName);
            On_CancelUserControl("Delete", e);

        }



        /// <summary>
        /// Lists the employee's recorded punches for the request date as clickable labels. Each
        /// label posts back through BtnOkHours with its own text as the event argument, and
        /// BtnOkHours_Click copies the time from that text into the start box.
        /// </summary>
        protected void BtnSowHours_Click(object sender, EventArgs e)
        {
            PHShowHours.Controls.Clear();
            // The request date is passed as an OLE Automation date (ToOADate), the form this data
            // call takes.
            var dtr = WorkFlowsDatabase.Instance.DataFile.GetDataByEmpNo(CurrentEmpNo, EditRequestDate.Date.ToOADate());

            foreach (System.Data.DataRow row in dtr.Rows)
            {
                var str = row["TIME_"].ToString();
                str = str.ConvertToTimeFormat();
                if (row["CARDSTITLE"] != null)
                    str += "   " + row["CARDSTITLE"];
                var l = new Label { Text = str };

                var goback = Page.ClientScript.GetPostBackEventReference(BtnOkHours, str);
                l.Attributes["onclick"] = goback;
                l.Attributes["style"] += "cursor:pointer;";
                PHShowHours.Controls.Add(l);
            }
            // If there are no punches for that day, the table stays hidden and nothing is shown.
            if (PHShowHours.Controls.Count > 0)
            {
                TBL_ShowHours.Visible = true;

            }







        }
        protected void BtnOkHours_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // The argument is the clicked label, "HH:mm   card title": only the time goes into the box.
            if (Page.Request.Params["__EVENTARGUMENT"] != null && Page.Request.Params["__EVENTARGUMENT"].Length >= 5)
            {
                EditStartTime.Text = Page.Request.Params["__EVENTARGUMENT"].Substring(0, 5);
            }
            TBL_ShowHours.Visible = false;
        }

        protected void btn_okMSG_Click(object sender, EventArgs e)
        {
            TBL_MSG.Visible = false;
        }

        /// <summary>
        /// Show() is called again because the button posts back, and the modal popup would
        /// otherwise close on the return trip.
        /// </summary>
        protected void btnCheckAll_Click(object sender, EventArgs e)
        {
            foreach (ListItem li in EditGroupEmpNo.Items)
            {
                li.Selected = true;
            }
            programmaticModalPopup.Show();
        }

        /// <summary>
        /// Flips each item's selection, so selected employees become unselected and the reverse.
        /// The popup is reopened for the same reason as in btnCheckAll_Click.
        /// </summary>
        protected void btnRevers_Click(object sender, EventArgs e)
        {
            foreach (ListItem li in EditGroupEmpNo.Items)
            {
                li.Selected = !li.Selected;
            }
            programmaticModalPopup.Show();

        }



        protected void chbIsFirstTimeShift_CheckedChanged(object sender, EventArgs e)
        {
            SetStartTimeShift();
        }



        #region Method

        /// <summary>
        /// Branches on the PageMode property. It hides Delete and resets the editors only for new
        /// requests, binds the lookup lists, and shows the employee picker to managers and
        /// supervisors.
        /// </summary>
        public void SettingPage(PageModeEnum pgM)
        {
            if (PageMode == PageModeEnum.New)
            {
                BtnDelete.Visible = false;


                ResetEditors();
            }
            else
            {
                BtnDelete.Visible = true;
            }
            // The lists are bound before ControlBinde so that it can select the stored card and
            // device values in them.
            LoadEditCards();
            LoadEditDevice();

            // Only managers and supervisors get the employee list. For other users it stays
            // unbound, so CurrentEmpNo falls back to the logged-in user unless ControlBinde adds
            // the request's own employee.
            if (Mc.UserData.IsManager || Mc.UserData.IsSupervisor)
            {
                lblEmpNo0.Visible = true;
                EditEmpNo.Visible = true;
                LoadEditEmpNo();
                showModalPopup.Visible = true;
            }
            else
            {
                lblEmpNo0.Visible = false;
                EditEmpNo.Visible = false;
                showModalPopup.Visible = false;
            }

            if (CurrentRequest != null)
            {
                ControlBinde();

            }
            else
            {
                lbl_SubmittedDate.Text = ShDate.CurrentDateStr() + " " + DateTime.Now.ToString("HH:mm");
                ControlBinde();

            }
        }



        /// <summary>
        /// Copies CurrentRequest into the editors, then sets which editors are enabled and which
        /// buttons show for each PageMode. In all four listed modes the switch hides
        /// showModalPopup, which overrides the visibility SettingPage set for managers.
        /// </summary>
        void ControlBinde()
        {
            if (CurrentRequest != null)
            {
                // If a stored value is not in a list, FindByValue returns null and IndexOf gives
                // -1, which clears the selection instead of throwing.
                EditCards.SelectedIndex = EditCards.Items.IndexOf(EditCards.Items.FindByValue(CurrentRequest.Type.ToString()));
                EditDuration.Text = CurrentRequest.Duration.MakeTimeFormat();
                EditRequestDate.DateSelect = ShDate.DateToStr(CurrentRequest.StartDate);
                EditStartTime.Text = CurrentRequest.StartHour.ToString().MakeTimeFormat();
                EditEndTime.Text = CurrentRequest.EndHour.ToString().MakeTimeFormat();
                Edit_Description.Text = CurrentRequest.Description;
                chbIsFirstTimeShift.Checked = CurrentRequest.IsFirstTimeShift;
                // For a first-shift request, SetStartTimeShift replaces the start time filled in
                // above with the shift start. It has to run after that assignment.
                if (CurrentRequest.IsFirstTimeShift)
                    SetStartTimeShift();
                EditTransferCost.Text = CurrentRequest.TransferCost.ToString();
                EditDeviceWent.SelectedIndex = EditDeviceWent.Items.IndexOf(EditDeviceWent.Items.FindByValue(CurrentRequest.DeviceWent.ToString()));
                EditDeviceBack.SelectedIndex = EditDeviceBack.Items.IndexOf(EditDeviceBack.Items.FindByValue(CurrentRequest.DeviceBack.ToString()));


                // The request's employee may not be among the people this user manages. The
                // employee is then added as an extra item so the request can still be shown and
                // selected.
                if (EditEmpNo.Items.FindByValue(CurrentRequest.EmpNo.ToString()) == null)
                {
                    var item = new ListItem(CurrentRequest.EmpNo + " " + CurrentRequest.FullName, CurrentRequest.EmpNo.ToString());
                    EditEmpNo.Items.Add(item);
                }

                EditEmpNo.SelectedIndex = EditEmpNo.Items.IndexOf(EditEmpNo.Items.FindByValue(CurrentRequest.EmpNo.ToString()));

                var dt = Convert.ToDateTime(CurrentRequest.SubmittedDate);
                lbl_SubmittedDate.Text = ShDate.DateToStr(dt) + " " + dt.ToString("HH:mm");

                var tooltip = string.Empty;
                lblParallelApprove.Visible = false;
                // GetTooltip returns the number of parallel approvers and fills tooltip through
                // ref. The label appears only when there is more than one approver.
                var nApprover = WorkFlowsDatabase.Instance.ParallelApprove.GetTooltip(CurrentRequest.RequestsId, (short)CurrentRequest.Type, ref tooltip);
                if (nApprover > 1)
                {
                    lblParallelApprove.Visible = true;
                    lblParallelApprove.ToolTip = tooltip;
                    lblParallelApprove.Text = tooltip.Replace("\n", "<br />");
                    // The label grows 15 pixels per approver, so 3 approvers give a height of 45.
                    lblParallelApprove.Height = new Unit(nApprover * 15);


                }

            }
            // New and Edit leave every editor enabled, Readonly disables all of them and hides
            // every button, and Approve disables the editors but keeps Cancel so the dialog can be
            // closed.
            switch (PageMode)
            {

                case PageModeEnum.New:
                    showModalPopup.Visible = false;
                    EditCards.Enabled = true;
                    EditDuration.Enabled = true;
                    EditRequestDate.Enabled = true;
                    EditStartTime.Enabled = true;
                    EditEndTime.Enabled = true;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = true;
                    BtnDelete.Visible = false;
                    EditEmpNo.Enabled = true;
                    Edit_Description.Enabled = true;
                    BtnSowHours.Visible = true;
                    EditTransferCost.Enabled = true;
                    lbl_SubmittedDate.Text = ShDate.CurrentDateStr() + " " + DateTime.Now.ToString("HH:mm");
                    EditDeviceBack.Enabled = true;
                    EditDeviceWent.Enabled = true;
                    break;
                case PageModeEnum.Edit:
                    showModalPopup.Visible = false;
                    EditCards.Enabled = true;
                    EditDuration.Enabled = true;
                    EditRequestDate.Enabled = true;
                    EditStartTime.Enabled = true;
                    EditEndTime.Enabled = true;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = true;
                    BtnDelete.Visible = true;
                    EditEmpNo.Enabled = true;
                    BtnSowHours.Visible = true;
                    Edit_Description.Enabled = true;
                    EditTransferCost.Enabled = true;
                    EditDeviceBack.Enabled = true;
                    EditDeviceWent.Enabled = true;
                    break;
                case PageModeEnum.Readonly:
                    EditCards.Enabled = false;
                    EditDuration.Enabled = false;
                    EditRequestDate.Enabled = false;
                    EditStartTime.Enabled = false;
                    EditEndTime.Enabled = false;
                    BtnCancel.Visible = false;
                    BtnOk.Visible = false;
                    BtnDelete.Visible = false;
                    EditEmpNo.Enabled = false;
                    BtnSowHours.Visible = false;
                    showModalPopup.Visible = false;
                    Edit_Description.Enabled = false;
                    EditTransferCost.Enabled = false;
                    EditDeviceBack.Enabled = false;
                    EditDeviceWent.Enabled = false;
                    break;
                case PageModeEnum.Approve:
                    Edit_Description.Enabled = false;
                    EditCards.Enabled = false;
                    EditDuration.Enabled = false;
                    EditRequestDate.Enabled = false;
                    EditStartTime.Enabled = false;
                    EditEndTime.Enabled = false;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = false;
                    BtnDelete.Visible = false;
                    EditEmpNo.Enabled = false;
                    BtnSowHours.Visible = false;
                    showModalPopup.Visible = false;
                    EditTransferCost.Enabled = false;
                    EditDeviceBack.Enabled = false;
                    EditDeviceWent.Enabled = false;
                    break;

            }

        }
        /// <summary>
        /// Binds the duty card types the logged-in user may use. For an existing request the list
        /// is narrowed to that request's card.
        /// </summary>
        void LoadEditCards()
        {
            EditCards.DataSource = WorkFlowsDatabase.Instance.Cards.GetAccessData((short)CardTypeEnum.Duty, false, Mc.UserData.EmpNo);
            if (CurrentRequest != null)
            {
                var dt = EditCards.DataSource as System.Data.DataTable;
                if (dt != null)
                {
                    // DataBind on a DataTable reads its DefaultView, so this RowFilter limits the
                    // dropdown to the row whose CARD_NO equals the request's Type.
                    dt.DefaultView.RowFilter = "CARD_NO = " + CurrentRequest.Type;
                }
            }
            EditCards.DataValueField = "CARD_NO";
            EditCards.DataTextField = "TITLE";
            EditCards.DataBind();
        }
        /// <summary>
        /// One BaseInfo table feeds both dropdowns, so outbound and return devices offer the same
        /// choices.
        /// </summary>
        void LoadEditDevice()
        {
            var dt = WorkFlowsDatabase.Instance.BaseInfo.GetData();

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
        /// Runs the checks in order and stops at the first failure, which writes lblErr and returns
        /// false. It checks presence and format only; ranges and overlap are checked by the
        /// callers.
        /// </summary>
        private bool ValidParam()
        {
            var result = true;
            // The date must be exactly 10 characters and pass ShDate.IsDateValid.
            if (EditRequestDate.DateSelect == "")
            {
                lblErr.Text = "تاریخ درخواست را وارد نمایید.";
                result = false;
            }
            else if (EditRequestDate.DateSelect.Length != 10 || !ShDate.IsDateValid(EditRequestDate.DateSelect))
            {
                lblErr.Text = "تاریخ درخواست را درست وارد نمایید.";
                result = false;
            }
            else if (EditStartTime.Text.Replace(":", "").Trim() == "")
            {
                lblErr.Text = "زمان شروع را وارد نمایید.";
                result = false;
            }
            else if (!UtilitiesTools.ValidateTime(EditStartTime.Text))
            {
                lblErr.Text = "زمان شروع را صحیح وارد نمایید.";
                result = false;
            }
            else if (EditDuration.Text.Replace(":", "").Trim() == "")
            {
                lblErr.Text = "مدت را وارد نمایید.";
                result = false;
            }
            else if (!UtilitiesTools.ValidateTime(EditDuration.Text))
            {
                lblErr.Text = "مدت را صحیح وارد نمایید.";
                result = false;
            }

            else if (!UtilitiesTools.ValidateTime(EditStartTime.Text))
            {
                lblErr.Text = "ساعت شروع را صحیح وارد نمایید.";
                result = false;
            }
            else if (EditCards.SelectedValue == "")
            {
                lblErr.Text = "نوع مجوز را مشخص کنید";
                result = false;
            }

            else if (string.IsNullOrEmpty(Edit_Description.Text) && Mc.GetNeedDesc(ActionEnum.TimeRequest))
            {
                lblErr.Text = "توضیحات درخواست را وارد نمایید";
                result = false;
            }


            return result;
        }

        /// <summary>
        /// تنظیماتی برای شیفت اول بودن درخواست ماموریت
        /// </summary>
        private void SetStartTimeShift()
        {
            // Resets the editors to their unchecked state first. Unchecking therefore leaves the
            // start at "00:00", which BtnOk_Click rejects until a real time is entered.
            EditEndTime.Visible = true;
            lblEndTime_Shift.Visible = true;
            lblErr.Text = "";
            lblEndTime.Text = "";
            EditStartTime.Text = "00:00";
            BtnSowHours.Visible = true;
            EditStartTime.Enabled = true;
            if (chbIsFirstTimeShift.Checked)
            {
                // Looks up the employee's shift times for the selected date. Only the first
                // entry's start is used.
                var t = WorkFlowsDatabase.Instance.Users.GetStartTimeAndEndTimeByDate(CurrentEmpNo,
                    EditRequestDate.Date);
                if (t != null && t.Length > 0)
                {
                    chbIsFirstTimeShift.Text = "ماموریت اول وقت می باشد , شروع شیفت " + t[0].Hours + ":" +
                                               t[0].Minutes;
                    // The start box gets zero-padded "HH:mm", so 7 hours 5 minutes becomes
                    // "07:05". The checkbox caption builds its own text without padding, giving
                    // "7:5".
                    EditStartTime.Text = t[0].Hours.ToString().PadLeft(2, '0') + ":" +
                                         t[0].Minutes.ToString().PadLeft(2, '0');
                    // A known shift start locks the start time, so the user cannot pick a
                    // different time from the punch list.
                    BtnSowHours.Visible = false;
                    EditStartTime.Enabled = false;
                    lblEndTime.Text = string.Empty;
                }
                else
                {

                    // If no shift is found, this shows an error and a note, and the start is left
                    // at "00:00" and unlocked.
                    lblErr.Text = "شروع شیفت شما مشخص نمی باشد";
                    lblEndTime.Text =
                        "اگر تردد مورد نظر خروج از سازمان باشد،در سیستم حضور غیاب بعنوان مجوز خروج در نظر گرفته می شود";
                }

                // A first-shift request hides the end-time editor whether or not a shift was
                // found.
                EditEndTime.Visible = false;
                lblEndTime_Shift.Visible = false;
            }
        }

        /// <summary>
        /// سوال می کند به تعداد مجوز ساعتی که در یک بازه زمانی قبل از این درخواست ثبت شده  و یا به تعداد تردد های همزمان
        /// </summary>
        private int OverLapTime(double empNo)
        {
            // The window is built from HHmm integers. ShDate.TimePlus adds the duration to the
            // start to get the end of the window to test.
            var duration = EditDuration.Text.Replace(":", "");
            var startTime = Convert.ToInt16(EditStartTime.Text.Replace(":", ""));
            short endTime = 0;
            // endTime starts at 0, so for any non-negative start it is taken from ShDate.TimePlus.
            endTime = endTime > startTime ? endTime : (short)ShDate.TimePlus(startTime, Convert.ToInt32(duration));


            // The current request's id is passed so that, when editing, it does not count as
            // overlapping itself. A new request passes 0.
            var count =
                WorkFlowsDatabase.Instance.Requests.RequestsHourlyIsExist(EditRequestDate.Date, empNo, startTime,
                    endTime, (CurrentRequest == null) ? 0 : CurrentRequest.RequestsId).NullTrueCount;
            // Any matching hourly request gives the fixed result 1, and the punch search is
            // skipped.
            if (count > 0) return 1;

            var dt = WorkFlowsDatabase.Instance.DataFile.GetDataByDateAndAroundTime(empNo,
                EditRequestDate.Date.ToOADate(), startTime, endTime);
            // Otherwise the result is the number of punch rows around the window whose STATUS is
            // from 1 to 99. Zero means no conflict.
            return dt.Select("STATUS>0 AND STATUS<100").Length;
        }




        /// <summary>
        /// Returns the employee the request is for. This is the selected item in EditEmpNo, or the
        /// logged-in user when nothing is selected or the value is empty.
        /// </summary>
        double CurrentEmpNo
        {
            get
            {
                if (EditEmpNo.SelectedIndex >= 0 && EditEmpNo.SelectedValue != "")
                {

                    return Convert.ToDouble(EditEmpNo.SelectedValue);
                }
                else
                {
                    return Mc.UserData.EmpNo;
                }
            }
        }
        /// <summary>
        /// Fills the picker with the people the logged-in user manages and preselects the user. If
        /// the user is not in that list, IndexOf gives -1 and nothing is selected.
        /// </summary>
        void LoadEditEmpNo()
        {
            EditEmpNo.DataSource = WorkFlowsDatabase.Instance.EmployeeManagers.GetPerson(Mc.UserData.EmpNo);
            EditEmpNo.DataValueField = "EMP_NO";
            EditEmpNo.DataTextField = "FullName";
            EditEmpNo.DataBind();
            if (Mc.UserData.EmpNo > 0)
            {
                EditEmpNo.SelectedIndex = EditEmpNo.Items.IndexOf(EditEmpNo.Items.FindByValue(Mc.UserData.EmpNo.ToString()));
            }
        }



        /// <summary>
        /// Messages appear in the TBL_MSG panel, which stays visible until btn_okMSG_Click hides
        /// it.
        /// </summary>
        void ShowMessage(string str)
        {
            lblConfirm.Text = str;
            TBL_MSG.Visible = true;

        }


        /// <summary>
        /// Sets the defaults for a new request: today's date and zero start and duration. The user
        /// must change these zero times before BtnOk_Click accepts them.
        /// </summary>
        void ResetEditors()
        {
            EditRequestDate.DateSelect = ShDate.CurrentDateStr();
            EditDuration.Text = "00:00";
            EditStartTime.Text = "00:00";
            lblErr.Text = "";
        }









        #endregion



        /// <summary>
        /// لیست پرسنلی که ادمین سرپرست انتخاب می کنید
        /// </summary>


        protected void showModalPopupServerOperatorButton_Click(object sender, EventArgs e)
        {
            // The list is rebound on every open, so any earlier selection is restored from
            // Mc.SelectEmp by matching values.
            LoadEditGroupEmpNo();
            if (Mc.SelectEmp != null)
            {
                foreach (ListItem item in Mc.SelectEmp)
                {
                    if (item.Selected)
                    {
                        EditGroupEmpNo.Items.FindByValue(item.Value).Selected = true;
                    }
                }
            }
            programmaticModalPopup.Show();


        }

        /// <summary>
        /// Closes the popup and always clears the stored selection. Only BtnGroupOk rebuilds it, so
        /// any other way of closing drops the group.
        /// </summary>
        protected void hideModalPopupViaServer_Click(object sender, EventArgs e)
        {
            programmaticModalPopup.Hide();

            if (Mc.SelectEmp != null) Mc.SelectEmp.Clear();

            // Which close button was pressed is told apart by comparing the sender's ID with
            // BtnGroupOk.
            if (sender is LinkButton && ((LinkButton)sender).ID.Equals(BtnGroupOk.ID))
            {
                if (_licEmp == null) _licEmp = new ListItemCollection();
                _licEmp.Clear();
                foreach (ListItem li in EditGroupEmpNo.Items)
                {
                    if (li.Selected)
                    {
                        // Copies are stored, not the list's own items, and each item is then
                        // unselected. The stored selection and the popup list are therefore
                        // separate.
                        _licEmp.Add(new ListItem(li.Text, li.Value) { Selected = true });
                        li.Selected = false;
                    }
                }
                Mc.SelectEmp = _licEmp;

                showModalPopup.ToolTip = "تعداد پرسنل انتخاب شده : " + _licEmp.Count;
            }

        }


        /// <summary>
        /// Binds the same set of managed people as LoadEditEmpNo, with no item preselected.
        /// </summary>
        void LoadEditGroupEmpNo()
        {
            EditGroupEmpNo.DataSource = WorkFlowsDatabase.Instance.EmployeeManagers.GetPerson(Mc.UserData.EmpNo);
            EditGroupEmpNo.DataValueField = "EMP_NO";
            EditGroupEmpNo.DataTextField = "FullName";
            EditGroupEmpNo.DataBind();
        }


        /// <summary>
        /// Creates one identical request for each employee in Mc.SelectEmp. It repeats
        /// BtnOk_Click's time checks but runs no overlap check and does not raise "OK" to the host.
        /// </summary>
        void SaveGroup()
        {
            // The rules are the same as the single save, so an invalid form stops the whole group
            // before any insert is made.
            if (!ValidParam()) return;
            var startHour = Convert.ToInt32(EditStartTime.Text.Replace(":", ""));
            if (startHour < 1 || startHour >= 2400)
            {
                lblErr.Text = "ساعت شروع را صحیح وارد نمایید";
                return;
            }
            var duration = Convert.ToInt32(EditDuration.Text.Replace(":", ""));
            if (duration < 1 || duration >= 2400)
            {
                lblErr.Text = "مدت را صحیح وارد نمایید";
                return;
            }


            TimeSpan durationTime;
            if (!TimeSpan.TryParse(EditDuration.Text, out durationTime) || durationTime.TotalMinutes <= 0)
            {
                lblErr.Text = "مدت را صحیح وارد نمایید";
                return;
            }
            TimeSpan startTime;
            if (!TimeSpan.TryParse(EditStartTime.Text, out startTime) || startTime.TotalMinutes <= 0)
            {
                lblErr.Text = "ساعت شروع را صحیح وارد نمایید";
                return;
            }
            
            var strDuration = Convert.ToInt32(durationTime.Hours + durationTime.Minutes.ConvertToTowDigitNumber()).ToString();
            if (Convert.ToInt32(strDuration) <= 0)
            {
                lblErr.Text = "مدت نمی تواند صفر باشد";
                return;
            }
            var endTimeTimeSapn = durationTime.Add(startTime);
            if (endTimeTimeSapn.Days > 0)
            {
                if (endTimeTimeSapn.Days == 1)
                    lblEndTime.Text = "روز بعد";
                else
                    lblEndTime.Text = endTimeTimeSapn.Days + " روز بعد";

            }
            else
            {
                lblEndTime.Text = "";
            }
            var endTime = Convert.ToInt32(endTimeTimeSapn.Hours + endTimeTimeSapn.Minutes.ConvertToTowDigitNumber());

            short deviceWent, deviceBack;
            short.TryParse(EditDeviceWent.SelectedValue, out deviceWent);
            short.TryParse(EditDeviceBack.SelectedValue, out deviceBack);
            double? transferCost = null;
            if (!string.IsNullOrEmpty(EditTransferCost.Text))
            {
                transferCost = Convert.ToDouble(EditTransferCost.Text);
            }

            // Each employee's insert is counted separately. Failed inserts do not stop the loop,
            // so a group can be partly saved.
            var succesRequestCount = 0;
            var failRequestCount = 0;
            if (PageMode == PageModeEnum.New)
            {

                foreach (ListItem li in Mc.SelectEmp)
                {

                    var empNo = Convert.ToDouble(li.Value);
                    // A result greater than 0 counts as a success. A 0 or any negative refusal
                    // code counts as a failure.
                    if (Mc.RequestInsert(empNo, EditCards.SelectedValue.CastShort(), ActionEnum.TimeRequest, EditRequestDate.Date, Mc.UserData.EmpNo, Convert.ToInt16(CardTypeEnum.Duty), strDuration, null, Edit_Description.Text, startHour, endTime, StatusEnum.NewRequest, IoStatusEnum.None, null, null, deviceWent, deviceBack, null, transferCost, chbIsFirstTimeShift.Checked) > 0)
                    {
                        succesRequestCount++;
                    }
                    else
                    {
                        failRequestCount++;
                    }
                }


            }

            // Only the non-zero counts appear in the message. For example, 3 successes and 1
            // failure show both lines, and all successes show only the first.
            ShowMessage((succesRequestCount <= 0 ? "" : succesRequestCount + " درخواست با موفقیت ثبت شد<br />") +
                        (failRequestCount <= 0 ? "" : failRequestCount + " درخواست ناموفق ثبت شد."));

        }













    }
}
