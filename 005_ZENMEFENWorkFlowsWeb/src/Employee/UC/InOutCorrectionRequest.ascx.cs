/*
 * Code-behind for a user control that files, edits or deletes a request that replaces an old time
 * with a new time on a chosen date, against a card picked from a list. On first load it clears
 * CurrentRequest, and SettingPage fills the card and employee lists, binds any existing request
 * into the editors and enables or hides controls by PageMode. BtnOk_Click checks the old and new
 * HH:mm times, then inserts one request, inserts one per entry in Mc.SelectEmp, or updates the
 * request with RequestID. Negative result codes open a message panel. BtnSowHours_Click lists the
 * recorded times for the chosen employee and date as clickable labels, and clicking one posts back
 * to copy its time into the old-time box.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.Tools;

namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public partial class InOutCorrectionRequest : BaseUC
    {
        /// <summary>
        /// Setup runs only on the first request; on postbacks the controls keep their own state and
        /// CurrentRequest is not cleared.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                CurrentRequest = null;
                SettingPage(PageMode);
            }

            // Subscribed on every load, postbacks included, because event wiring made in code is
            // not kept between requests; subscribing only under !IsPostBack would stop the reset
            // after the first postback.
            EditRequestDate.DateChanging += EditRequestDate_DateChanging;
        }

        /// <summary>
        /// Clears both times and any error when the date changes, so times typed for the earlier
        /// date are not sent with the new one.
        /// </summary>
        void EditRequestDate_DateChanging(object sender, EventArgs e)
        {
            EditNewTime.Text = "00:00";
            EditOldTime.Text = "00:00";
            lblErr.Text = "";

        }

        #region --- General ---
        /// <summary>
        /// The card and employee lists are filled before ControlBinde runs, because ControlBinde
        /// selects items in them by value.
        /// </summary>
        public void SettingPage(PageModeEnum pgM)
        {
            if (PageMode == PageModeEnum.AddNew)
            {
                BtnDelete.Visible = false;
                ResetEditors();
            }
            else
                BtnDelete.Visible = true;

            LoadEditCards();

            // Only managers and supervisors see a filled employee list; for others it stays hidden
            // and usually empty, so CurrentEmpNo falls back to the user's own number.
            if (Mc.UserData.IsManager || Mc.UserData.IsSupervisor)
            {
                lblEmpNo.Visible = true;
                EditEmpNo.Visible = true;
                LoadEditEmpNo();
            }
            else
            {
                lblEmpNo.Visible = false;
                EditEmpNo.Visible = false;
            }


            //آماده سازی فوم در حالت ادیت
            if (CurrentRequest != null)
                ControlBinde();
            else
            {
                // A new request shows the current date and clock time (for example "… 14:05") as
                // its submitted time.
                lbl_SubmittedDate.Text = ShDate.CurrentDateStr() +
                                         " " + DateTime.Now.ToString("HH:mm");
                EditRequestDate.DateSelect = ShDate.CurrentDateStr();
                ControlBinde();
            }

        }


        /// <summary>
        /// ایمپلوی انتخاب شده در لیست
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


        /// <summary>
        /// افرادی که توسط مدیر یا سوپروایزر جهت اعمال درخواست انتخاب میشوند
        /// </summary>
        private void LoadEditEmpNo()
        {
            // Bound with EMP_NO as each item's value and FullName as its text, from the people
            // GetPerson returns for the current user.
            EditEmpNo.DataSource = WorkFlowsDatabase.Instance.EmployeeManagers.GetPerson(Mc.UserData.EmpNo);
            EditEmpNo.DataValueField = "EMP_NO";
            EditEmpNo.DataTextField = "FullName";
            EditEmpNo.DataBind();

            // Preselects the user. If the user's number is not in the list, FindByValue gives
            // null, IndexOf gives -1 and no item is selected.
            if (Mc.UserData.EmpNo > 0)
                EditEmpNo.SelectedIndex = EditEmpNo.Items.IndexOf(EditEmpNo.Items.FindByValue(Mc.UserData.EmpNo.ToString()));
        }


        /// <summary>
        /// پر کردن کنترل ها با اطلاعات رکورد مورد نظر  در حالت ادیت کردن
        /// </summary>
        private void ControlBinde()
        {
            // Old time comes from StartHour and new time from EndHour, and the date comes from
            // StartDate.
            if (CurrentRequest != null)
            {

                // Selects the card item whose value matches the request's Type. No match gives
                // index -1, which leaves no item selected.
                EditCards.SelectedIndex = EditCards.Items.IndexOf(EditCards.Items.FindByValue(CurrentRequest.Type.ToString()));
                EditNewTime.Text = UtilitiesTools.MakeTimeFormat(CurrentRequest.EndHour.ToString());
                EditOldTime.Text = UtilitiesTools.MakeTimeFormat(CurrentRequest.StartHour.ToString());
                EditRequestDate.DateSelect = ShDate.DateToStr(CurrentRequest.StartDate);
                
                //در ناحیه ای که درخواست برای خودش ثبت میشود از درون فایل اینپایل نام فرد پیدا نمیشود
                if (EditEmpNo.Items.FindByValue(CurrentRequest.EmpNo.ToString()) == null)
                {
                    // Added so the selection on the next line finds the request's employee even
                    // when it is not in the list, for example when the list was never bound for a
                    // non-manager.
                    var item = new ListItem(CurrentRequest.FullName, CurrentRequest.EmpNo.ToString());
                    EditEmpNo.Items.Add(item);
                }
                EditEmpNo.SelectedIndex = EditEmpNo.Items.IndexOf(EditEmpNo.Items.FindByValue(CurrentRequest.EmpNo.ToString()));
                // SubmittedDate goes through Convert.ToDateTime, so a value it cannot convert
                // throws here.
                var _submittedDate = Convert.ToDateTime(CurrentRequest.SubmittedDate);
                lbl_SubmittedDate.Text = ShDate.DateToStr(_submittedDate) + " " + _submittedDate.ToString("HH:mm");

                string tooltip = string.Empty;
                lblParallelApprove.Visible = false;

                // GetTooltip returns a step count and fills tooltip through the ref argument. The
                // label appears only for more than one step, with 15 pixels of height per step; 3
                // steps give 45.
                var wfStep = WorkFlowsDatabase.Instance.ParallelApprove.GetTooltip(CurrentRequest.RequestsId, (int)CurrentRequest.Type, ref tooltip);
                if (wfStep > 1)
                {
                    lblParallelApprove.Visible = true;
                    lblParallelApprove.ToolTip = tooltip;
                    lblParallelApprove.Text = tooltip.Replace("\n", "<br />");
                    lblParallelApprove.Height = wfStep * 15;
                }
            }

            // Edit enables everything. Delete and View disable the editors and hide every button.
            // ReadOnly does the same but keeps Cancel visible.
            switch (PageMode)
            {
                case PageModeEnum.Edit:
                    EditCards.Enabled = true;
                    EditNewTime.Enabled = true;
                    EditOldTime.Enabled = true;
                    EditRequestDate.Enabled = true;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = true;
                    BtnDelete.Visible = true;
                    EditEmpNo.Enabled = true;
                    BtnSowHours.Visible = true;
                    Edit_Description.Enabled = true;

                    break;
                case PageModeEnum.Delete:
                case PageModeEnum.View:
                    EditCards.Enabled = false;
                    EditNewTime.Enabled = false;
                    EditOldTime.Enabled = false;
                    EditRequestDate.Enabled = false;
                    BtnCancel.Visible = false;
                    BtnOk.Visible = false;
                    BtnDelete.Visible = false;
                    EditEmpNo.Enabled = false;
                    BtnSowHours.Visible = false;
                    Edit_Description.Enabled = false;

                    break;
                case PageModeEnum.ReadOnly:
                    EditCards.Enabled = false;
                    EditNewTime.Enabled = false;
                    EditOldTime.Enabled = false;
                    EditRequestDate.Enabled = false;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = false;
                    BtnDelete.Visible = false;
                    EditEmpNo.Enabled = false;
                    BtnSowHours.Visible = false;
                    Edit_Description.Enabled = false;

                    break;

                // BtnDelete is not touched here; SettingPage has already hidden it for AddNew. The
                // submitted time is set again to the current moment.
                case PageModeEnum.AddNew:
                    Edit_Description.Enabled = true;
                    // A new request after a read-only view gets its editors and buttons back.
                    EditCards.Enabled = true;
                    EditNewTime.Enabled = true;
                    EditOldTime.Enabled = true;
                    EditRequestDate.Enabled = true;
                    BtnCancel.Visible = true;
                    BtnOk.Visible = true;
                    EditEmpNo.Enabled = true;
                    BtnSowHours.Visible = true;

                    lbl_SubmittedDate.Text = ShDate.CurrentDateStr() + " " +
                                             DateTime.Now.ToString("HH:mm");

                    break;
            }

        }
        #endregion


        #region Buttons

        /// <summary>
        /// When a request is loaded, the RowFilter on the table's DefaultView keeps only rows whose
        /// CARD_NO equals CurrentRequest.Duration. Binding a DataTable goes through its
        /// DefaultView, so the list shows only those rows.
        /// </summary>
        private void LoadEditCards()
        {
            EditCards.DataSource = WorkFlowsDatabase.Instance.Cards.GetCardsData(false, 0, Mc.UserData.EmpNo);
            if (CurrentRequest != null)
            {
                var dt = EditCards.DataSource as DataTable;
                if (dt != null)
                    dt.DefaultView.RowFilter = "CARD_NO = " + CurrentRequest.Duration;

            }
            EditCards.DataValueField = "CARD_NO";
            EditCards.DataTextField = "TITLE";

            EditCards.DataBind();
        }


        protected void btnCancel_Click(object sender, EventArgs e)
        {
            // Clears the group selection, so a later save in AddNew mode does not take the group
            // path with employees picked before.
            Mc.SelectEmp = null;
            On_CancelUserControl("Cancel", e);
        }




        protected void BtnOk_Click(object sender, EventArgs e)
        {
            //بررسی درخواست گروهی
            if (PageMode == PageModeEnum.AddNew && Mc.SelectEmp != null && Mc.SelectEmp.Count > 0)
            {
                // The group path runs its own checks and inserts, and returns before the
                // single-request checks below.
                SaveGroup();
                return;
            }

            //بررسی توضیحات درخواست

            if (string.IsNullOrEmpty(Edit_Description.Text) && Mc.GetNeedDesc(ActionEnum.IORequest))
            {
                lblErr.Text = "توضیحات درخواست را وارد نمایید";
                return;
            }


            var cardNo = EditCards.SelectedValue;
            int TXCA, TXCD;
            // The colon is removed before parsing: "08:30" becomes 830.
            if (!int.TryParse(EditOldTime.Text.Replace(":", ""), out TXCA))
            {
                lblErr.Text = "ساعت قدیم را صحیح وارد نمایید.";
                return;
            }
            if (!int.TryParse(EditNewTime.Text.Replace(":", ""), out TXCD))
            {
                lblErr.Text = "ساعت جدید را صحیح وارد نمایید.";
                return;
            }



            //بررسی زمان های درخواست
            if (TXCA < 1 || TXCA >= 2400)
            {
                // The old time must lie between 1 and 2399, so "00:00" (0) is rejected here while
                // the new time may be 0. "24:00" (2400) fails both checks.
                lblErr.Text = "ساعت قدیم را وارد نمایید.";
                return;
            }


            if (TXCD < 0 || TXCD >= 2400)
            {
                lblErr.Text = "ساعت جدید را صحیح وارد نمایید";
                return;
            }


            // The range checks alone accept text such as "08:75" (875), so the text is also passed
            // to ValidateTime.
            if (!UtilitiesTools.ValidateTime(EditOldTime.Text))
            {
                lblErr.Text = "ساعت قدیم را صحیح وارد نمایید.";
                return;
            }


            if (!UtilitiesTools.ValidateTime(EditNewTime.Text))
            {
                lblErr.Text = "ساعت جدید را صحیح وارد نمایید.";
                return;
            }

            // A new time of zero only writes a warning into lblErr; the save below still goes
            // ahead.
            if (TXCD < 1)
            {
                lblErr.Text = "ساعت جدید شروع را صفر وارد کردید !! <br \\> این درخواست به عنوان درخواست حذف در نظر گرفته شد!!<br \\>";
            }

            // Stays 0 for modes other than AddNew and Edit, which ends in the default case below.
            var res = 0;


            //اگر درخواست جدید است
            if (PageMode == PageModeEnum.AddNew)
            {
                // The old time is passed as TXCA and the new time as TXCD, in that order. The
                // request is made for CurrentEmpNo with status Submited.
                res = Mc.RequestInsert(CurrentEmpNo, 101, ActionEnum.IORequest, EditRequestDate.Date,
                                                    Mc.UserData.EmpNo, 2, cardNo, null,
                                                    Edit_Description.Text, TXCA, TXCD, StatusEnum.Submited, IoStatusEnum.Unknown, null, null, null, null, null, null, false);
            }

            //ادیت فرم
            else if (PageMode == PageModeEnum.Edit)
            {

                // Updates the request with RequestID using the current time and the same editor
                // values as an insert.
                res = WorkFlowsDatabase.Instance.Requests.Update(RequestID, CurrentEmpNo, DateTime.Now, 101,
                                     EditRequestDate.Date, null, TXCA, TXCD,
                                     cardNo, Mc.UserData.EmpNo, 2, Edit_Description.Text, ActionEnum.IORequest, false);

            }



            // Each negative code shows its own message. For -3, a request date 10 days before now
            // puts "10" into the text. Any other result, 0 included, falls to the default case.
            switch (res)
            {
                case -1:
                    ShowMessage("اطلاعات ثبت نشد");
                    break;
                case -2:
                    ShowMessage("اطلاعات ثبت نشد\n مدیری برای شما وجود ندارد");
                    break;
                case -3:
                    ShowMessage("درخواستهای " + (DateTime.Now - EditRequestDate.Date).Days.ToString() + " روز قبل را نمی توانید ثبت کنید" + "\n" + "با مدیر سیستم صحبت کنید");
                    break;
                case -4:
                    ShowMessage("مدت مجوز درخواستی مجاز نمی باشد");
                    break;
                case -5:
                    ShowMessage("تعداد درخواستهای شما از سقف مجاز بیشتر می باشد.");
                    break;
                default:
                    {
                        // The control closes with "OK" only when the recorded-hours panel is
                        // hidden. While it is open, the control stays where it is.
                        if (!TBL_ShowHours.Visible)
                        {
                            On_CancelUserControl("OK", null);
                        }
                        break;
                    }
            }
        }


        protected void BtnDelete_Click(object sender, EventArgs e)
        {
            // Deletes first, then writes a log entry with the request path, the user's number, the
            // request id, and the client's address and host name. Finally it raises "Delete" to
            // the host.
            WorkFlowsDatabase.Instance.Requests.Delete(RequestID);
            WorkFlowsDatabase.Instance.Log.Insert("حذف درخواست",
                                                  Page.Request.Url.LocalPath,
                                                  Mc.UserData.EmpNo,
                                                  "WF_RequestsDelete : " + RequestID.ToString() + ";ip:" + Request.UserHostAddress + ";host=" + Request.UserHostName);
            On_CancelUserControl("Delete", e);
        }


        protected void BtnSowHours_Click(object sender, EventArgs e)
        {
            // Emptied before rebuilding, so only rows for the current employee and date are
            // listed.
            PHShowHours.Controls.Clear();

            // The date is passed as an OLE Automation double from ToOADate.
            foreach (DataRow dr in WorkFlowsDatabase.Instance.DataFile.GetDataByEmpNo(CurrentEmpNo, EditRequestDate.Date.ToOADate()).Rows)
            {
                var btntxt = dr["TIME_"].ToString();
                btntxt = UtilitiesTools.ConvertToTimeFormat(btntxt);
                if (dr["CARDSTITLE"] != null)
                {
                    btntxt = btntxt + "   " + dr["CARDSTITLE"].ToString();
                }
                var L = new Label();
                L.Text = btntxt;

                // Clicking a label posts back to BtnOkHours with the label's own text as the event
                // argument; BtnOkHours_Click reads that text.
                string NativeHoverEvent = this.Page.ClientScript.GetPostBackEventReference(BtnOkHours, btntxt);
                L.Attributes["onclick"] = NativeHoverEvent;
                L.Attributes["style"] = L.Attributes["style"] + "cursor:pointer;";
                PHShowHours.Controls.Add(L);




            }
            // The panel is shown only when at least one row came back; an empty result leaves it
            // hidden.
            if (PHShowHours.Controls.Count > 0)
            {
                TBL_ShowHours.Visible = true;
            }

        }

        /// <summary>
        /// Hides the panel and copies the first five characters of the postback argument into the
        /// old time: "08:30   title" gives "08:30". Arguments shorter than five characters change
        /// nothing.
        /// </summary>
        protected void BtnOkHours_Click(object sender, ImageClickEventArgs e)
        {

            TBL_ShowHours.Visible = false;
            if (this.Page.Request.Params["__EVENTARGUMENT"] != null)
            {
                string SArg = this.Page.Request.Params["__EVENTARGUMENT"];
                if (!string.IsNullOrEmpty(SArg) && SArg.Length >= 5)
                {
                    EditOldTime.Text = SArg.Substring(0, 5);
                }
            }
        }
        protected void btn_okMSG_Click(object sender, EventArgs e)
        {
            TBL_MSG.Visible = false;
        }

        #endregion

        #region Editor
        /// <summary>
        /// Sets both times to "00:00", the date to today and clears the error, the same state a new
        /// request starts in.
        /// </summary>
        private void ResetEditors()
        {
            EditNewTime.Text = "00:00";
            EditOldTime.Text = "00:00";
            EditRequestDate.DateSelect = ShDate.CurrentDateStr();
            lblErr.Text = "";


        }
        #endregion

        #region Show Message ( Error - Success )
        /// <summary>
        /// The text is written into lblConfirm and TBL_MSG is shown; btn_okMSG_Click hides the
        /// panel again.
        /// </summary>
        private void ShowMessage(string str)
        {
            lblConfirm.Text = str;
            TBL_MSG.Visible = true;
        }
        #endregion



        /// <summary>
        /// برای ثبت گروهی
        /// </summary>
        private bool ValidFirstForGroup()
        {
            // Stops at the first failed check, so only one message is shown. The date must be 10
            // characters long and pass IsDateValid. The cards list must have a selected value.
            bool val = true;

            if (EditRequestDate.DateSelect == "")
            {
                lblErr.Text = "تاریخ را وارد نمایید.";
                val = false;
            }
            else if (EditRequestDate.DateSelect.Length != 10 || !ShDate.IsDateValid(EditRequestDate.DateSelect))
            {
                lblErr.Text = "تاریخ را درست وارد نمایید.";
                val = false;
            }
            else if (EditOldTime.Text.Replace(":", "") == "")
            {

                lblErr.Text = "ساعت قدیم را وارد نمایید.";
                val = false;
            }
            else if (EditNewTime.Text.Replace(":", "") == "")
            {

                lblErr.Text = "ساعت جدید را وارد نمایید.";
                val = false;
            }
            else if (EditCards.SelectedValue == "")
            {
                lblErr.Text = "عنوان را مشخص کنید";
                val = false;

            }
            //بررسی توضیحات درخواست
            else if (string.IsNullOrEmpty(Edit_Description.Text) && Mc.GetNeedDesc(ActionEnum.IORequest))
            {
                lblErr.Text = "توضیحات درخواست را وارد نمایید";
                val = false;
            }

            return val;
        }




        #region --[ Popup and Modal ]--
        protected void showModalPopupServerOperatorButton_Click(object sender, EventArgs e)
        {
        }

        protected void hideModalPopupViaServer_Click(object sender, EventArgs e)
        {

        }

        #endregion
        #region -- Group --
        private void LoadEditGroupEmpNo()
        {
        }

        /// <summary>
        /// Inserts one request per item in Mc.SelectEmp, each with the same date, card, times and
        /// description. A result above 0 counts as a success and anything else as a failure.
        /// </summary>
        private void SaveGroup()
        {
            if (this.ValidFirstForGroup())
            {
                var TXNO = 0;
                var TXC0 = 0;
                var cardNo = EditCards.SelectedValue;
                int TXCA, TXCD;
                // Applies the same parse, range and ValidateTime rules as the single-request path,
                // joined into one check per time.
                if (!int.TryParse(EditOldTime.Text.Replace(":", ""), out TXCA) || TXCA < 1 || TXCA >= 2400 || !UtilitiesTools.ValidateTime(EditOldTime.Text))
                {
                    lblErr.Text = "ساعت قدیم را صحیح وارد نمایید.";
                    return;
                }
                if (!int.TryParse(EditNewTime.Text.Replace(":", ""), out TXCD) || TXCD < 0 || TXCD >= 2400 || !UtilitiesTools.ValidateTime(EditNewTime.Text))
                {
                    lblErr.Text = "ساعت جدید را صحیح وارد نمایید.";
                    return;
                }
                if (PageMode == PageModeEnum.AddNew)
                {
                    foreach (ListItem _item in Mc.SelectEmp)
                    {
                        double empNO = Convert.ToDouble(_item.Value);
                        if (Mc.RequestInsert(empNO,
                                                        101, ActionEnum.IORequest, EditRequestDate.Date,
                                                        Mc.UserData.EmpNo, 2,
                                                        cardNo, null, Edit_Description.Text, TXCA, TXCD, StatusEnum.Submited, IoStatusEnum.Unknown, null, null, null, null, null, null, false) > 0)
                        {
                            TXC0++;
                        }
                        else
                            TXNO++;
                    }

                }

                // With 3 employees and 2 successes it shows "2 …<br />1 …"; a part whose count is
                // zero is left out.
                ShowMessage((TXC0 > 0 ? TXC0.ToString() + " درخواست با موفقیت ثبت شد<br />" : "") + (TXNO > 0 ? TXNO.ToString() + " درخواست ناموفق ثبت شد." : ""));
            }
        }
        #endregion
    }
}
