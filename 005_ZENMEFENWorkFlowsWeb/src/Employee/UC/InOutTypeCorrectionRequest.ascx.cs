/*
 * A user control for one type of request, identified in code as InOutTypeCorrectionRequest: a
 * date, one time value and a description, filed for the current user or for a chosen employee. On
 * the first load, SettingPage uses PageMode to set button visibility, fill the employee list for
 * managers and supervisors, and call ControlBinde. ControlBinde copies CurrentRequest into the
 * editors when one exists and enables or locks the controls for the mode. BtnOk_Click either saves
 * for every employee in Mc.SelectEmp through SaveGroup or inserts or updates a single request.
 * Each result code is turned into a message, and the other buttons raise Cancel, OK or Delete to
 * the host through On_CancelUserControl.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.Model.Ext;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.Web.UC;

namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public partial class InOutTypeCorrectionRequest : BaseUC
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first GET resets the control; on postbacks the editors keep the values held
            // in view state.
            if (!IsPostBack)
            {
                CurrentRequest = null;
                SettingPage(PageMode);
            }

            // Event wiring is not kept between requests, so the handler has to be attached again
            // on every load, postbacks included.
            EditRequestDate.DateChanging += EditRequestDate_DateChanging;
        }

        /// <summary>
        /// When a new date is picked, the time goes back to 00:00 and any old error is cleared.
        /// </summary>
        void EditRequestDate_DateChanging(object sender, EventArgs e)
        {
            this.EditOldTime.Text = "00:00";
            lblErr.Text = "";
        }

        #region publick
        /// <summary>
        /// The body reads the PageMode property, not the pgM argument.
        /// </summary>
        public void SettingPage(PageModeEnum pgM)
        {
            // ---------------------
            if (PageMode == PageModeEnum.Add)
            {
                // In Add mode there is nothing to delete yet, and the editors start from today's
                // date and 00:00.
                BtnDelete.Visible = false;
                ResetEditors();
            }
            else
            {
                BtnDelete.Visible = true;
            }
            // ---------------------
            if (Mc.UserData.IsManager || Mc.UserData.IsSupervisor)
            {
                // Only managers and supervisors see the employee list, so only they can file for
                // someone else; for other users CurrentEmpNo falls back to their own number.
                lblEmpNo.Visible = true;
                EditEmpNo.Visible = true;
                LoadEditEmpNo();
            }
            else
            {
                lblEmpNo.Visible = false;
                EditEmpNo.Visible = false;
            }

            // ------------
            if (CurrentRequest != null)
            {
                ControlBinde();
            }
            else
            {
                lbl_SubmittedDate.Text = ShDate.CurrentDateStr() + " " + DateTime.Now.ToString("HH:mm");
                this.EditRequestDate.DateSelect = ZENMEFEN.Tools.ShDate.CurrentDateStr();
                ControlBinde();
            }
        }

        #endregion

        /// <summary>
        /// Uses the selected employee when the list has a non-empty selection; otherwise it uses
        /// the logged-in user's number.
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

        #region Load_edit
        void LoadEditEmpNo()
        {
            // The list is filled from the GetPerson result for the current user and bound on the
            // EMP_NO and FullName columns.
            this.EditEmpNo.DataSource = WorkFlowsDatabase.Instance.EmployeeManagers.GetPerson(this.Mc.UserData.EmpNo);
            EditEmpNo.DataValueField = "EMP_NO";
            EditEmpNo.DataTextField = "FullName";
            EditEmpNo.DataBind();
            // ----------select
            if (Mc.UserData.EmpNo > 0)
            {
                // If the user's own number is not among the bound items, FindByValue yields null
                // and no item is selected.
                this.EditEmpNo.SelectedIndex = EditEmpNo.Items.IndexOf(EditEmpNo.Items.FindByValue(Mc.UserData.EmpNo.ToString()));
            }
        }
        #endregion

        void ControlBinde()
        {
            if (CurrentRequest != null)
            {
                EditOldTime.Text = UtilitiesTools.MakeTimeFormat(CurrentRequest.StartHour.ToString());
                this.EditRequestDate.DateSelect = ShDate.DateToStr(CurrentRequest.StartDate);
                this.Edit_Description.Text = CurrentRequest.Description;

                // The request's employee may not be in the list, for example when the list was
                // never loaded for a non-manager, so it is added by name first to let the
                // selection below succeed.
                if (EditEmpNo.Items.FindByValue(CurrentRequest.EmpNo.ToString()) == null)
                {
                    ListItem li = new ListItem(CurrentRequest.FullName, CurrentRequest.EmpNo.ToString());
                    EditEmpNo.Items.Add(li);
                }
                this.EditEmpNo.SelectedIndex = EditEmpNo.Items.IndexOf(EditEmpNo.Items.FindByValue(CurrentRequest.EmpNo.ToString()));

                DateTime date = Convert.ToDateTime(CurrentRequest.SubmittedDate);
                lbl_SubmittedDate.Text = ShDate.DateToStr(date) + " " + date.ToString("HH:mm");

                #region خلاصه امضا
                string ttip = string.Empty;
                lblParallelApprove.Visible = false;
                // GetTooltip fills ttip through ref and returns a count. The label appears only
                // when that count is above one; its height grows 15 pixels per unit, so a count of
                // 3 gives 45 px.
                int c_ = WorkFlowsDatabase.Instance.ParallelApprove.GetTooltip(CurrentRequest.RequestsId, (int)CurrentRequest.Type, ref ttip);
                
                if (c_ > 1)
                {
                    lblParallelApprove.Visible = true;
                    lblParallelApprove.ToolTip = ttip;
                    lblParallelApprove.Text = ttip.Replace("\n", "<br />");
                    lblParallelApprove.Height = Unit.Pixel(c_ * 15);
                } 
                #endregion
            }

            // ---------- 
            switch (PageMode)
            {
                // Edit unlocks every editor and button. ShowIwant locks everything and hides all
                // buttons. ShowRequest does the same but keeps Cancel so the view can be closed.
                case PageModeEnum.Edit:
                    {
                        // -------------------
                        EditOldTime.Enabled = true;
                        EditRequestDate.Enabled = true;
                        BtnCancel.Visible = true;
                        BtnOk.Visible = true;
                        BtnDelete.Visible = true;
                        EditEmpNo.Enabled = true;
                        BtnSowHours.Visible = true;
                        Edit_Description.Enabled = true;
                       
                    }
                    break;
                case PageModeEnum.ShowIwant:
                    {
                        EditOldTime.Enabled = false;
                        EditRequestDate.Enabled = false;
                        BtnCancel.Visible = false;
                        BtnOk.Visible = false;
                        BtnDelete.Visible = false;
                        EditEmpNo.Enabled = false;
                        BtnSowHours.Visible = false;
                        Edit_Description.Enabled = false;
                    }
                    break;
                case PageModeEnum.ShowRequest:
                    {
                        EditOldTime.Enabled = false;
                        EditRequestDate.Enabled = false;
                        BtnCancel.Visible = true;
                        BtnOk.Visible = false;
                        BtnDelete.Visible = false;
                        EditEmpNo.Enabled = false;
                        BtnSowHours.Visible = false;
                        Edit_Description.Enabled = false;
                    }
                    break;
                case PageModeEnum.Add:
                    {
                        Edit_Description.Enabled = true;
                        // Add refreshes the submitted stamp to the current date and time.
                        lbl_SubmittedDate.Text = ShDate.CurrentDateStr() + " " + DateTime.Now.ToString("HH:mm");
                        // A new request after a read-only view gets its editors and buttons back.
                        EditOldTime.Enabled = true;
                        EditRequestDate.Enabled = true;
                        BtnCancel.Visible = true;
                        BtnOk.Visible = true;
                        EditEmpNo.Enabled = true;
                        BtnSowHours.Visible = true;
                    }
                    break;
            }
        }
        #region Buttons
        protected void btnCancel_Click(object sender, EventArgs e)
        {
            // Clearing the group selection keeps a later Add from taking the SaveGroup path in
            // BtnOk_Click.
            Mc.SelectEmp = null;
            On_CancelUserControl("Cancel", e);
        }

        protected void BtnOk_Click(object sender, EventArgs e)
        {
            // A non-empty Mc.SelectEmp in Add mode sends the save to SaveGroup, which runs its own
            // checks. The checks below apply only to a single request.
            if (PageMode == PageModeEnum.Add && Mc.SelectEmp != null && Mc.SelectEmp.Count > 0)
            {
                SaveGroup();
                return;
            }

            if (string.IsNullOrEmpty(Edit_Description.Text) && Mc.GetNeedDesc(ActionEnum.InOutTypeCorrectionRequest))
            {
                lblErr.Text = "توضیحات درخواست را وارد نمایید";
                return;
            }

            int c = 0;

            // The masked time is read as a number by dropping the colon, so "07:30" becomes 730.
            // Values from 1 to 2399 pass, and "00:00", which is 0, is rejected.
            int OldTime = Convert.ToInt32(EditOldTime.Text.Replace(":", ""));

            if (OldTime < 1 || OldTime >= 2400)
            {
                lblErr.Text = ("ساعت قدیم را وارد نمایید.");
                return;
            }

            if (PageMode == PageModeEnum.Add)
            {
                // The same time is passed as both the start and the end value.
                c = this.Mc.RequestInsert(CurrentEmpNo, (short)RequestTypeEnum.InOutTypeCorrectionRequest,
                    ActionEnum.InOutTypeCorrectionRequest, EditRequestDate.Date,
                    Mc.UserData.EmpNo, 2, "0", null, Edit_Description.Text,
                    OldTime, OldTime, StatusEnum.New, IoStatusEnum.New);
            }
            else if (PageMode == PageModeEnum.Edit)
            {
                // The update is keyed by RequestID and stamps the change with DateTime.Now.
                c = WorkFlowsDatabase.Instance.Requests.Update(RequestID, CurrentEmpNo, DateTime.Now,
                    (short)RequestTypeEnum.InOutTypeCorrectionRequest, EditRequestDate.Date, null,
                    OldTime, OldTime, "0", Mc.UserData.EmpNo,
                    2, Edit_Description.Text,
                    ActionEnum.InOutTypeCorrectionRequest, false);
            }

            // Negative codes from the insert or update map to error messages. Anything else,
            // including 0 when PageMode is neither Add nor Edit, counts as success.
            switch (c)
            {
                case -1:
                    {
                        ShowMessage("اطلاعات ثبت نشد");
                    }
                    break;
                case -2:
                    {
                        ShowMessage("اطلاعات ثبت نشد\n مدیری برای شما وجود ندارد");
                        break;
                    }
                case -3:
                    {
                        // The message shows how many whole days the chosen date lies before now.
                        ShowMessage("درخواستهای " + (System.DateTime.Now - EditRequestDate.Date).Days.ToString() + " روز قبل را نمی توانید ثبت کنید\nبا مدیر سیستم صحبت کنید");
                        break;
                    }
                case -4:
                    {
                        ShowMessage("مدت مجوز درخواستی مجاز نمی باشد");
                        break;
                    }
                case -5:
                    {
                        ShowMessage("تعداد درخواستهای شما از سقف مجاز بیشتر می باشد.");
                        break;
                    }
                default:
                    {
                        // While the punch-time list is open the control stays in place; otherwise
                        // the host is told OK.
                        if (!TBL_ShowHours.Visible)
                            On_CancelUserControl("OK", null);
                    }
                    break;
            }
        }

        protected void BtnDelete_Click(object sender, EventArgs e)
        {
            WorkFlowsDatabase.Instance.Requests.Delete(
                RequestID);
            // After the delete, a log entry records the page path, the acting user, the request
            // id, and the client IP and host.
            WorkFlowsDatabase.Instance.Log.Insert("حذف درخواست",
                this.Page.Request.Url.LocalPath, Mc.UserData.EmpNo,
                "WF_RequestsDelete : " + RequestID.ToString() + ";ip:" + Request.UserHostAddress + ";host=" + Request.UserHostName);
            On_CancelUserControl("Delete", e);
        }


        protected void BtnSowHours_Click(object sender, EventArgs e)
        {
            PHShowHours.Controls.Clear();

            // The chosen date is passed as an OLE Automation date, a double, alongside the
            // employee number.
            foreach (System.Data.DataRow row in
              WorkFlowsDatabase.Instance.DataFile.GetDataByEmpNo(CurrentEmpNo, this.EditRequestDate.Date.ToOADate()).Rows)
            {
                string val = row["TIME_"].ToString();
                val = ZENMEFEN.Tools.UtilitiesTools.ConvertToTimeFormat(val);
                // When the row has a CARDSTITLE value, it is appended after three spaces.
                if (row["CARDSTITLE"] != null)
                {
                    val += "   " + row["CARDSTITLE"]?.ToString();
                }

                Label lbl = new Label();
                lbl.Text = val;
                // Clicking a label posts back as BtnOkHours with the label's text as the event
                // argument. BtnOkHours_Click reads that text back to fill the time editor.
                string JsCall = Page.ClientScript.GetPostBackEventReference(this.BtnOkHours, val);
                lbl.Attributes["onclick"] = JsCall;
                lbl.Attributes["style"] += "cursor:pointer;";
                PHShowHours.Controls.Add(lbl);
            }
            // The list table is shown only when at least one row produced a label.
            if (PHShowHours.Controls.Count > 0)
            {
                TBL_ShowHours.Visible = true;
            }
        }

        protected void BtnOkHours_Click(object sender, ImageClickEventArgs e)
        {
            TBL_ShowHours.Visible = false;
            if (Page.Request.Params["__EVENTARGUMENT"] != null)
            {
                string tmp = Page.Request.Params["__EVENTARGUMENT"];
                // Only the first five characters are copied, so a label reading "07:30" followed
                // by a title sets the time to 07:30. Arguments shorter than five characters are
                // ignored.
                if (!string.IsNullOrEmpty(tmp) && tmp.Length >= 5)
                {
                    EditOldTime.Text = tmp.Substring(0, 5);
                }
            }
        }

        protected void btn_okMSG_Click(object sender, EventArgs e)
        {
            TBL_MSG.Visible = false;
        }

        #endregion

        # region Private
        void ResetEditors()
        {
            EditOldTime.Text = "00:00";

            this.EditRequestDate.DateSelect = ZENMEFEN.Tools.ShDate.CurrentDateStr();
            lblErr.Text = "";
        }

        /// <summary>
        /// Messages appear in the TBL_MSG table until btn_okMSG_Click hides it again.
        /// </summary>
        void ShowMessage(string str)
        {
            lblConfirm.Text = str;
            TBL_MSG.Visible = true;
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, which writes its own message to
        /// lblErr. The date must be exactly ten characters and pass ShDate.IsDateValid, and the
        /// time must not be empty once the colon is removed.
        /// </summary>
        bool ValidFirstForGroup()
        {
            bool IsValidate = true;
            if (EditRequestDate.DateSelect == "")
            {
                lblErr.Text = "تاریخ را وارد نمایید.";
                IsValidate = false;
            }
            else if (EditRequestDate.DateSelect.Length != 10 || !ZENMEFEN.Tools.ShDate.IsDateValid(EditRequestDate.DateSelect))
            {
                lblErr.Text = "تاریخ را درست وارد نمایید.";
                IsValidate = false;
            }
            else if (EditOldTime.Text.Replace(":", "") == "")
            {
                lblErr.Text = "ساعت قدیم را وارد نمایید.";
                IsValidate = false;
            }
            else if (string.IsNullOrEmpty(Edit_Description.Text) && Mc.GetNeedDesc(ActionEnum.InOutTypeCorrectionRequest))
            {
                lblErr.Text = "توضیحات درخواست را وارد نمایید";
                IsValidate = false;
            }
            return IsValidate;
        }
        #endregion

        #region Group
        protected void showModalPopupServerOperatorButton_Click(object sender, EventArgs e)
        {

        }

        protected void hideModalPopupViaServer_Click(object sender, EventArgs e)
        {

        }

        void LoadEditGroupEmpNo()
        {
        }

        /// <summary>
        /// One request is inserted per selected employee. Any return above 0 counts as done and
        /// anything else counts as failed. Both totals go into a single message, and the control
        /// stays open instead of raising OK.
        /// </summary>
        void SaveGroup()
        {
            if (ValidFirstForGroup())
            {
                int flag = 0, done = 0;
                double EmpNo;
                int OldTime = Convert.ToInt32(EditOldTime.Text.Replace(":", ""));

                if (PageMode == PageModeEnum.Add)
                {
                    foreach (System.Web.UI.WebControls.ListItem itm in Mc.SelectEmp)
                    {
                        EmpNo = Convert.ToDouble(itm.Value);
                        if (Mc.RequestInsert(EmpNo, (short)RequestTypeEnum.InOutTypeCorrectionRequest,
                            ActionEnum.InOutTypeCorrectionRequest,
                            EditRequestDate.Date, Mc.UserData.EmpNo, 2, "0", null,
                            Edit_Description.Text, OldTime, OldTime,
                            StatusEnum.New, IoStatusEnum.New) > 0)
                        {
                            done += 1;
                        }
                        else
                        {
                            flag += 1;
                        }
                    }
                }

                // Each part of the message is left out when its count is zero, so with 3 saved and
                // 0 failed only the success line appears.
                ShowMessage((done <= 0 ? "" : done.ToString() + " درخواست با موفقیت ثبت شد<br />") +
                        (flag <= 0 ? "" : flag.ToString() + " درخواست ناموفق ثبت شد."));
            }
        }
        #endregion 

    }
}
