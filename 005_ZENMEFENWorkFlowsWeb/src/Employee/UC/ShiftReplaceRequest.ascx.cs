/*
 * A user control for entering, editing, viewing and deleting requests to move an employee from
 * their current group to a new one on a chosen date. Page_Load runs SettingPage on first load,
 * which fills the new-group list, fills the employee picker for managers and supervisors, binds
 * any CurrentRequest, then resolves the current group. The CurrentEmpNo getter also sets
 * _currentGrpNo, which SetCurrentEmployeeGroupNumber reads, and the resolved group is kept in
 * BtnOk.CommandArgument for the save. In Insert mode, employees picked in the modal popup are held
 * in Mc.SelectEmp, and then BtnOk saves one request per employee instead of a single request.
 */
using System;
using System.Web.UI;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.SqlDal;
using System.Web.UI.WebControls;
using System.Data;

namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public partial class ShiftReplaceRequest : BaseUC
    {
        /// <summary>
        /// گروه فعلی
        /// </summary>
        private short _currentGrpNo;
        /// <summary>
        /// لیست پرسنل گروهی برای درخواست
        /// </summary>        
        private ListItemCollection _licEmp;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The handler is attached on every load, postbacks included, because event
            // subscriptions made in code do not survive between requests.
            EditRequestDate.DateChanging += EditRequestDate_DateChanging;
            if (!IsPostBack)
            {
                // On the first request the inherited CurrentRequest is cleared before the controls
                // are set up.
                CurrentRequest = null;
                SettingPage(PageMode);
            }            
        }

        /// <summary>
        /// تنظیمات پایه لوازم کنترل
        /// </summary>
        public void SettingPage(PageModeEnum pgM)
        {
            // Insert mode hides delete and resets the editors; any other mode shows delete and
            // leaves the editors for ControlBinde to fill.
            if (PageMode == PageModeEnum.Insert)
            {
                BtnDelete.Visible = false;
                ResetEditors();
                // A new request after a read-only view gets its editors and buttons back.
                EditDuration.ReadOnly = false;
                EditRequestDate.Enabled = true;
                EditCurGroup.Enabled = true;
                EditNewGroup.Enabled = true;
                ChkDuration.Enabled = true;
                BtnCancel.Visible = true;
                BtnOk.Visible = true;
                EditEmpNo.Enabled = true;
            }
            else
                BtnDelete.Visible = true;            

            LoadEditNewGroup();
            // Only managers and supervisors get the employee picker and the button that opens the
            // group-selection popup; other users always act for themselves.
            if (Mc.UserData.IsManager || Mc.UserData.IsSupervisor)
            {
                lblEmpNo0.Visible = true;
                EditEmpNo.Visible = true;
                this.LoadEditEmpNo();
                showModalPopup.Visible = true;
            }
            else
            {
                lblEmpNo0.Visible = false;
                EditEmpNo.Visible = false;
                showModalPopup.Visible = false;
            }

            // An existing request fills the editors; without one, the submitted label and the
            // request date default to today.
            if (CurrentRequest != null)
            {
                ControlBinde();
            }
            else
            {
                lbl_SubmittedDate.Text = ShDate.CurrentDateStr() + " " + DateTime.Now.ToString("HH:mm");
                EditRequestDate.DateSelect = ShDate.CurrentDateStr();
            }
            // Runs last so the group lookup uses the final request date and the final picker
            // selection.
            this.SetCurrentEmployeeGroupNumber(CurrentEmpNo);
        }

        private void EditRequestDate_DateChanging(object sender, EventArgs e)
        {
            this.SetCurrentEmployeeGroupNumber(CurrentEmpNo);
        }
        
        /// <summary>
        /// Picker values have the form "empNo#grpNo", so "1234#5" returns 1234 and sets
        /// _currentGrpNo to 5. With no selection it returns the logged-in user's number and sets
        /// the user's group. Reading this property therefore changes _currentGrpNo.
        /// </summary>
        private double CurrentEmpNo
        {
            get
            {
                if (EditEmpNo.SelectedIndex >= 0 && EditEmpNo.SelectedValue != "")
                {
                    string[] s = EditEmpNo.SelectedValue.Split('#');
                    _currentGrpNo = Convert.ToInt16(s[1]);
                    return Convert.ToDouble(s[0]);
                }
                _currentGrpNo = Mc.UserData.GrpNo;
                return Mc.UserData.EmpNo;
            }
        }

        private void LoadEditEmpNo()
        {
            // The value field EmpInfo supplies the "empNo#grpNo" strings that CurrentEmpNo splits
            // on '#'.
            EditEmpNo.DataSource = WorkFlowsDatabase.Instance.EmployeeManagers.GetPerson(Mc.UserData.EmpNo);
            EditEmpNo.DataValueField = "EmpInfo";
            EditEmpNo.DataTextField = "FullName";
            EditEmpNo.DataBind();
            // Preselects the user's own entry by its display text "EmpNo FullName"; if no item has
            // that text, IndexOf(null) yields -1 and the selection is cleared.
            if (Mc.UserData.EmpNo > 0)
                EditEmpNo.SelectedIndex = EditEmpNo.Items.IndexOf(EditEmpNo.Items.FindByText(Mc.UserData.EmpNo.ToString() + " " + Mc.UserData.FullName));
        }

        /// <summary>
        /// Copies the stored request into the editors, then enables or locks the controls according
        /// to PageMode.
        /// </summary>
        private void ControlBinde()
        {
            if (CurrentRequest != null)
            {
                EditDuration.Text = CurrentRequest.Duration;
                // A stored duration of "0" ticks the checkbox, matching the "0" that saves write
                // when it is ticked.
                ChkDuration.Checked = EditDuration.Text == "0";

                EditRequestDate.DateSelect = ShDate.DateToStr(CurrentRequest.StartDate);
                // The new group is read back from the request's EndHour and matched against the
                // group list values.
                EditNewGroup.SelectedIndex = EditNewGroup.Items.IndexOf(EditNewGroup.Items.FindByValue(CurrentRequest.EndHour.ToString()));
                // If the request's employee is not in the picker, an item is added so it can be
                // selected. The key is built with the logged-in user's group number, so the
                // lookup, the added item and the selection below all use the same value.
                if (EditEmpNo.Items.FindByValue(CurrentRequest.EmpNo.ToString() + "#" + Mc.UserData.GrpNo.ToString()) == null)
                {
                    ListItem li = new ListItem(CurrentRequest.FullName, CurrentRequest.EmpNo.ToString() + "#" + Mc.UserData.GrpNo.ToString());
                    EditEmpNo.Items.Add(li);
                }

                EditEmpNo.SelectedIndex = EditEmpNo.Items.IndexOf(EditEmpNo.Items.FindByValue(CurrentRequest.EmpNo.ToString() + "#" + Mc.UserData.GrpNo.ToString()));
                DateTime dt = Convert.ToDateTime(CurrentRequest.SubmittedDate);
                lbl_SubmittedDate.Text = ShDate.DateToStr(dt) + " " + dt.ToString("HH:mm");
                string tlTip = string.Empty;
                lblParallelApprove.Visible = false;
                // GetTooltip returns a count and fills tlTip through ref. The label appears only
                // when the count is above one, at 15 pixels per entry; for example, 3 entries give
                // a height of 45 pixels.
                int nn = WorkFlowsDatabase.Instance.ParallelApprove.GetTooltip(CurrentRequest.RequestsId,
                                (int)CurrentRequest.Type, ref tlTip);
                if (nn > 1)
                {
                    lblParallelApprove.Visible = true;
                    lblParallelApprove.ToolTip = tlTip;
                    lblParallelApprove.Text = tlTip.Replace("\n", "<br />");
                    lblParallelApprove.Height = Unit.Pixel(nn * 15);
                }
            }
            // Locked by default; only the Update and Insert branches make the description editable
            // again.
            EditDescription.ReadOnly = true;
            switch (PageMode)
            {
                case (PageModeEnum.Update):
                    EditDuration.ReadOnly = false;
                    EditRequestDate.Enabled = true;
                    EditCurGroup.Enabled = true;
                    EditNewGroup.Visible = true;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = true;
                    BtnDelete.Visible = true;
                    EditEmpNo.Enabled = true;
                    showModalPopup.Visible = false;
                    EditDescription.ReadOnly = false;  
                    break;
                // Manager view is fully read-only with no buttons; cartable view below differs
                // only by keeping Cancel visible.
                case (PageModeEnum.ViewManager):
                    EditDuration.ReadOnly = true;
                    EditRequestDate.Enabled = false;
                    EditCurGroup.Enabled = false;
                    EditNewGroup.Enabled = false;
                    BtnCancel.Visible = false;
                    BtnOk.Visible = false;
                    BtnDelete.Visible = false;
                    EditEmpNo.Enabled = false;
                    this.ChkDuration.Enabled = false;
                    showModalPopup.Visible = false;
                    break;
                case (PageModeEnum.ViewCartable):
                    EditDuration.ReadOnly = true;
                    EditRequestDate.Enabled = false;
                    EditCurGroup.Enabled = false;
                    EditNewGroup.Enabled = false;
                    this.ChkDuration.Enabled = false;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = false;
                    BtnDelete.Visible = false;
                    EditEmpNo.Enabled = false;
                    showModalPopup.Visible = false;
                    break;
                case (PageModeEnum.Insert):
                    EditDuration.ReadOnly = false;
                    EditRequestDate.Enabled = true;
                    EditCurGroup.Enabled = true;
                    EditNewGroup.Visible = true;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = true;
                    BtnDelete.Visible = false;
                    EditEmpNo.Enabled = true;
                    showModalPopup.Visible = false;
                    EditDescription.ReadOnly = false;  
                    lbl_SubmittedDate.Text = ShDate.CurrentDateStr() + " " + DateTime.Now.ToString("HH:mm");
                    break;
            }
        }

        /// <summary>
        /// Group values come from GRP_NO, and the save parses them with Convert.ToInt32 as the new
        /// group.
        /// </summary>
        private void LoadEditNewGroup()
        {
            EditNewGroup.DataSource = WorkFlowsDatabase.Instance.Groups.GetData();
            EditNewGroup.DataValueField = "GRP_NO";
            EditNewGroup.DataTextField = "TITLE";
            EditNewGroup.DataBind();
        }

        /// <summary>
        /// Reads _currentGrpNo, which the caller's CurrentEmpNo argument has already set before
        /// this body runs. The ref value tmp is not used afterwards.
        /// </summary>
        private void SetCurrentEmployeeGroupNumber(double selectEmpNo)
        {
            int tmp = 0;
            short grpNo = WorkFlowsDatabase.Instance.Groups.FindGrpsByEmpAndDate(
                                                                    selectEmpNo, ShDate.StrToDate(EditRequestDate.DateSelect),
                                                                     _currentGrpNo, ref tmp);
                        
            // A result of 0 leaves the label and CommandArgument as they were, so an earlier group
            // can stay in place.
            if (grpNo != 0)
            {
                DataRow drGrps = WorkFlowsDatabase.Instance.Groups.GetDataByGrpNo(grpNo);
                EditCurGroup.Text = (drGrps != null) ? drGrps["TITLE"].ToString() : "";
                // The save reads the current group from here, and it persists across postbacks.
                BtnOk.CommandArgument = grpNo.ToString();
            }
        }

        protected void BtnOk_Click(object sender, EventArgs e)
        {
            // A group selection from the popup takes priority in Insert mode; the single-employee
            // path below is skipped.
            if (PageMode == PageModeEnum.Insert && Mc.SelectEmp != null && Mc.SelectEmp.Count > 0)
            {
                SaveGroup();
                return;
            }

            if (ValidParam())
            {
                // Colons are removed, so "01:30" becomes "0130" and parses to 130, which passes
                // the positive check. A ticked checkbox forces "0" and skips that check. Text that
                // is not numeric makes Convert.ToInt32 throw.
                string dur = ChkDuration.Checked ? "0" :  EditDuration.Text.Replace(":", "");
                if (ChkDuration.Checked || Convert.ToInt32(dur) > 0)
                {
                    if (PageMode == PageModeEnum.Insert)
                    {
                        // A new request is written only when no other request overlaps that
                        // employee, date and duration.
                        if (
                            !WorkFlowsDatabase.Instance.EmpGrps.ExistAnotherRequestByDate(CurrentEmpNo,
                                                                                       EditRequestDate.Date,
                                                                                       Convert.ToInt32(dur), 102))
                        {
                            Mc.RequestInsert(CurrentEmpNo, 102, ActionEnum.Apply, EditRequestDate.Date, Mc.UserData.EmpNo,
                                                      2, dur, null, EditDescription.Text,
                                                      Convert.ToInt32(BtnOk.CommandArgument),
                                                      Convert.ToInt32(EditNewGroup.SelectedValue));

                            // "OK" tells the host page the request was saved.
                            this.On_CancelUserControl("OK", null);
                        }
                        else
                            lblErr.Text = "در بازه زمانی انتخاب شده مجوز دیگری صادر یا درخواست شده است.";
                    }
                    else if (PageMode == PageModeEnum.Update)
                    {
                        // Rewrites the existing request with the current editor values and stamps
                        // DateTime.Now; this branch has no overlap check.
                        WorkFlowsDatabase.Instance.Requests.Update(RequestID, CurrentEmpNo, DateTime.Now,
                            102,
                            EditRequestDate.Date,
                            null,
                            Convert.ToInt32(BtnOk.CommandArgument),
                            Convert.ToInt32(EditNewGroup.SelectedValue),
                            dur, Mc.UserData.EmpNo, 2, EditDescription.Text,
                             ActionEnum.Apply, false);

                        this.On_CancelUserControl("OK", null);
                    }
                }
                else
                    lblErr.Text = "مدت جابجایی را وارد نمایید.";
            }
        }

        /// <summary>
        /// Checks run in order and only the first failure sets lblErr. The date string must be
        /// exactly 10 characters and pass ShDate.IsDateValid. A description is required only when
        /// Mc.GetNeedDesc says so for Apply.
        /// </summary>
        private bool ValidParam()
        {
            bool ret = true;
            if (EditRequestDate.DateSelect == "")
            {
                lblErr.Text = "تاریخ درخواست را وارد نمایید.";
                ret = false;
            }
            else if ((EditRequestDate.DateSelect.Length != 10) || !ShDate.IsDateValid(EditRequestDate.DateSelect))
            {
                lblErr.Text = "تاریخ درخواست را درست وارد نمایید.";
                ret = false;
            }
            else if (EditCurGroup.Text == "")
            {
                lblErr.Text = "گروه جاری نامشخص میباشد";
                ret = false;
            }
            else if (EditDuration.Text.Replace(":", "") == "" && !ChkDuration.Checked)
            {
                if (!ChkDuration.Checked)
                {
                    lblErr.Text = "مدت را وارد نمایید.";
                    ret = false;
                }
            }
            else if (EditNewGroup.Text == "")
            {
                lblErr.Text = "گروه جدید را وارد نمایید.";
                ret = false;
            }
            else if (String.IsNullOrEmpty(EditDescription.Text) && Mc.GetNeedDesc(ActionEnum.Apply))
            {
                lblErr.Text = "توضیحات درخواست را وارد نمایید";
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Clears the popup selection so a later Ok in Insert mode takes the single-employee path
        /// again.
        /// </summary>
        protected void BtnCancel_Click(object sender, EventArgs e)
        {
            _licEmp = null;
            Mc.SelectEmp = null;
            this.showModalPopup.ToolTip = "";
            this.On_CancelUserControl("Cancel", e);
        }

        protected void BtnDelete_Click(object sender, EventArgs e)
        {
            // After deleting, a log entry records the page path, the acting user, the request id,
            // and the client address and host name.
            WorkFlowsDatabase.Instance.Requests.Delete(RequestID);
            WorkFlowsDatabase.Instance.Log.Insert("حذف درخواست", Page.Request.Url.LocalPath,
                Mc.UserData.EmpNo, "WF_RequestsDelete : " + RequestID + ";ip:" + Request.UserHostAddress + ";host=" + Request.UserHostName);
            this.On_CancelUserControl("Delete", e);
        }

        protected void btn_okMSG_Click(object sender, EventArgs e)
        {
            TBL_MSG.Visible = false;
        }

        /// <summary>
        /// Shows the in-control message panel; btn_okMSG_Click hides it again.
        /// </summary>
        private void ShowMessage(string str)
        {
            lblConfirm.Text = str;
            TBL_MSG.Visible = true;
        }

        /// <summary>
        /// Sets the duration to 0 and the date to today, then recomputes the current group for that
        /// date.
        /// </summary>
        private void ResetEditors()
        {
            EditDuration.Text = "0";
            EditRequestDate.DateSelect = ShDate.CurrentDateStr() ;
            this.SetCurrentEmployeeGroupNumber(CurrentEmpNo);
            lblErr.Text = "";
        }

        /// <summary>
        /// Choosing another employee changes both the employee number and _currentGrpNo, so the
        /// current group is looked up again.
        /// </summary>
        protected void EditEmpNo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (EditEmpNo.SelectedValue != "")
            {
                this.SetCurrentEmployeeGroupNumber(CurrentEmpNo);
            }
        }

        #region ModalPopup
        /// <summary>
        /// Rebinds the popup list, re-ticks the employees kept in Mc.SelectEmp by matching values,
        /// then opens the popup.
        /// </summary>
        protected void showModalPopupServerOperatorButton_Click(object sender, EventArgs e)
        {
            this.LoadEditGroupEmpNo();

            if (Mc.SelectEmp != null)
            {
                foreach (ListItem li in Mc.SelectEmp)
                {
                    if (li.Selected)
                        EditGroupEmpNo.Items.FindByValue(li.Value).Selected = true;
                }
            }
            this.programmaticModalPopup.Show();
        }

        /// <summary>
        /// Both popup buttons clear Mc.SelectEmp; only BtnGroupOk rebuilds it, so closing any other
        /// way discards the selection.
        /// </summary>
        protected void hideModalPopupViaServer_Click(object sender, EventArgs e)
        {
            this.programmaticModalPopup.Hide();

            if (Mc.SelectEmp != null)
                Mc.SelectEmp.Clear();

            LinkButton lbn = sender as LinkButton;
            if (lbn != null && lbn.ID.Equals(this.BtnGroupOk.ID))
            {
                // _licEmp is an instance field and starts as null on each postback; the selection
                // that lasts is the one stored in Mc.SelectEmp.
                if (_licEmp == null)
                    _licEmp = new ListItemCollection();
                _licEmp.Clear();

                foreach (ListItem li in this.EditGroupEmpNo.Items)
                {
                    if (li.Selected)
                    {
                        // New items are copied with Selected set, because the loop in SaveGroup
                        // and the reopening of the popup select by that flag. The source item is
                        // then cleared.
                        _licEmp.Add(new ListItem(li.Text, li.Value) { Selected = true });
                        li.Selected = false;
                    }
                }
                Mc.SelectEmp = _licEmp;
                // The popup button's tooltip shows how many employees were picked; cancel resets
                // it.
                this.showModalPopup.ToolTip = "تعداد پرسنل انتخاب شده : " + _licEmp.Count;
            }
        }

        private void LoadEditGroupEmpNo()
        {
            // Unlike the main picker, the value field is the plain EMP_NO, which SaveGroup parses
            // directly as a double.
            this.EditGroupEmpNo.DataSource = WorkFlowsDatabase.Instance.EmployeeManagers.GetPerson(Mc.UserData.EmpNo);
            EditGroupEmpNo.DataValueField = "EMP_NO";
            EditGroupEmpNo.DataTextField = "FullName";
            EditGroupEmpNo.DataBind();
        }

        /// <summary>
        /// Saves one request per employee in Mc.SelectEmp, using the same date, duration and new
        /// group. Each employee's current group is looked up on the spot rather than read from
        /// CommandArgument, and each request gets a fixed description text.
        /// </summary>
        private void SaveGroup()
        {
            if (ValidParam())
            {
                string dur = ChkDuration.Checked ? "0" : EditDuration.Text.Replace(":", "");

                if (ChkDuration.Checked || Convert.ToInt32(dur) > 0)
                {
                    int errCnt = 0;
                    int insertCnt = 0;

                    if (PageMode == PageModeEnum.Insert)
                    {
                        double empNo;
                        int shiftNo = 0;
                        foreach (ListItem item in Mc.SelectEmp)
                        {
                            empNo = Convert.ToDouble(item.Value);
                            // An overlap counts as a failure; so does a RequestInsert result of 0
                            // or less.
                            if (
                                !WorkFlowsDatabase.Instance.EmpGrps.ExistAnotherRequestByDate(
                                                                            empNo, 
                                                                            EditRequestDate.Date,
                                                                            Convert.ToInt32(dur), 102))
                            {
                                if ( Mc.RequestInsert(empNo, 102, ActionEnum.Apply, EditRequestDate.Date, Mc.UserData.EmpNo,
                                                          2, dur, null, "ثبت جابجایی در شیفت",
                                                          WorkFlowsDatabase.Instance.Groups.FindGrpsByEmpAndDate(empNo, EditRequestDate.Date, ref shiftNo),
                                                          Convert.ToInt32(EditNewGroup.SelectedValue)) > 0)
                                    insertCnt++;
                                else
                                    errCnt++;
                            }
                            else
                                errCnt++;
                        }
                    }

                    // Reports both counts; for example, 3 saved and 1 failed shows both lines. The
                    // control stays open and does not raise On_CancelUserControl.
                    ShowMessage((insertCnt > 0 ? "" + insertCnt + " درخواست با موفقیت ثبت شد<br />" : "")
                        + (errCnt > 0 ? "" + errCnt + " درخواست ناموفق ثبت شد." : ""));
                }
                else
                    lblErr.Text = "مدت جابجایی را وارد نمایید.";
            }
        }

        /// <summary>
        /// Every postback closes the popup, so Show is called again to keep it open after ticking
        /// all employees.
        /// </summary>
        protected void btnCheckAll_Click(object sender, EventArgs e)
        {
            foreach (ListItem li in EditGroupEmpNo.Items)
                li.Selected = true;

            this.programmaticModalPopup.Show();
        }

        /// <summary>
        /// Inverts each employee's tick and reopens the popup for the same reason.
        /// </summary>
        protected void btnRevers_Click(object sender, EventArgs e)
        {
            foreach (ListItem li in EditGroupEmpNo.Items)
                li.Selected = !li.Selected;

            this.programmaticModalPopup.Show();
        }

        /// <summary>
        /// Ticking sets the duration to 0 and disables its entry; unticking enables it again, still
        /// at 0.
        /// </summary>
        protected void ChkDuration_CheckedChanged(object sender, EventArgs e)
        {
            EditDuration.Text = "0";
            EditDuration.Enabled = !ChkDuration.Checked;
        }
        #endregion	
    }
}
