/*
 * Drives one request form for a forgotten clock-in or clock-out: it loads the form, checks and
 * saves it, and can also file it for a group of employees. SettingPage runs on first load. It
 * binds the card and employee lists, then calls ControlBinde, which fills the editors from
 * CurrentRequest and sets which controls are enabled for the current PageMode. BtnOk_Click
 * validates the form. It then inserts or updates one request, or calls SaveGroup when the group
 * popup has left employees in Mc.SelectEmp. The result goes back to the host through
 * On_CancelUserControl or the message table.
 */
using System;
using Stimulsoft.Report;
using Stimulsoft.Report.Components;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Stimulsoft.Report.Web;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.Tools;
using AjaxControlToolkit;
using System.Collections.Generic;

namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public partial class ForgottenInOutRequest : BaseUC
    {

        #region private properties
        /// <summary>
        /// Working copy of the employees ticked in the group popup. It is a plain field, so it
        /// starts null on every request; hideModalPopupViaServer_Click rebuilds it and hands it to
        /// Mc.SelectEmp.
        /// </summary>
        private ListItemCollection _licEmp;

        #endregion

        #region Event
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Only the first render sets the form up; postbacks keep editor values and visibility
            // through view state.
            if (!IsPostBack)
            {
                // Clearing CurrentRequest here means ControlBinde skips its request-loading block
                // on this load, unless something sets CurrentRequest and calls SettingPage again.
                CurrentRequest = null;
                SettingPage(PageMode);
            }
        }
        #endregion

        #region public method
        public void SettingPage(PageModeEnum pgM)
        {
            switch (PageMode)
            {
                case PageModeEnum.Insert:
                    BtnDelete.Visible = false;
                    ResetEditors();
                    break;
                default:
                    BtnDelete.Visible = true;
                    break;
            }
            // Only these roles get the employee picker and the group popup; for everyone else
            // EditEmpNo stays unbound, so CurrentEmpNo falls back to the logged-in user.
            if (Mc.UserData.IsManager || Mc.UserData.IsSupervisor || Mc.UserData.IsEmpMngr)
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
            LoadEditCards();
            // Shows the current moment as the submit time; ControlBinde replaces it with the
            // stored submit time when an existing request is loaded.
            lbl_SubmittedDate.Text = ShDate.CurrentDateStr() + " " + DateTime.Now.ToString("HH:mm");
            // Also for a new request, so that its mode case sets the editor up.
            ControlBinde();
            SetCountInfo();
        }
        private void SetCountInfo()
        {
            string Day;
            string Month;
            string dayTooltip;
            string monthTooltip;
            // Passes the same fixed type code used by the save calls, the chosen employee and the
            // start day from Mc.Parmfile; the four out values become the day and month count
            // labels and their tooltips.
            WorkFlowsDatabase.Instance.Cards.GetCount(100, CurrentEmpNo, (int)Mc.Parmfile.StartDay,out Day,out Month, out dayTooltip, out monthTooltip);
            lblCountInfo.Text = Day;
            lblCountInfo.ToolTip = dayTooltip;
            lblCountMonthInfo.Text = Month;
            lblCountMonthInfo.ToolTip = monthTooltip;
        }
        /// <summary>
        /// Uses the employee picked in EditEmpNo when one is selected with a non-empty value,
        /// otherwise the logged-in user's number.
        /// </summary>
        private double CurrentEmpNo
        {
            get
            {
                return EditEmpNo.SelectedIndex >= 0 && EditEmpNo.SelectedValue != "" ? Convert.ToDouble(EditEmpNo.SelectedValue) : Mc.UserData.EmpNo;
            }
        }
        private void LoadEditEmpNo()
        {
            EditEmpNo.DataSource = WorkFlowsDatabase.Instance.EmployeeManagers.GetPerson(Mc.UserData.EmpNo);
            EditEmpNo.DataValueField = "EMP_NO";
            EditEmpNo.DataTextField = "FullName";
            EditEmpNo.DataBind();
            // Preselects the user's own row; if no row matches, IndexOf gets null and yields -1,
            // so no row is chosen.
            if (Mc.UserData.EmpNo > 0)
                EditEmpNo.SelectedIndex = EditEmpNo.Items.IndexOf(EditEmpNo.Items.FindByValue(Mc.UserData.EmpNo.ToString()));
        }
        /// <summary>
        /// Restores the saved request into the editors, then applies the enable and visibility
        /// rules of PageMode. Insert also comes through here so that its editors are switched back
        /// on.
        /// </summary>
        private void ControlBinde()
        {
            if (CurrentRequest != null)
            {
                if (EditCards.Items.Count > 0)
                {
                    int RequestCardSelect = 0;
                    // The saved card is kept in Duration; a value that does not parse as an int
                    // leaves the card list as bound.
                    if (int.TryParse(CurrentRequest.Duration, out RequestCardSelect))
                    {
                        int index = EditCards.Items.IndexOf(EditCards.Items.FindByValue(RequestCardSelect.ToString()));
                        if (index == -1)
                        {
                            // A stored value may be offset by 100 from the list values. For
                            // example, Duration "105" first looks for "105", then for "5". If
                            // neither exists, it adds an item titled from GetTitleByCardNo with
                            // value "5" and selects it.
                            index = EditCards.Items.IndexOf(EditCards.Items.FindByValue((RequestCardSelect - 100).ToString()));
                            if (index == -1)
                            {
                                EditCards.Items.Add(new ListItem(WorkFlowsDatabase.Instance.Cards.GetTitleByCardNo(CurrentRequest.Duration), (RequestCardSelect - 100).ToString()));
                                EditCards.SelectedIndex = EditCards.Items.Count - 1;
                            }
                            else
                                EditCards.SelectedIndex = index;
                        }
                        else
                            EditCards.SelectedIndex = index;
                    }

                   
                }
                EditForgetDate.DateSelect = ShDate.DateToStr(CurrentRequest.StartDate);
                EditTime.Text = UtilitiesTools.MakeTimeFormat(CurrentRequest.StartHour.ToString());
                // The request's employee may not be in the manager's list, so it is added by name
                // before being selected.
                if (EditEmpNo.Items.FindByValue(CurrentRequest.EmpNo.ToString()) == null)
                {
                    var licEmp = new ListItem(CurrentRequest.FullName, CurrentRequest.EmpNo.ToString());
                    EditEmpNo.Items.Add(licEmp);
                }
                EditEmpNo.SelectedIndex = EditEmpNo.Items.IndexOf(EditEmpNo.Items.FindByValue(CurrentRequest.EmpNo.ToString()));
                DateTime sDate = Convert.ToDateTime(CurrentRequest.SubmittedDate);
                lbl_SubmittedDate.Text =
                    ShDate.DateToStr(sDate) + " " + sDate.ToString("HH:mm");

                var parallelApprovePeopleCount = string.Empty;
                lblParallelApprove.Visible = false;
                // Returns the number of parallel approvers and fills the ref string with their
                // names, one per line.
                var parallelApprove = WorkFlowsDatabase.Instance.ParallelApprove.GetTooltip(CurrentRequest.RequestsId, (int)CurrentRequest.Type, ref parallelApprovePeopleCount);
                // The label appears only with two or more approvers. It grows 15 pixels per
                // approver, so three approvers give a 45-pixel label.
                if (parallelApprove > 1)
                {
                    lblParallelApprove.Visible = true;
                    lblParallelApprove.ToolTip = parallelApprovePeopleCount;
                    lblParallelApprove.Text = parallelApprovePeopleCount.Replace("\n", "<br />");
                    lblParallelApprove.Height = parallelApprove * 15;
                }

            }
            switch (PageMode)
            {
                // List edits an existing request: all editors and buttons are on.
                case PageModeEnum.List:
                    showModalPopup.Visible = false;
                    EditCards.Enabled = true;
                    EditForgetDate.Enabled = true;
                    EditTime.Enabled = true;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = true;
                    BtnDelete.Visible = true;
                    EditEmpNo.Enabled = true;
                    BtnSowHours.Visible = true;
                    Edit_Description.Enabled = true;

                    break;
                // Detail is fully read-only, with no buttons.
                case PageModeEnum.Detail:
                    showModalPopup.Visible = false;
                    EditCards.Enabled = false;
                    EditForgetDate.Enabled = false;
                    EditTime.Enabled = false;
                    BtnCancel.Visible = false;
                    BtnOk.Visible = false;
                    BtnDelete.Visible = false;
                    EditEmpNo.Enabled = false;
                    BtnSowHours.Visible = false;
                    Edit_Description.Enabled = false;
                    break;
                // Approve is read-only but keeps BtnCancel so the host can be closed.
                case PageModeEnum.Approve:
                    Edit_Description.Enabled = false;
                    showModalPopup.Visible = false;
                    EditCards.Enabled = false;
                    EditForgetDate.Enabled = false;
                    EditTime.Enabled = false;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = false;
                    BtnDelete.Visible = false;
                    EditEmpNo.Enabled = false;
                    BtnSowHours.Visible = false;
                    break;
                // Insert leaves BtnDelete as SettingPage set it (hidden).
                case PageModeEnum.Insert:
                    Edit_Description.Enabled = true;
                    lbl_SubmittedDate.Text = ShDate.CurrentDateStr() + " " + DateTime.Now.ToString("HH:mm");
                    // A new request after a read-only view gets its editors and buttons back.
                    EditCards.Enabled = true;
                    EditForgetDate.Enabled = true;
                    EditTime.Enabled = true;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = true;
                    EditEmpNo.Enabled = true;
                    BtnSowHours.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// Binds the card types the user may choose, keyed by CARD_NO.
        /// </summary>
        private void LoadEditCards()
        {
            EditCards.DataSource = WorkFlowsDatabase.Instance.Cards.GetCardsData(false, 0, Mc.UserData.EmpNo);
            var table = EditCards.DataSource as DataTable;
            if (table != null)
            {
                // DataBind on a DataTable goes through its DefaultView, so this filter drops
                // CARD_TYPE 1 rows from the list.
                table.DefaultView.RowFilter = " CARD_TYPE<>1";
            }
            EditCards.DataValueField = "CARD_NO";
            EditCards.DataTextField = "TITLE";
            EditCards.DataBind();
        }
        /// <summary>
        /// ValidFirstForGroup runs first for both paths. Only the single-employee path then runs
        /// ValidParam's duplicate check.
        /// </summary>
        protected void BtnOk_Click(object sender, System.EventArgs e)
        {
            if (ValidFirstForGroup())
            {
                // The group path is taken only for a new request with at least one employee left
                // in Mc.SelectEmp by the popup.
                if (PageMode == PageModeEnum.Insert && Mc.SelectEmp != null && Mc.SelectEmp.Count > 0)
                    SaveGroup();
                else
                {
                    if (ValidParam())
                    {
                        var Return = 0;
                        // The "HH:mm" text becomes an integer, e.g. "08:30" to 830;
                        // ValidFirstForGroup has already checked that it lies in 1..2399.
                        var time = Convert.ToInt32(EditTime.Text.Replace(":", ""));
                        if (PageMode == PageModeEnum.Insert)
                        {
                            // Inserts for CurrentEmpNo with the same fixed type code and flag
                            // values used by the update and the duplicate check; the logged-in
                            // user is passed as the submitter.
                            Return = Mc.RequestInsert(CurrentEmpNo, (short)100,
                                                                 ActionEnum.InOutRequest, EditForgetDate.Date,
                                                                 Mc.UserData.EmpNo, 2,
                                                                 EditCards.SelectedValue, null, Edit_Description.Text, time, null);
                        }
                        else if (PageMode == PageModeEnum.List)
                        {
                            // List mode rewrites the existing request RequestID with the edited
                            // date, time, card and description, stamped with the current time.
                            Return = WorkFlowsDatabase.Instance.Requests.Update(RequestID,
                                CurrentEmpNo, DateTime.Now,
                                (short)100,
                                EditForgetDate.Date, null, time,
                                null, EditCards.SelectedValue,
                                Mc.UserData.EmpNo, 2, Edit_Description.Text, ActionEnum.InOutRequest, false);
                        }
                        // Each known negative code shows its own message and keeps the form open.
                        // Any other value, including 0 when neither Insert nor List applies, is
                        // treated as success.
                        switch (Return)
                        {
                            case -1:
                                ShowMessage("اطلاعات ثبت نشد");
                                break;
                            case -2:
                                ShowMessage("اطلاعات ثبت نشد\n مدیری برای شما وجود ندارد");
                                break;
                            case -3:
                                // The message names the age of the request in days, computed from
                                // the chosen date to now.
                                ShowMessage(
                                     "درخواستهای " + (DateTime.Now - EditForgetDate.Date).Days + " روز قبل را نمی توانید ثبت کنید" + "\nبا مدیر سیستم صحبت کنید");
                                break;
                            case -4:
                                ShowMessage("مدت مجوز درخواستی مجاز نمی باشد");
                                break;
                            case -5:
                                ShowMessage("تعداد درخواستهای شما از سقف مجاز بیشتر می باشد.");
                                break;
                            default:
                                // Success closes the control with "OK" only when the hours table
                                // is not showing.
                                if (!TBL_ShowHours.Visible)
                                    On_CancelUserControl("OK", null);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rejects the request when the database already holds one for the same date, employee,
        /// type and time, that is, when the returned NullTrueCount is positive.
        /// </summary>
        private bool ValidParam()
        {
            var isValid = true;
            var time = Convert.ToInt32(EditTime.Text.Replace(":", ""));
            if (WorkFlowsDatabase.Instance.Requests.RequestsIsExistByType(EditForgetDate.Date, CurrentEmpNo,
                                                                          (short)100, 2, time,0).NullTrueCount > 0)
            {
                isValid = false;
                lblErr.Text = "درخواست شما تکراری می باشد.";
            }
            return isValid;
        }


        /// <summary>
        /// Drops any group selection and its tooltip count before handing control back to the host.
        /// </summary>
        protected void btnCancel_Click(object sender, EventArgs e)
        {
            _licEmp = null;
            Mc.SelectEmp = null;
            showModalPopup.ToolTip = "";
            On_CancelUserControl("Cancel", e);
        }
        protected void BtnDelete_Click(object sender, EventArgs e)
        {
            // Deletes first, then writes a log row with the page path, the user, the request id
            // and the client IP and host name.
            WorkFlowsDatabase.Instance.Requests.Delete(RequestID);
            WorkFlowsDatabase.Instance.Log.Insert("حذف درخواست", Page.Request.Url.LocalPath, Mc.UserData.EmpNo, "WF_RequestsDelete : "+RequestID+";ip:" + Request.UserHostAddress + ";host="+ Request.UserHostName);
           
            On_CancelUserControl("Delete", e);
        }


        #endregion

        #region Method

        /// <summary>
        /// Lists the times recorded for CurrentEmpNo on the chosen date; the date is passed as an
        /// OLE Automation number.
        /// </summary>
        protected void BtnSowHours_Click(object sender, EventArgs e)
        {
            // Clears labels from an earlier click so the list is not doubled.
            PHShowHours.Controls.Clear();
            
            var dt = WorkFlowsDatabase.Instance.DataFile.GetDataByEmpNo(CurrentEmpNo, EditForgetDate.Date.ToOADate());
            
            foreach (DataRow dr in dt.Rows)
            {            
                var Time = dr["TIME_"].ToString();
                Time = UtilitiesTools.ConvertToTimeFormat(Time);
                // Each label reads "HH:mm", then three spaces and the card title.
                if(dr["CARDSTITLE"]!=null)
                Time = Time + "   " + (dr["CARDSTITLE"] != null ? dr["CARDSTITLE"].ToString() : "");
                //generate a label dynamically
                Label lbl1 = new Label();

                //set a text for the Label field
                lbl1.Text = Time;

                // Clicking a label posts back as BtnOkHours with the label text as the event
                // argument. The labels are not rebuilt on postback, so the text must travel in
                // that argument.
                string jscriptStr = Page.ClientScript.GetPostBackEventReference(BtnOkHours, Time);
                lbl1.Attributes["onclick"] = jscriptStr;
                //Cursor Hand 
                lbl1.Attributes["style"] += "cursor:pointer;";

                //To add the dynamically generated lables to the Controls List 
                //of placeholder control in the aspx page.
                PHShowHours.Controls.Add(lbl1);
            }
            // The hours table opens only when at least one time was found.
            if (PHShowHours.Controls.Count > 0)
                TBL_ShowHours.Visible = true;
        }
        /// <summary>
        /// Picks a time from the hours list and closes the table; the table's own button arrives
        /// without an argument and only closes it.
        /// </summary>
        protected void BtnOkHours_Click(object sender, ImageClickEventArgs e)
        {
            TBL_ShowHours.Visible = false;
            // The argument is the clicked label, "HH:mm   card title": only the time goes into the box.
            if (Page.Request.Params["__EVENTARGUMENT"] != null && Page.Request.Params["__EVENTARGUMENT"].Length >= 5)
                EditTime.Text = Page.Request.Params["__EVENTARGUMENT"].Substring(0, 5);

        }

        protected void btn_okMSG_Click(object sender, EventArgs e)
        {
            TBL_MSG.Visible = false;
        }
        /// <summary>
        /// Defaults for a new request: midnight, today's date, no error. "00:00" gives time 0,
        /// which ValidFirstForGroup rejects, so the user must enter a time.
        /// </summary>
        private void ResetEditors()
        {
            EditTime.Text = "00:00";
            EditForgetDate.DateSelect = ShDate.CurrentDateStr();
            lblErr.Text = "";

        }
        private void ShowMessage(string str)
        {
            lblConfirm.Text = str;
            TBL_MSG.Visible = true;
        }
        #endregion

        /// <summary>
        /// Checks the fields in a fixed order and reports only the first failure in lblErr: date
        /// present, date 10 characters and valid, time present, card chosen, time format, date not
        /// in the future, and a description when the action needs one.
        /// </summary>
        private bool ValidFirstForGroup()
        {
            var isValid = true;
            var time = EditTime.Text.Replace(":", "");
            if (EditForgetDate.DateSelect == "")
            {
                isValid = false;
                lblErr.Text = "تاریخ را وارد نمایید.";
            }
            else if (EditForgetDate.DateSelect.Length != 10 || !ShDate.IsDateValid(EditForgetDate.DateSelect))
            {
                isValid = false;
                lblErr.Text = "تاریخ را درست وارد نمایید.";
            }
            else if (time == "")
            {
                isValid = false;
                lblErr.Text = "ساعت را وارد نمایید.";
            }
            else if (EditCards.SelectedValue == "")
            {
                lblErr.Text = "نوع تردد را مشخص کنید";
                isValid = false;
            }
            else if (!UtilitiesTools.ValidateTime(EditTime.Text))
            {
                isValid = false;
                lblErr.Text = "ساعت انجام تردد را صحیح وارد نمایید.";
            }
            else if (EditForgetDate.Date > DateTime.Now)
            {
                isValid = false;

                lblErr.Text = "تاریخ درخواست نمی تواند از تاریخ جاری بزرگتر باشد!!";
            }
               
            else if (string.IsNullOrEmpty(Edit_Description.Text) && Mc.GetNeedDesc(ActionEnum.InOutRequest))
            {
                isValid = false;
                lblErr.Text = "توضیحات درخواست را وارد نمایید";
            }
            else
            {
                // Last check on the digits: "00:00" gives 0 and "24:00" gives 2400, and both are
                // rejected; "23:59" gives 2359 and passes.
                int time_id = Convert.ToInt32(time);
                if (time_id < 1 || time_id >= 2400)
                {
                    isValid = false;
                    lblErr.Text = "ساعت انجام تردد را صحیح وارد نمایید.";
                }

            }
            return isValid;
        }

        #region Submit Group
        /// <summary>
        /// Rebinds the employee checklist and ticks again the employees chosen before, so reopening
        /// the popup shows the current selection.
        /// </summary>
        protected void showModalPopupServerOperatorButton_Click(object sender, EventArgs e)
        {
            LoadEditGroupEmpNo();
            if (Mc.SelectEmp!=null)
            {
                foreach (ListItem licEmp in Mc.SelectEmp)
                {
                    if (licEmp.Selected)
                      EditGroupEmpNo.Items.FindByValue(licEmp.Value).Selected = true;
                }
            }
            programmaticModalPopup.Show();
        }
        /// <summary>
        /// Shared by the popup's OK and cancel buttons. Mc.SelectEmp is cleared first, so cancel
        /// throws away the earlier selection.
        /// </summary>
        protected void hideModalPopupViaServer_Click(object sender, EventArgs e)
        {
            programmaticModalPopup.Hide();
            if (Mc.SelectEmp != null)
                Mc.SelectEmp.Clear();
            LinkButton lik = sender as LinkButton;
            // Only BtnGroupOk rebuilds the selection from the ticked boxes.
            if (lik !=null && lik.ID.Equals(BtnGroupOk.ID))
            {
                if (_licEmp == null)
                    _licEmp = new ListItemCollection();
                _licEmp.Clear();
                foreach (ListItem o in EditGroupEmpNo.Items)
                {
                    if (o.Selected)
                    {
                        // Copies each ticked employee and unticks the checkbox, so the list starts
                        // clean the next time it is bound.
                        _licEmp.Add(new ListItem(o.Text, o.Value) { Selected = true });
                        o.Selected = false;
                    }
                }
                // BtnOk_Click reads this to take the group path; the tooltip shows how many
                // employees were picked.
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
        /// Inserts one request per selected employee with the form's date, time, card and
        /// description. A positive return counts as success, anything else as failure.
        /// </summary>
        private void SaveGroup()
        {
            int Error = 0;
            int Correct = 0;
            double empNo = 0;
            var Time = Convert.ToInt32(EditTime.Text.Replace(":", ""));
            if (PageMode == PageModeEnum.Insert)
            {
                foreach (ListItem item in Mc.SelectEmp)
                {
                    empNo = Convert.ToDouble(item.Value);
                    if (Mc.RequestInsert(empNo, (short)100,
                                                ActionEnum.InOutRequest, EditForgetDate.Date,
                                                Mc.UserData.EmpNo, 2,
                                               EditCards.SelectedValue, null, Edit_Description.Text, Time, null) > 0)
                        Correct += 1;
                    else
                        Error += 1;

                }
            }
            // Reports both counts together; for example, 4 of 5 saved gives a success line, a <br
            // />, then a failure line. The control stays open on this path.
            ShowMessage((Correct <= 0 ? "" : Correct + " درخواست با موفقیت ثبت شد<br />") + (Error <= 0 ? "" : Error + " درخواست ناموفق ثبت شد."));
        }
        /// <summary>
        /// Show() is called again so the popup is open after this postback.
        /// </summary>
        protected void btnCheckAll_Click(object sender, EventArgs e)
        {
            foreach (ListItem item in EditGroupEmpNo.Items)
            {
                item.Selected = true;
            }
            programmaticModalPopup.Show();
        }
        /// <summary>
        /// Inverts every checkbox, then keeps the popup open as btnCheckAll_Click does.
        /// </summary>
        protected void btnRevers_Click(object sender, EventArgs e)
        {
            foreach (ListItem item in EditGroupEmpNo.Items)
            {
                item.Selected = !item.Selected;
            }
            programmaticModalPopup.Show();
        }
        #endregion

        /// <summary>
        /// Changing the employee refreshes the day and month counts for that employee.
        /// </summary>
        protected void EditEmpNo_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetCountInfo();
        }
    }
}
