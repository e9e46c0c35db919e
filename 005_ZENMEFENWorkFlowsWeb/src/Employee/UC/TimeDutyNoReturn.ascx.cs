/*
 * Creates, edits, shows or deletes a time-of-day duty request of action TimeDutyNoReturnRequest
 * for the logged-in employee or, for managers and supervisors, for an employee or group they pick.
 * The first load runs SettingPage, which binds the card list, the employee list and the current
 * request, sets what is enabled for the page mode, and draws the clock-record table for the chosen
 * date. BtnOk validates the input, turns the times into HHmm integers, looks up the nearest clock
 * records through IoStatus and computes a duration. It then inserts or updates and maps negative
 * results to messages. When a group is held in Mc.SelectEmp, SaveGroup repeats the insert for each
 * selected employee.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZENMEFEN.Tools;
using ZENMEFEN.Tools.Tools;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public partial class TimeDutyNoReturn : BaseUC
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Attached before the postback check, because handlers must be re-subscribed on every
            // request for date changes to fire on postback.
            EditRequestDate.DateChanging +=EditRequestDate_DateChanging;
            if (IsPostBack) return;
            // CurrentRequest is cleared on the first load, before SettingPage and ControlBinde
            // read it.
            CurrentRequest = null;
            SettingPage(PageMode);
            FilltblDateFile();
        }

        /// <summary>
        /// Fetches the clock records of CurrentEmpNo for the picker's date, or for now when the
        /// picker is empty, passing the date as an OLE Automation value. It then renders them as a
        /// two-row HTML table into tdDateFile: the first row holds labels and the second holds
        /// times with a client-side SetTime click.
        /// </summary>
        private void FilltblDateFile()
        {
            DataTable mm;
            if (String.IsNullOrEmpty(EditRequestDate.DateSelect))
                mm = WorkFlowsDatabase.Instance.DataFile.GetDataByEmpNo(CurrentEmpNo, DateTime.Now.ToOADate());
            else
                mm = WorkFlowsDatabase.Instance.DataFile.GetDataByEmpNo(CurrentEmpNo, EditRequestDate.Date.ToOADate());
            // With no records, returns before touching tdDateFile.
            if (mm == null || mm.Rows == null || mm.Rows.Count < 1)
                return;
            var tbl = new HtmlTable();
            var tr1 = new HtmlTableRow();
            var tr2 = new HtmlTableRow();
            var cell = new HtmlTableCell { InnerText = @"وضعیت" };
            cell.Attributes.Add("onclick", "ReverseColl(this);");
            cell.Attributes.Add("class", "timeCell2");
            tr1.Cells.Add(cell);

            cell = new HtmlTableCell { InnerText = @"ساعت" };
            tr2.Cells.Add(cell);

            for (int i = 0; i < mm.Rows.Count; i++)
            {
                // Labels alternate by position: even indexes get the first label and odd indexes
                // the second. Three records give first, second, first.
                cell = new HtmlTableCell { InnerText = (i % 2 == 0) ? "ورود" : "خروج" };
                tr1.Cells.Add(cell);
            }

            foreach (DataRow dow in mm.Rows)
            {
                cell = new HtmlTableCell { InnerText = UtilitiesTools.ConvertToTimeFormat(dow["TIME_"].ToString()) };
                cell.Attributes.Add("onclick", "SetTime(this);");
                cell.Attributes.Add("class", "timeCell");
                tr2.Cells.Add(cell);
            }

            tbl.Rows.Add(tr1);
            tbl.Rows.Add(tr2);
            // Cleared before adding, so repeated calls, such as a date change followed by an
            // employee change, leave exactly one table.
            tdDateFile.Controls.Clear();
            tdDateFile.Controls.Add(tbl);
        }

        /// <summary>
        /// Branches on the PageMode property. New mode hides Delete and resets the editors before
        /// the lists are bound. Only managers and supervisors get the employee dropdown, its data
        /// and the group-popup link.
        /// </summary>
        public void SettingPage(PageModeEnum pgM)
        {
            if (PageMode == PageModeEnum.New)
            {
                BtnDelete.Visible = false;
                ResetEditors();
            }
            else
                BtnDelete.Visible = true;
            LoadEditCards();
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
                ControlBinde();
            else
            {
                // Without a request, the submitted stamp shows the current date and time before
                // binding.
                lbl_SubmittedDate.Text = ShDate.CurrentDateStr() + " " + DateTime.Now.ToString("HH:mm");
                ControlBinde();
            }
            FilltblDateFile();
        }

        /// <summary>
        /// With a current request, copies its card, date, times, description, employee, submitted
        /// time and status into the editors. It then applies the enable and visibility rules of the
        /// page mode.
        /// </summary>
        private void ControlBinde()
        {
            if (CurrentRequest != null)
            {
                // IndexOf on a missing item returns -1, which leaves no card selected.
                EditCards.SelectedIndex =
                    EditCards.Items.IndexOf(EditCards.Items.FindByValue(CurrentRequest.Type.ToString()));

                EditRequestDate.DateSelect = ShDate.DateToStr(CurrentRequest.StartDate);
                EditEndTime.Text = UtilitiesTools.MakeTimeFormat(CurrentRequest.EndHour.ToString());
                EditStartTime.Text = UtilitiesTools.MakeTimeFormat(CurrentRequest.StartHour.ToString());
                Edit_Description.Text = CurrentRequest.Description;
                // The request's employee is added to the dropdown when it is absent, so a request
                // can still show its owner even if that owner is outside the list bound by
                // LoadEditEmpNo.
                if (EditEmpNo.Items.FindByValue(CurrentRequest.EmpNo.ToString()) == null)
                {
                    var li = new ListItem(CurrentRequest.EmpNo + " " + CurrentRequest.FullName,
                                          CurrentRequest.EmpNo.ToString());
                    EditEmpNo.Items.Add(li);
                }
                EditEmpNo.SelectedIndex = EditEmpNo.Items.IndexOf(EditEmpNo.Items.FindByValue(CurrentRequest.EmpNo.ToString()));
                DateTime vsubsmitedDate = Convert.ToDateTime(CurrentRequest.SubmittedDate);
                lbl_SubmittedDate.Text = ShDate.DateToStr(vsubsmitedDate) + " " + vsubsmitedDate.ToString("HH:mm");
                Status = CurrentRequest.Status;
                var approve = string.Empty;
                lblParallelApprove.Visible = false;
                // GetTooltip returns a count and fills approve by ref. The label appears only for
                // more than one approval, with 15 pixels per line: a count of 3 gives 45 pixels.
                var countApprove = WorkFlowsDatabase.Instance.ParallelApprove.GetTooltip(CurrentRequest.RequestsId, (int) CurrentRequest.Type, ref approve);
                if (countApprove > 1)
                {
                    lblParallelApprove.Visible = true;
                    lblParallelApprove.ToolTip = approve;
                    lblParallelApprove.Text = approve.Replace("\n", "<br />");
                    lblParallelApprove.Height = Unit.Pixel(countApprove*15);
                }
            }

            // Show and New leave the editors enabled, and only Show keeps Delete. View disables
            // everything and hides every button. Approval disables the editors but keeps Cancel.
            // Each of these four cases hides the group-popup link, overriding the visibility
            // SettingPage set earlier.
            switch (PageMode)
            {
                case PageModeEnum.Show:
                    showModalPopup.Visible = false;
                    EditCards.Enabled = true;
                    EditRequestDate.Enabled = true;
                    EditEndTime.Enabled = true;
                    EditStartTime.Enabled = true;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = true;
                    Edit_Description.Enabled = true;
                    BtnDelete.Visible = true;
                    EditEmpNo.Enabled = true;
                    break;

                case PageModeEnum.View:
                    EditCards.Enabled = false;
                    EditRequestDate.Enabled = false;
                    EditEndTime.Enabled = false;
                    EditStartTime.Enabled = false;
                    BtnCancel.Visible = false;
                    BtnOk.Visible = false;
                    BtnDelete.Visible = false;
                    EditEmpNo.Enabled = false;
                    showModalPopup.Visible = false;
                    Edit_Description.Enabled = false;
                    break;

                case PageModeEnum.Approval:
                    Edit_Description.Enabled = false;
                    EditCards.Enabled = false;
                    EditRequestDate.Enabled = false;
                    EditEndTime.Enabled = false;
                    EditStartTime.Enabled = false;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = false;
                    BtnDelete.Visible = false;
                    EditEmpNo.Enabled = false;
                    showModalPopup.Visible = false;
                    break;

                case PageModeEnum.New:
                    showModalPopup.Visible = false;
                    EditCards.Enabled = true;
                    EditRequestDate.Enabled = true;
                    EditEndTime.Enabled = true;
                    EditStartTime.Enabled = true;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = true;
                    Edit_Description.Enabled = true;
                    BtnDelete.Visible = false;
                    EditEmpNo.Enabled = true;
                    lbl_SubmittedDate.Text = ShDate.CurrentDateStr() + " " + DateTime.Now.ToString("HH:mm");
                    break;
            }
        }

        /// <summary>
        /// Binds the cards the user may use. Binding a DataTable goes through its DefaultView, so
        /// for an existing request the row filter narrows the list to that request's own card.
        /// </summary>
        private void LoadEditCards()
        {
            EditCards.DataSource = WorkFlowsDatabase.Instance.Cards.GetAccessData(3, false, Mc.UserData.EmpNo);

            if (CurrentRequest != null)
            {
                var dv = EditCards.DataSource as DataTable;
                if (dv != null)
                    dv.DefaultView.RowFilter = @"CARD_NO = " + CurrentRequest.Type;
            }

            EditCards.DataValueField = "CARD_NO";
            EditCards.DataTextField = "TITLE";
            EditCards.DataBind();
        }

        /// <summary>
        /// Two radio buttons stand for the status. The getter returns AtTheOrg only when
        /// RBExitFromOrg is checked, so ExitOfTheOrg also covers neither being checked.
        /// </summary>
        private StatusEnum Status
        {
            get
            {
                if (RBExitFromOrg.Checked)
                    return StatusEnum.AtTheOrg;
                return StatusEnum.ExitOfTheOrg;
            }
            set
            {
                // Both buttons are cleared first, so a value outside the two cases leaves neither
                // checked.
                RBExitFromOrg.Checked = false;
                RBExitFromHome.Checked = false;
                switch (value)
                {
                    case StatusEnum.AtTheOrg:
                        RBExitFromOrg.Checked = true;
                        break;

                    case StatusEnum.ExitOfTheOrg:
                        RBExitFromHome.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Looks up the clock records nearest to the start and end times on the request date for
        /// CurrentEmpNo. Both found gives Success, only the start gives OnlyFrom, only the end
        /// gives OnlyTo, and neither gives NotBalance with an empty message.
        /// </summary>
        private IoStatusEnum IoStatus(int startTime, int endTime, out string msg)
        {
            IoStatusEnum io = IoStatusEnum.NotBalance;
            DataRow fromDataRow = null;
            DataRow endDataRow = null;
            if (startTime > 0)
                fromDataRow = WorkFlowsDatabase.Instance.DataFile.FindNearDataFile(CurrentEmpNo,
                                                                                   EditRequestDate.Date.ToOADate(),
                                                                                   startTime, startTime, false, "0");
            // The end lookup is skipped when it equals the start time, so equal times can yield at
            // most OnlyFrom.
            if (startTime != endTime && endTime > 0)
                endDataRow = WorkFlowsDatabase.Instance.DataFile.FindNearDataFile(CurrentEmpNo,
                                                                                  EditRequestDate.Date.ToOADate(),
                                                                                  endTime, endTime, false, "0");
            msg = "";
            if (fromDataRow != null && endDataRow != null)
            {
                io = IoStatusEnum.Success;
                string ft = UtilitiesTools.ConvertToTimeFormat(fromDataRow["TIME_"].ToString());
                string et = UtilitiesTools.ConvertToTimeFormat(endDataRow["TIME_"].ToString());
                msg = @"ساعت " + ft + @" به عنوان شروع و ساعت " + et + @" به عنوان پایان ماموریت در سیستم ثبت می گردد";
            }
            else if (fromDataRow != null)
            {
                io = IoStatusEnum.OnlyFrom;
                string ft = UtilitiesTools.ConvertToTimeFormat(fromDataRow["TIME_"].ToString());
                msg = @"ساعت " + ft + @" به عنوان شروع ماموریت در سیستم ثبت می گردد";
            }
            else if (endDataRow != null)
            {
                io = IoStatusEnum.OnlyTo;
                string et = UtilitiesTools.ConvertToTimeFormat(endDataRow["TIME_"].ToString());
                msg = @"ساعت " + et + @" به عنوان پایان ماموریت در سیستم ثبت می گردد";
            }
            return io;
        }

        /// <summary>
        /// Expects HHmm strings after padding and slices hours and minutes by position, then
        /// returns the difference in HHmm form: start 0830 and end 1015 give 1 hour 45 minutes,
        /// "0145".
        /// </summary>
        private string GetDuration(string startTime, string endTime)
        {
            startTime = UtilitiesTools.ConvertToFourDigitNumber(startTime);
            endTime = UtilitiesTools.ConvertToFourDigitNumber(endTime);
            int sh = Convert.ToInt32(startTime.Substring(0, 2));
            int sm = Convert.ToInt32(startTime.Substring(2, 2));
            int ey = Convert.ToInt32(endTime.Substring(0, 2));
            int em = Convert.ToInt32(endTime.Substring(2, 2));
            var sts = new TimeSpan(sh, sm, 0);
            var ste = new TimeSpan(ey, em, 0);
            TimeSpan d = ste.Subtract(sts);
            return UtilitiesTools.ConvertToTowDigitNumber(d.Hours.ToString()) +
                   UtilitiesTools.ConvertToTowDigitNumber(d.Minutes.ToString());
        }

        private void EditRequestDate_DateChanging(object sender, EventArgs e)
        {
            FilltblDateFile();
        }

        /// <summary>
        /// With a group chosen in New mode, the whole save goes to SaveGroup. Otherwise the single
        /// request is validated, parsed, saved and reported here.
        /// </summary>
        protected void BtnOk_Click(object sender, EventArgs e)
        {
            if (PageMode == PageModeEnum.New && Mc.SelectEmp != null && Mc.SelectEmp.Count > 0)
            {
                SaveGroup();
                return;
            }
            if (!ValidParam())
            {
                return;
            }
            string msg;
            int startTime;
            // "08:30" becomes 830. A failed parse leaves 0, which the range check below rejects,
            // as it does 00:00, the default end time set by ResetEditors.
            int.TryParse(EditStartTime.Text.Replace(@":", ""), out startTime);
            if (startTime < 1 || startTime >= 2400)
            {
                lblErr.Text = "ساعت شروع ماموریت را صحیح وارد نمایید";
                return;
            }
            int endTime;
            int.TryParse(EditEndTime.Text.Replace(@":", ""), out endTime);
            if (endTime < 1 || endTime >= 2400)
            {
                lblErr.Text = "ساعت پایان ماموریت را صحیح وارد نمایید";
                return;
            }
            IoStatusEnum ioStatus = IoStatus(startTime, endTime, out msg);
            int result = 0;
            // Computed from the parsed integers, so the result depends on how
            // ConvertToFourDigitNumber pads values such as 830.
            string duration = GetDuration(startTime.ToString(), endTime.ToString());
            switch (PageMode)
            {
                case PageModeEnum.New:
                    result = Mc.RequestInsert(CurrentEmpNo, EditCards.SelectedValue.CastShort(),
                                                             ActionEnum.TimeDutyNoReturnRequest,
                                                             EditRequestDate.Date, Mc.UserData.EmpNo,
                                                             4,
                                                             duration,
                                                             null, Edit_Description.Text, startTime, endTime,
                                                             Status, ioStatus, null, null);
                    break;

                case PageModeEnum.Show:
                    result = WorkFlowsDatabase.Instance.Requests.Update(RequestID,
                                                                        CurrentEmpNo, DateTime.Now,
                                                                        Convert.ToInt16(EditCards.SelectedValue),
                                                                        EditRequestDate.Date, null, startTime, endTime,
                                                                        duration, Mc.UserData.EmpNo,
                                                                        4,
                                                                        Edit_Description.Text,
                                                                        ActionEnum.TimeDutyNoReturnRequest, Status,
                                                                        ioStatus, false);
                    break;
            }
            // Negative results stop here with a message. For -1, the IoStatus text is shown when
            // there is one. For -3, the message includes the number of whole days between now and
            // the request date. Any other value, including 0 from a mode that is neither New nor
            // Show, closes with "OK".
            switch (result)
            {
                case -1:
                    ShowMessage(string.IsNullOrEmpty(msg) ? "اطلاعات ثبت نشد" : msg);
                    return;
                case -2:
                    ShowMessage("اطلاعات ثبت نشد" + "\n" + " مدیری برای شما وجود ندارد");
                    return;
                case -3:
                    ShowMessage("درخواستهای " + (DateTime.Now - EditRequestDate.Date).Days +
                                " روز قبل را نمی توانید ثبت کنید" + "\n" + "با مدیر سیستم صحبت کنید");
                    return;
                case -4:
                    ShowMessage("مدت مجوز درخواستی مجاز نمی باشد");
                    return;
                case -5:
                    ShowMessage("تعداد درخواستهای شما از سقف مجاز بیشتر می باشد.");
                    return;
            }
            On_CancelUserControl("OK", null);
        }

        /// <summary>
        /// Drops the group selection in both the field and Mc.SelectEmp and clears the count
        /// tooltip before raising "Cancel".
        /// </summary>
        protected void BtnCancel_Click(object sender, EventArgs e)
        {
            _licEmp = null;
            Mc.SelectEmp = null;
            showModalPopup.ToolTip = @"";
            On_CancelUserControl("Cancel", e);
        }

        /// <summary>
        /// Deletes, then logs the request id with the page path, the user and the client's host
        /// address and name, then raises "Delete".
        /// </summary>
        protected void BtnDelete_Click(object sender, EventArgs e)
        {
            WorkFlowsDatabase.Instance.Requests.Delete(RequestID);
            WorkFlowsDatabase.Instance.Log.Insert("حذف درخواست", this.Page.Request.Url.LocalPath, Mc.UserData.EmpNo,
                                                  "WF_RequestsDelete : " + RequestID.ToString() + @";ip:" +
                                                  Request.UserHostAddress + @";host=" + Request.UserHostName);
            On_CancelUserControl("Delete", e);
        }

        /// <summary>
        /// Checks run in order, and only the first failure writes lblErr and returns false. Success
        /// does not clear an earlier lblErr text. The date must be 10 characters and pass
        /// ShDate.IsDateValid. A description is required only when Mc.GetNeedDesc says so for this
        /// action.
        /// </summary>
        private bool ValidParam()
        {
            bool err = true;
            if (EditRequestDate.DateSelect == "")
            {
                lblErr.Text = "تاریخ درخواست را وارد نمایید.";
                err = false;
            }
            else if (EditRequestDate.DateSelect.Length != 10 || !ShDate.IsDateValid(EditRequestDate.DateSelect))
            {
                lblErr.Text = "تاریخ درخواست را درست وارد نمایید.";
                err = false;
            }
            else if (EditEndTime.Text.Replace(":", "").Trim() == "")
            {
                lblErr.Text = "زمان پایان را وارد نمایید.";
                err = false;
            }
            else if (EditStartTime.Text.Replace(":", "").Trim() == "")
            {
                lblErr.Text = "زمان شروع را وارد نمایید.";
                err = false;
            }
            else if (EditCards.SelectedValue == "")
            {
                lblErr.Text = "نوع مجوز را مشخص کنید";
                err = false;
            }
            else if (UtilitiesTools.ValidateTime(EditStartTime.Text) == false)
            {
                lblErr.Text = "زمان شروع را وارد نمایید.";
                err = false;
            }
            else if (UtilitiesTools.ValidateTime(EditEndTime.Text) == false)
            {
                lblErr.Text = "زمان پایان را وارد نمایید.";
                err = false;
            }
            else if (string.IsNullOrEmpty(Edit_Description.Text) && Mc.GetNeedDesc(ActionEnum.TimeDutyNoReturnRequest))
            {
                lblErr.Text = "توضیحات درخواست را وارد نمایید";
                err = false;
            }
            return err;
        }

        /// <summary>
        /// Uses the dropdown's value when one is selected and non-empty, and otherwise the
        /// logged-in employee. For non-managers the dropdown is never bound, so it holds at most
        /// the item ControlBinde adds.
        /// </summary>
        private double CurrentEmpNo
        {
            get
            {
                if (EditEmpNo.SelectedIndex >= 0 && EditEmpNo.SelectedValue != "")
                    return Convert.ToDouble(EditEmpNo.SelectedValue);
                return Mc.UserData.EmpNo;
            }
        }

        private void LoadEditEmpNo()
        {
            EditEmpNo.DataSource = WorkFlowsDatabase.Instance.EmployeeManagers.GetPerson(Mc.UserData.EmpNo);
            EditEmpNo.DataValueField = "EMP_NO";
            EditEmpNo.DataTextField = "FullName";
            EditEmpNo.DataBind();
            // Preselects the user's own row. When it is not in the list, IndexOf gives -1 and
            // nothing is selected.
            if (Mc.UserData.EmpNo > 0)
                EditEmpNo.SelectedIndex = EditEmpNo.Items.IndexOf(EditEmpNo.Items.FindByValue(Mc.UserData.EmpNo.ToString()));
        }

        #region MSG
        /// <summary>
        /// Always hides the message panel, but raises "saved" only for the "close" argument. Every
        /// ShowMessage call in this control passes isClose false, so the control stays open after
        /// its messages.
        /// </summary>
        protected void btn_okMSG_Click(object sender, EventArgs e)
        {
            TBL_MSG.Visible = false;
            if (btn_okMSG.CommandArgument.Equals("close"))
            {
                On_CancelUserControl("saved", e);
            }
        }

        private void ShowMessage(string str)
        {
            ShowMessage(str, false);
        }

        private void ShowMessage(string str, bool isClose)
        {
            lblConfirm.Text = str;
            TBL_MSG.Visible = true;
            btn_okMSG.CommandArgument = isClose ? "close" : "show";
        }

        #endregion

        /// <summary>
        /// Only the date and end time are reset. The start time keeps whatever it held.
        /// </summary>
        private void ResetEditors()
        {
            EditRequestDate.DateSelect = ShDate.CurrentDateStr();
            EditEndTime.Text = @"00:00";
            lblErr.Text = string.Empty;
        }

        /// <summary>
        /// Rebuilt from the popup's checked items on group OK and handed to Mc.SelectEmp, which the
        /// popup reopening, BtnOk and SaveGroup read.
        /// </summary>
        ListItemCollection _licEmp;

        /// <summary>
        /// Rebinds the list, which drops its checks, and then re-checks the employees already held
        /// in Mc.SelectEmp by value.
        /// </summary>
        protected void showModalPopupServerOperatorButton_Click(object sender, EventArgs e)
        {
            LoadEditGroupEmpNo();
            if (Mc.SelectEmp != null)
            {
                foreach (ListItem li in Mc.SelectEmp)
                {
                    if (li.Selected)
                    {
                        var f = EditGroupEmpNo.Items.FindByValue(li.Value);
                        f.Selected = true;
                    }
                }
            }
            programmaticModalPopup.Show();
        }

        protected void hideModalPopupViaServer_Click(object sender, EventArgs e)
        {
            programmaticModalPopup.Hide();
            // Mc.SelectEmp is cleared for every caller, so closing with anything other than
            // BtnGroupOk discards the previous group.
            if (Mc.SelectEmp != null)
            {
                Mc.SelectEmp.Clear();
            }
            var s = sender as LinkButton;
            if (s != null && s.ID.Equals(BtnGroupOk.ID))
            {
                if (_licEmp == null)
                    _licEmp = new ListItemCollection();
                _licEmp.Clear();
                // Copies each checked item into a new item and unchecks the original, so the popup
                // list starts clean while the copy keeps the selection.
                foreach (ListItem li in EditGroupEmpNo.Items)
                {
                    if (li.Selected)
                    {
                        _licEmp.Add(new ListItem(li.Text, li.Value) { Selected = true });
                        li.Selected = false;
                    }
                }
                Mc.SelectEmp = _licEmp;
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
        /// Runs the same validation and time parsing as BtnOk. IoStatus is computed once for
        /// CurrentEmpNo, and that result and its duration are reused for every employee in
        /// Mc.SelectEmp.
        /// </summary>
        private void SaveGroup()
        {
            if (!ValidParam())
            {
                return;
            }
            string msg;
            int startTime;
            int.TryParse(EditStartTime.Text.Replace(@":", ""), out startTime);
            if (startTime < 1 || startTime >= 2400)
            {
                lblErr.Text = "ساعت شروع ماموریت را صحیح وارد نمایید";
                return;
            }
            int endTime;
            int.TryParse(EditEndTime.Text.Replace(@":", ""), out endTime);
            if (endTime < 1 || endTime >= 2400)
            {
                lblErr.Text = "ساعت پایان ماموریت را صحیح وارد نمایید";
                return;
            }
            IoStatusEnum ioStatus = IoStatus(startTime, endTime, out msg);
            int errorOk = 0;
            int successOk = 0;
            if (PageMode == PageModeEnum.New)
            {
                string duration = GetDuration(startTime.ToString(), endTime.ToString());
                foreach (ListItem li in Mc.SelectEmp)
                {
                    var cEmpNo = Convert.ToDouble(li.Value);
                    // Only a positive insert result counts as success. Every other result,
                    // including each negative code BtnOk maps to a message, is counted as a
                    // failure.
                    if (Mc.RequestInsert(cEmpNo, EditCards.SelectedValue.CastShort(),
                                         ActionEnum.TimeDutyNoReturnRequest,
                                         EditRequestDate.Date, Mc.UserData.EmpNo,
                                         4,
                                         duration,
                                         null, Edit_Description.Text, startTime, endTime,
                                         Status, ioStatus, null, null) > 0)
                        successOk++;
                    else
                        errorOk++;
                }
            }
            // Reports both counts: with 5 selected and 4 saved, it shows 4 successes and 1
            // failure. The panel stays open because ShowMessage does not close.
            ShowMessage((successOk > 0 ? successOk + " درخواست با موفقیت ثبت شد" + "<br />" : "") +
                        (errorOk > 0 ? errorOk + " درخواست ناموفق ثبت شد." : ""));
        }

        protected void btnCheckAll_Click(object sender, EventArgs e)
        {
            foreach (ListItem li in EditGroupEmpNo.Items)
            {
                li.Selected = true;
            }
            // Show is called again so the popup remains open after this postback.
            programmaticModalPopup.Show();
        }

        protected void btnRevers_Click(object sender, EventArgs e)
        {
            foreach (ListItem li in EditGroupEmpNo.Items)
            {
                li.Selected = !li.Selected;
            }
            // Inverts each checkbox, then reopens the popup the same way.
            programmaticModalPopup.Show();
        }

        protected void EditEmpNo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The table follows the selected employee because FilltblDateFile reads CurrentEmpNo.
            FilltblDateFile();
        }
    }
}
