/*
 * Provides the entry form for an hourly leave request, for one employee or, in New mode, for a
 * group of selected employees. On the first load, SettingPage sets up the card and employee lists,
 * binds any existing CurrentRequest and enables controls according to PageMode. BtnOk_Click then
 * validates the start time and duration and derives an HHmm end time. It checks for overlaps with
 * registered requests and data-file rows, then inserts or updates the request and maps negative
 * result codes to messages. Group saves repeat the per-employee checks and the insert for each
 * entry in Mc.SelectEmp. During that loop _groupEmpNo overrides CurrentEmpNo, so every lookup
 * targets the employee being saved.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxControlToolkit;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
	public partial class TimeLeave : BaseUC
	{

		/// <summary>
		/// Built when the group popup is confirmed, then handed to Mc.SelectEmp. As an instance
		/// field it starts out null on every request, so Mc.SelectEmp is what carries the selection
		/// between postbacks.
		/// </summary>
		private ListItemCollection _licEmp;

		/// <summary>
		/// When set, CurrentEmpNo returns this value instead of the dropdown choice. SaveGroup sets
		/// it for each employee in turn, so ValidForGroup and OverLapTime query that person, and
		/// resets it to null afterwards.
		/// </summary>
		private double? _groupEmpNo;

		protected void Page_Load(object sender, EventArgs e)
		{
			
			// Setup runs only on the first load; on postbacks the control state comes back from
			// view state.
			if (!IsPostBack)
			{
				// CurrentRequest is cleared before SettingPage, which binds the editors from it
				// only when it still reads as non-null.
				CurrentRequest = null;
				SettingPage(PageMode);
			}
			// Event wiring does not survive a postback, so the handler is attached on every
			// request, including postbacks, where the date change is actually raised.
			this.EditRequestDate.DateChanging += new ZENMEFEN.WorkFlows.Web.UC.DatePickerEventHandler(EditRequestDate_DateChanging);
		}

		/// <summary>
		/// A new date can change the shift start time, so it is reloaded. IsExistInMorMam is called
		/// only for the warning it writes into lblErr; its return value is not used here.
		/// </summary>
		void EditRequestDate_DateChanging(object sender, EventArgs e)
		{
			SetStartTimeShift();
			IsExistInMorMam();
		}

        /// <summary>
        /// اتخاذ تصمیم ذخیره بسته به گروهی یا فردی بودن درخواست
        /// </summary>
		protected void BtnOk_Click(object sender, System.EventArgs e)
		{
			// The group path is taken only for a new request with at least one employee chosen in
			// the popup; every other case saves a single request.
			if (PageMode == PageModeEnum.New && Mc.SelectEmp != null && Mc.SelectEmp.Count > 0)
			{
				SaveGroup(); 
			}
			else
			{
				if (!ValidParam())
					return;

				int intResult = 0;

				// کنترل زمان شروع مجوز
				int intStartTime = Convert.ToInt32(EditStartTime.Text.Replace(":", "").Trim());
				// The start time text loses its colon and is read as an HHmm integer, for example
				// "08:30" becomes 830. That value must lie between 1 and 2399.
				if (intStartTime < 1 || intStartTime >= 2400)
				{
					lblErr.Text = "ساعت شروع را صحیح وارد نمایید";
					return;
				}

				// کنترل مدت مجوز
				int intDeration = Convert.ToInt32(EditDuration.Text.Replace(":", "").Trim());
				// Duration uses the same HHmm form, for example "01:15" becomes 115. The same 1 to
				// 2399 range applies.
				if (intDeration < 1 || intDeration >= 2400)
				{
					lblErr.Text = "مدت را صحیح وارد نمایید";
					return;
				}

				TimeSpan durationTS;
				// The same text is parsed again as a TimeSpan so that the end time can be computed
				// with real time arithmetic. A zero duration is rejected.
				if (!TimeSpan.TryParse(EditDuration.Text, out durationTS) || durationTS.TotalMinutes <= 0)
				{
					lblErr.Text = "مدت را صحیح وارد نمایید";
					return;
				}

				TimeSpan startTimeTS;
				// TotalMinutes <= 0 rejects a start of "00:00". That is also the value
				// SetStartTimeShift leaves in place when no shift start is found.
				if (!TimeSpan.TryParse(EditStartTime.Text, out startTimeTS) || startTimeTS.TotalMinutes <= 0)
				{
					lblErr.Text = "ساعت شروع را صحیح وارد نمایید";
					return;
				}


				// کنترل مدت مجوز
				var tmpH = durationTS.Hours;


				// Joins the duration's hours with its minutes after they pass through
				// ConvertToTowDigitNumber. The result, as text, is the duration sent to
				// RequestInsert and Update.
				tmpH = Convert.ToInt32(tmpH + ZENMEFEN.Tools.UtilitiesTools.ConvertToTowDigitNumber(durationTS.Minutes));
				string strDuration = tmpH.ToString();
				if (Convert.ToInt32(strDuration) <= 0)
				{
					lblErr.Text = "مدت نمی تواند صفر باشد";
					return;
				}

				// محاسبه زمان پایان مجوز
				TimeSpan tsEndtime = durationTS.Add(startTimeTS);
				// The end time is start plus duration and may pass midnight. For example, 23:00 +
				// 02:00 gives 1.01:00, and Days == 1 shows the "next day" label. A larger Days
				// value prefixes the day count.
				if (tsEndtime.Days > 0)
				{
					if (tsEndtime.Days == 1)
						lblEndTime.Text = "روز بعد";
					else
					{
						tmpH = tsEndtime.Days;
						lblEndTime.Text = tmpH + " روز بعد";
					}
				}
				else
					lblEndTime.Text = "";

				// Only the Hours and Minutes of the end are used and the day part is dropped. In
				// the 23:00 + 02:00 example the stored end hour is built from 01:00.
				tmpH = tsEndtime.Hours;
				int intEndTime = Convert.ToInt32(tmpH + ZENMEFEN.Tools.UtilitiesTools.ConvertToTowDigitNumber(tsEndtime.Minutes));

				// کنترل شرایط همپوشانی مجوز
				if (PageMode == PageModeEnum.Edit &&
					 CurrentRequest.StartHour == intStartTime && CurrentRequest.EndHour == intEndTime)
				{
				}
				else
				{
					// The overlap check is skipped only when an edit keeps the original start and
					// end hours. Otherwise any positive count of clashing requests or data-file
					// rows blocks the save and is reported.
					int interval = OverLapTime(intDeration);
					if (interval > 0)
					{
						lblErr.Text = "در بازه درخواست شده،" + interval + " مجوز ساعتی ثبت شده است!";
						return;
					}
				}

				// ثبت درخواست
				if (PageMode == PageModeEnum.New)
				{
					// A new single request is inserted with ActionEnum.ThisTime for CurrentEmpNo,
					// with the logged-in user as the submitter. The returned code is interpreted
					// by the switch below.
					intResult = Mc.RequestInsert(CurrentEmpNo,
						ZENMEFEN.Tools.Tools.ExtensionMethods.CastShort(EditCards.SelectedValue),
						ActionEnum.ThisTime,
						EditRequestDate.Date,
						Mc.UserData.EmpNo, 5, strDuration,
						null,
						Edit_Description.Text,
						intStartTime,
						intEndTime,
						StatusEnum.Entered,
						IoStatusEnum.None,
						null,
						null,
						null,
						null,
						null,
						null,
						chbIsFirstTimeShift.Checked);
				}
				else if (PageMode == PageModeEnum.Edit)
				{
					// In Edit mode the existing RequestID is updated with the same validated
					// values, again with the logged-in user passed as submitter.
					intResult = WorkFlowsDatabase.Instance.Requests.Update(
						RequestID,
						CurrentEmpNo,
						DateTime.Now,
						Convert.ToInt16(EditCards.SelectedValue),
						EditRequestDate.Date, null,
						intStartTime,
						intEndTime,
						strDuration,
						Mc.UserData.EmpNo,
						5, Edit_Description.Text, ActionEnum.ThisTime, chbIsFirstTimeShift.Checked);
				}
				// Negative codes are errors; each shows a message and stops. The -3 text includes
				// the number of days between now and the request date. Any other value, including
				// the initial 0, counts as success.
				switch (intResult)
				{
					case -1:
						ShowMessage("اطلاعات ثبت نشد"); return;
					case -2:
						ShowMessage("اطلاعات ثبت نشد\n مدیری برای شما وجود ندارد"); return;
					case -3:
						ShowMessage("درخواستهای " + (DateTime.Now - EditRequestDate.Date).Days + " روز قبل را نمی توانید ثبت کنید\nبا مدیر سیستم صحبت کنید"); return;
					case -4:
						ShowMessage("مدت مجوز درخواستی مجاز نمی باشد"); return;
					case -5:
						ShowMessage("تعداد درخواستهای شما از سقف مجاز بیشتر می باشد."); return;
				}
				// The control raises "OK" only when the punch-times table is not open.
				if (!this.TBL_ShowHours.Visible)
					this.On_CancelUserControl("OK", null);
			}
		}


		protected void BtnCancel_Click(object sender, System.EventArgs e)
		{
			// Dropping the group selection here means that a later OK in New mode saves a single
			// request again.
			this._licEmp = null;
			Mc.SelectEmp = null;
			this.showModalPopup.ToolTip = "";
			On_CancelUserControl("Cancel", e);
		}

		protected void BtnDelete_Click(object sender, System.EventArgs e)
		{
			// The delete is followed by a log entry carrying the request id, client IP and host
			// name, then the parent is told through the "Delete" action.
			WorkFlowsDatabase.Instance.Requests.Delete(RequestID);

			WorkFlowsDatabase.Instance.Log.Insert("حذف درخواست", Page.Request.Url.LocalPath, Mc.UserData.EmpNo,
							"WF_RequestsDelete : " + RequestID + ";ip:" + Request.UserHostAddress +
							";host=" + Request.UserHostName);

			On_CancelUserControl("Delete", e);
		}

		#region show hour

		protected void BtnSowHours_Click(object sender, EventArgs e)
		{
            // Clearing first keeps repeated clicks from stacking duplicate labels.
            PHShowHours.Controls.Clear();

           // Each data-file row for the employee and date becomes a label with the time, followed
           // by the card title when present.
           foreach (
		       DataRow rowFile in
		        WorkFlowsDatabase.Instance.DataFile.GetDataByEmpNo(CurrentEmpNo, EditRequestDate.Date.ToOADate()).Rows)
		    {
		        string time_ = rowFile["TIME_"].ToString();
                time_ = ZENMEFEN.Tools.UtilitiesTools.ConvertToTimeFormat(time_);
                if (rowFile["CARDSTITLE"] != null)
		            time_ += "   " + rowFile["CARDSTITLE"];
		        Label label = new Label {Text = time_};
		        // Clicking the label posts back as if BtnOkHours had been clicked, with the label
		        // text as __EVENTARGUMENT. That is how BtnOkHours_Click learns which time was
		        // chosen.
		        string jscript = Page.ClientScript.GetPostBackEventReference(this.BtnOkHours, time_);
		        label.Attributes["onclick"] = jscript;
		        label.Attributes["style"] += "cursor:pointer;";
                PHShowHours.Controls.Add(label);
		    }
            // The table is shown only when at least one row was found, so a day with no records
            // shows nothing.
            if (PHShowHours.Controls.Count > 0)
                this.TBL_ShowHours.Visible = true;

		}

		protected void BtnOkHours_Click(object sender, ImageClickEventArgs e)
		{
			// The list closes whichever label was clicked. An argument shorter than five
			// characters leaves the start time unchanged.
			this.TBL_ShowHours.Visible = false;
			// The argument is the clicked label, "HH:mm   card title": only the time goes into the box.
			if (Page.Request.Params["__EVENTARGUMENT"] != null && Page.Request.Params["__EVENTARGUMENT"].Length >= 5)
				EditStartTime.Text = Page.Request.Params["__EVENTARGUMENT"].Substring(0, 5);
		}

		#endregion


        protected void EditCards_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The remaining balance shown depends on the selected card, so it is recomputed.
            SetRemiankardex(CurrentEmpNo);
        }

        protected void EditEmpNo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // CurrentEmpNo reads this dropdown, so the balance and shift start are refreshed for
            // the newly selected employee.
            if (EditEmpNo.SelectedValue != "")
            {
                SetRemiankardex(CurrentEmpNo);
                SetStartTimeShift();
            }
        }

        #region Group

        protected void btn_okMSG_Click(object sender, EventArgs e)
        {
            // Closes the message box opened by ShowMessage.
            this.TBL_MSG.Visible = false;
        }

        protected void btnCheckAll_Click(object sender, EventArgs e)
        {
            foreach (ListItem li in EditGroupEmpNo.Items)
            {
                li.Selected = true;
            }
            // Show is called again so the popup stays open after the postback caused by the link.
            programmaticModalPopup.Show();
        }

        protected void btnRevers_Click(object sender, EventArgs e)
        {
            foreach (ListItem li in EditGroupEmpNo.Items)
            {
                li.Selected = !li.Selected;
            }
            programmaticModalPopup.Show();
        }

        #endregion

        protected void chbIsFirstTimeShift_CheckedChanged(object sender, EventArgs e)
        {
            // Switching the checkbox toggles between a manual start time and the employee's shift
            // start.
            SetStartTimeShift();
        }
       /// <summary>
        /// نمایش مانده مرخصی بر اساس نوع مرخصی
       /// </summary>
       /// <param titleText="curEmpNo"></param>
        private void SetRemiankardex(double curEmpNo)
        {
            // Clearing first means that a card other than the two handled below shows no balance
            // text.
            lblInfo.Text = "";
            // When the parameter file turns the display off, only a notice is shown and both
            // yearly totals are hidden.
            if (!Mc.Parmfile.ShowRemainKardex)
            {
                lblInfo.Text = "نمایش مانده مرخصی غیر فعال می باشد";
                lblSumTime.Visible = false;
                lblSumOther.Visible = false;
                return;
            }
            // The remaining-balance text is fetched only for card values "57" and "17".
            if (EditCards.SelectedItem != null || EditCards.SelectedIndex > -1)
                if (EditCards.SelectedValue == "57" || EditCards.SelectedValue == "17")
                {
                    lblInfo.Text = WorkFlowsDatabase.Instance.MorMam.GetRemainKardexFormat(curEmpNo, Mc.Parmfile);
                }
            // Yearly totals of hourly leave and of other leave, each with its count. The labels
            // stay empty when no row is returned.
            DataRow srow = WorkFlowsDatabase.Instance.MorMam.SumTimeRequestedInYear(curEmpNo);
            lblSumTime.Text = srow != null
                                  ? string.Format("مرخصی ساعتی مصرفی از اول سال {0} به تعداد {1}", ZENMEFEN.Tools.UtilitiesTools.ConvertToTimeFormat(srow["sumTime"].ToString()), srow["cnt"])
                                  : string.Empty;
            DataRow drow = WorkFlowsDatabase.Instance.MorMam.SumOtherMorMamInYear(curEmpNo);
            lblSumOther.Text = drow != null
                                   ? string.Format("سایر مرخصی های مصرفی از اول سال {0} به تعداد {1}",
                                                   ZENMEFEN.Tools.UtilitiesTools.ConvertToTimeFormat(drow["sumOther"].ToString()), 	drow["cnt"])
                                   : string.Empty;
        }
 
		public void SettingPage(PageModeEnum pgm)
		{
			// New mode hides Delete and resets the editors to today and zero times.
			if (pgm == PageModeEnum.New)
			{
				BtnDelete.Visible = false;
				ResetEditors();
			}
            else
            {
                BtnDelete.Visible = true;
            }
			// Cards must be loaded before ControlBinde, which selects the request's card by value
			// in this list.
			LoadEditCards();
			// Only managers and supervisors get the employee dropdown and the group button. For
			// others the dropdown stays unloaded, and CurrentEmpNo falls back to the user's own
			// number.
			if (Mc.UserData.IsManager || Mc.UserData.IsSupervisor)
			{
				this.lblEmpNo0.Visible = true;
				this.EditEmpNo.Visible = true;
				LoadEditEmpNo();
				this.showModalPopup.Visible = true;
			}
			else
			{
				this.lblEmpNo0.Visible = false;
				this.EditEmpNo.Visible = false;
				this.showModalPopup.Visible = false;
			}
			// An existing request fills the editors; otherwise the submitted and request dates
			// default to today.
			if ((object)this.CurrentRequest != null)
			{
				ControlBinde();
			}
			else
			{
				lbl_SubmittedDate.Text = ShDate.CurrentDateStr() + " " + DateTime.Now.ToString("HH:mm");
				EditRequestDate.DateSelect = ShDate.CurrentDateStr();
			}
			// Called directly so that the balance labels are filled on first display without a
			// user selection.
			EditCards_SelectedIndexChanged(null, null);
		}

		private void LoadEditEmpNo()
		{
			// Lists the people returned by GetPerson for the logged-in user, the same source used
			// for the group popup.
			EditEmpNo.DataSource = WorkFlowsDatabase.Instance.EmployeeManagers.GetPerson(Mc.UserData.EmpNo);
			EditEmpNo.DataValueField = "EMP_NO";
			EditEmpNo.DataTextField = "FullName";
		    EditEmpNo.DataBind();

            // Preselects the user's own entry. When it is not in the list, IndexOf(null) gives -1.
            if (Mc.UserData.EmpNo > 0)
            	this.EditEmpNo.SelectedIndex = EditEmpNo.Items.IndexOf(EditEmpNo.Items.FindByValue(Mc.UserData.EmpNo.ToString("") ) );
        }

		private void ControlBinde()
		{
			if ((object)CurrentRequest != null)
			{
				// The card, date, times and description come from the stored request. Start and
				// end hours are stored as numbers and turned back into time text.
				this.EditCards.SelectedIndex = this.EditCards.Items.IndexOf(this.EditCards.Items.FindByValue(CurrentRequest.Type.ToString("")));
				this.EditRequestDate.DateSelect = ShDate.DateToStr(CurrentRequest.StartDate);
				this.EditDuration.Text = ZENMEFEN.Tools.UtilitiesTools.MakeTimeFormat(CurrentRequest.Duration);
				this.EditStartTime.Text = ZENMEFEN.Tools.UtilitiesTools.MakeTimeFormat(CurrentRequest.StartHour.ToString());
				this.EditEndTime.Text = ZENMEFEN.Tools.UtilitiesTools.MakeTimeFormat(CurrentRequest.EndHour.ToString());
				this.Edit_Description.Text = CurrentRequest.Description;

				// When the request's employee is missing from the dropdown, for example for a user
				// whose list was never loaded, they are added so the request can still be shown
				// and saved for them.
				if (this.EditEmpNo.Items.FindByValue(CurrentRequest.EmpNo.ToString("")) == null)
				{
					ListItem li = new ListItem(CurrentRequest.FullName, CurrentRequest.EmpNo.ToString(""));
					this.EditEmpNo.Items.Add(li);
				}
				this.EditEmpNo.SelectedIndex = this.EditEmpNo.Items.IndexOf(this.EditEmpNo.Items.FindByValue(CurrentRequest.EmpNo.ToString("")));
				DateTime submitted = Convert.ToDateTime(CurrentRequest.SubmittedDate);
				lbl_SubmittedDate.Text = ShDate.DateToStr(submitted) + " " + submitted.ToString("HH:mm");

				// For a first-of-shift request, SetStartTimeShift replaces the stored start time
				// with the shift start for that date.
				chbIsFirstTimeShift.Checked = CurrentRequest.IsFirstTimeShift;
				if (CurrentRequest.IsFirstTimeShift)
					SetStartTimeShift();

                #region موازی
                string strTxt = string.Empty;
                lblParallelApprove.Visible = false;
                // GetTooltip fills strTxt and returns a size. The parallel-approval label is shown
                // only when that size exceeds 1, with a height of 15 pixels per unit.
                int panelSize = WorkFlowsDatabase.Instance.ParallelApprove.GetTooltip(CurrentRequest.RequestsId, (int)CurrentRequest.Type, ref strTxt);
                if (panelSize > 1)
                {
                    lblParallelApprove.Visible = true;
                    lblParallelApprove.ToolTip = strTxt;
                    lblParallelApprove.Text = strTxt.Replace("\n", "<br />");
                    lblParallelApprove.Height = panelSize * 15;
                }
                #endregion
			}
			// Controls are enabled or disabled according to PageMode. ReadOnly differs from View
			// only in keeping Cancel visible. New changes just the description, submitted date and
			// checkbox, leaving the rest as they were.
			switch (PageMode)
			{
				case PageModeEnum.Edit:
					showModalPopup.Visible = false;
					this.EditCards.Enabled = true;
					this.EditDuration.Enabled = true;
					this.EditRequestDate.Enabled = true;
                    this.EditStartTime.Enabled = true;

					this.EditEndTime.Enabled = true;
					this.BtnCancel.Visible = true;
					this.BtnOK.Visible = true;
					this.BtnDelete.Visible = true;
					this.EditEmpNo.Enabled = true;
					this.BtnSowHours.Visible = true;
					chbIsFirstTimeShift.Enabled = true;
					this.Edit_Description.Enabled = true;
					break;
				case PageModeEnum.View:
					showModalPopup.Visible = false;
					this.EditCards.Enabled = false;
					this.EditDuration.Enabled = false;
					this.Edit_Description.Enabled = false;
					this.EditRequestDate.Enabled = false;
                    this.EditStartTime.Enabled = false;
					this.EditEndTime.Enabled = false;
					this.BtnCancel.Visible = false;
					this.BtnOK.Visible = false;
					this.BtnDelete.Visible = false;
					this.EditEmpNo.Enabled = false;
					this.BtnSowHours.Visible = false;
					chbIsFirstTimeShift.Enabled = false;
					break;
				case PageModeEnum.ReadOnly:
					this.Edit_Description.Enabled = false;
					showModalPopup.Visible = false;
					this.EditCards.Enabled = false;
					this.EditDuration.Enabled = false;
					this.EditRequestDate.Enabled = false;
                    this.EditStartTime.Enabled = false;
					this.EditEndTime.Enabled = false;
					this.BtnCancel.Visible = true;
					this.BtnOK.Visible = false;
					this.BtnDelete.Visible = false;
					this.EditEmpNo.Enabled = false;
					this.BtnSowHours.Visible = false;
					chbIsFirstTimeShift.Enabled = false;
					break;
				case PageModeEnum.New:
					this.Edit_Description.Enabled = true;
					this.lbl_SubmittedDate.Text = ShDate.CurrentDateStr() + " " +
												  DateTime.Now.ToString("HH:mm");
					chbIsFirstTimeShift.Enabled = true;
					break;
			}


			// Runs after the mode switch. A checked first-of-shift box disables manual start time
			// entry and the punch-times button, but only where the mode left them enabled.
			if (EditStartTime.Enabled)
				EditStartTime.Enabled = !chbIsFirstTimeShift.Checked;

			if (BtnSowHours.Enabled)
				BtnSowHours.Enabled = !chbIsFirstTimeShift.Checked;
		}

		private void ShowMessage(string str)
		{
			// The text is shown in TBL_MSG until btn_okMSG hides it again.
			this.lblConfirm.Text = str;
			this.TBL_MSG.Visible = true;
		}

		private void ResetEditors()
		{
			// The end time box is not reset here; it is filled only from an existing request.
			EditRequestDate.DateSelect = ShDate.CurrentDateStr();
			EditDuration.Text = "00:00";
			EditStartTime.Text = "00:00";
			lblErr.Text = "";
		}

		private void LoadEditCards()
		{
			// Lists the cards available to the user.
			EditCards.DataSource =
				WorkFlowsDatabase.Instance.Cards.GetAccessData(5, false, Mc.UserData.EmpNo);
			// For an existing request the list is filtered to that request's card. Binding a
			// DataTable uses its DefaultView, so only that card can be chosen.
			if ((object)CurrentRequest != null)
			{
				DataTable tmp = EditCards.DataSource as DataTable;
				if (tmp != null)
					tmp.DefaultView.RowFilter = "CARD_NO = " +
						CurrentRequest.Type;
			}

			EditCards.DataValueField = "CARD_NO";
			EditCards.DataTextField = "TITLE";
			EditCards.DataBind();
		}

	    private bool  ValidParam()
		{
			// The checks run in order, and the first failure writes lblErr and returns false. The
			// balance check at the end sets res instead, so its reason text is still written.
			bool res = true;

			if (EditRequestDate.DateSelect == "")
			{
				lblErr.Text = "تاریخ درخواست را وارد نمایید.";
				return false;
			}

			// The date text must be exactly 10 characters and a valid date for ShDate.
			if (EditRequestDate.DateSelect.Length != 10 || !ShDate.IsDateValid(EditRequestDate.DateSelect))
			{
				lblErr.Text = "تاریخ درخواست را درست وارد نمایید.";
				return false;
			}

            

             if (EditStartTime.Text.Replace(":", "").Trim() == "")
			{
				lblErr.Text = "زمان شروع را وارد نمایید.";
				return false;
			}

            if (!ZENMEFEN.Tools.UtilitiesTools.ValidateTime(EditStartTime.Text))
			{
				lblErr.Text = "ساعت شروع را صحیح وارد نمایید.";
				return false;
			}
            if (!ZENMEFEN.Tools.UtilitiesTools.ValidateTime(EditEndTime.Text))
			{
				lblErr.Text = "ساعت پایان را صحیح وارد نمایید.";
				return false;
			}
			if (EditDuration.Text.Replace(":", "").Trim() == "")
			{
				lblErr.Text = "مدت را وارد نمایید.";
				return false;
			}
            if (!ZENMEFEN.Tools.UtilitiesTools.ValidateTime(EditDuration.Text))
			{
				lblErr.Text = "مدت را صحیح وارد نمایید.";
				return false;
			}
            if (EditCards.SelectedValue == "")
            {
                lblErr.Text = "نوع مجوز را مشخص کنید";
                return false;
            }

		    // A description is required only when Mc.GetNeedDesc says so for ActionEnum.ThisTime.
		    if (string.IsNullOrEmpty(Edit_Description.Text) && Mc.GetNeedDesc(ActionEnum.ThisTime))
		    {
		        lblErr.Text = "توضیحات درخواست را وارد نمایید";
		        return false;
		    }
                
			string strEsteh = "";
			int iTime;
			// Underscores become zeros before the colon is removed, so the duration is read as an
			// HHmm integer.
			if (int.TryParse(EditDuration.Text.Replace("_", "0").Replace(":", ""), out iTime))
			{
				// مونده کنترل نمبای
				string reasonOutLimit = string.Empty;
				// The balance is checked only for card value "17". A refusal puts the used and
				// requested amounts into the error tooltip.
				if (EditCards.SelectedValue == "17" && !WorkFlowsDatabase.Instance.MorMam.IsAccessWithReamin(CurrentEmpNo,
					Convert.ToInt32(iTime),
					true, ref strEsteh, Mc.Parmfile, out reasonOutLimit))
				{
					lblErr.Text = "مانده منفی می باشد ،شما مجاز به ثبت درخواست نمی باشد";
				    lblErr.ToolTip = "مرخصی استفاده شده و درخواست شده :" + strEsteh;
					res = false;
				}
				// Any reason text returned by the balance check is shown as the total of leave not
				// yet reviewed, whether or not the check passed.
				if (!string.IsNullOrEmpty(reasonOutLimit))
				{
					lblSumRequest.Text = "مجموع مرخصی بررسی نشده معادل " + reasonOutLimit;
				}

			}
		    else
		    {
		        lblErr.Text = "مدت زمان را صحیح وارد نمایید";
		        return false;
		    }

            return res;
		}

		
        private bool IsExistInMorMam()
        {
            bool res = false;
			// Any MorMam row for this employee with the request date as both start and end of the
			// range counts as an existing daily leave.
			if (WorkFlowsDatabase.Instance.MorMam.MamGetDataByEmpNo(EditRequestDate.Date.Date.ToOADate(), 
                EditRequestDate.Date.Date.ToOADate(), CurrentEmpNo).Rows.Count > 0)
            {
                lblErr.Text = "شما در این روز یک درخواست مجوز روزانه دارید ";
                res = true;
            }
            return res;
        }

        /// <summary>
        /// کنترل همپوشانی مجوز ، زمان شروع مجوز و زمان پایان مجوز بین مجوزهای ثبت شده
        /// </summary>
        /// <returns></returns>
        private int OverLapTime(int duration)
        {
            // The start time is read as an HHmm number, for example "09:15" becomes 915.
            Int16 st = Convert.ToInt16(EditStartTime.Text.Replace(":", ""));

            // end starts at 0, so "end > st" is false for any positive start. end therefore always
            // comes from ShDate.TimePlus(st, duration).
            Int16 end = 0; // یعنی نامعلوم
            end = (Int16)(end > st ? end :
                ShDate.TimePlus(st, duration));

            // Counts hourly requests on this date for CurrentEmpNo that fall within st to end. The
            // request being edited is excluded by its id, or 0 when new.
            int numRows = WorkFlowsDatabase.Instance.Requests.RequestsHourlyIsExist(EditRequestDate.Date, CurrentEmpNo, st, end, CurrentRequest != null ? CurrentRequest.RequestsId : 0).NullTrueCount;

            // Registered requests take precedence; data-file rows are checked only when there are
            // none.
            if (numRows > 0)
                return numRows;

            // Data-file rows around the interval count only when their STATUS is between 1 and 99.
            var rows =
                WorkFlowsDatabase.Instance.DataFile.GetDataByDateAndAroundTime(CurrentEmpNo,EditRequestDate.Date.ToOADate(), st, end);
            return rows.Select("STATUS>0 and STATUS<100").Length;
        }

        /// <summary>
        /// شماره پرسنلی کاربر جاری بر اساس کنترل های تکمیلی
        /// </summary>
        private double CurrentEmpNo
		{
			// Priority order: the group override, then the dropdown selection, then the logged-in
			// user. An empty or unselected dropdown falls back to the user.
			get
			{
				if (_groupEmpNo.HasValue)
					return _groupEmpNo.Value;
				if (EditEmpNo.SelectedIndex < 0 || EditEmpNo.SelectedValue == "")
					return Mc.UserData.EmpNo;
				return Convert.ToDouble(EditEmpNo.SelectedValue);
			}
		}
		

		/// <summary>
		/// در صورت اول وقت بودن,ساعت شروع و پایان برای شیفت روز قابل اعمال اس
		/// </summary>
		private void SetStartTimeShift()
		{
			// Resets to manual entry first: end time shown, start "00:00", punch-times button
			// enabled, messages cleared. Only the checked case changes this.
			EditEndTime.Visible = true;
			lblEndTime_Shift.Visible = true;
			lblErr.Text = "";
			lblEndTime.Text = "";
			EditStartTime.Text = "00:00";

			BtnSowHours.Visible = true;
            EditStartTime.Enabled = true;

		    // An unchecked box leaves the editors in manual mode.
		    if (!chbIsFirstTimeShift.Checked) return;

		    // Only the first returned TimeSpan is used, as the shift start for this employee and
		    // date.
		    TimeSpan[] res =
		        WorkFlowsDatabase.Instance.Users.GetStartTimeAndEndTimeByDate(CurrentEmpNo, EditRequestDate.Date);
		    if (res != null && res.Length > 0)
		    {
		        chbIsFirstTimeShift.Text = "مرخصی اول وقت می باشد , شروع شیفت " + res[0].Hours + ":" + res[0].Minutes;
		        // The start is written as HH:mm, for example 7 h 5 m becomes "07:05". Manual
		        // editing and the punch list are then turned off.
		        EditStartTime.Text = res[0].Hours.ToString("00") + ":" + res[0].Minutes.ToString("00");
		        BtnSowHours.Visible = false;
                EditStartTime.Enabled = false;
		        lblEndTime.Text = string.Empty;
		    }
		    else
		    {
		        // When no shift is found, the start stays "00:00". BtnOk_Click later rejects that
		        // value as an invalid start time.
		        lblErr.Text = "شروع شیفت شما مشخص نمی باشد";
		        lblEndTime.Text = "اگر تردد مورد نظر خروج از سازمان باشد،در سیستم حضور غیاب بعنوان مجوز خروج در نظر گرفته می شود";
		    }
		    // In first-of-shift mode the end time inputs are hidden whether or not a shift was
		    // found.
		    EditEndTime.Visible = false;
		    lblEndTime_Shift.Visible = false;
		}

        #region گروهی
        /// <summary>
        /// بازکردن پاپ آپ ثبت درخواست گروهی
        /// </summary>
        protected void showModalPopupServerOperatorButton_Click(object sender, EventArgs e)
        {
            // The list is rebuilt from the database, and then the employees already held in
            // Mc.SelectEmp are checked again.
            LoadEditGroupEmpNo();
            if (Mc.SelectEmp != null)
                foreach (ListItem li in Mc.SelectEmp)
                {
                    if (li.Selected)
                    {
                        EditGroupEmpNo.Items.FindByValue(li.Value).Selected = true;
                    }
                }
            // Opens the popup from the server side through the ModalPopupExtender.
            programmaticModalPopup.Show();
        }
        /// <summary>
        /// بسته شدن پاپ آپ ثبت درخواست گروهی
        /// ضمنا پرسنل انتخاب شده در لیست کمبوباکس گروهی در شی لیست آیتم پرسنلی باتغییر پراپرتی ایمپک بازگردانده می شود
        /// </summary>
        protected void hideModalPopupViaServer_Click(object sender, EventArgs e)
        {
            // Both the confirm and cancel links use this handler. The existing selection is
            // cleared before the sender is checked, so cancelling also empties it.
            programmaticModalPopup.Hide();
            if (Mc.SelectEmp != null)
                Mc.SelectEmp.Clear();
            LinkButton lbtn = sender as LinkButton;
            // Only BtnGroupOk rebuilds the selection. Checked items are copied as new ListItems
            // and unchecked in the popup list.
            if (lbtn != null && lbtn.ID.Equals(BtnGroupOk.ID)) // اگر شد تابید گروهی
            {
                if (_licEmp == null) _licEmp = new ListItemCollection();
                _licEmp.Clear();
                foreach (ListItem li in EditGroupEmpNo.Items)
                {
                    if (li.Selected)
                    {
                        _licEmp.Add(new ListItem(li.Text, li.Value) { Selected = true });
                        li.Selected = false;
                    }
                }

                Mc.SelectEmp = _licEmp;
                // The tooltip on the group button shows how many employees are selected.
                showModalPopup.ToolTip = "تعداد پرسنل انتخاب شده : " + _licEmp.Count;
            }
        }

        private void LoadEditGroupEmpNo()
        {
            // Uses the same GetPerson source as LoadEditEmpNo.
            EditGroupEmpNo.DataSource =
                WorkFlowsDatabase.Instance.EmployeeManagers.GetPerson(Mc.UserData.EmpNo);
            EditGroupEmpNo.DataValueField = "EMP_NO";
            EditGroupEmpNo.DataTextField = "FullName";
            EditGroupEmpNo.DataBind();

        }
        /// <summary>
        /// ذخیره درخواست به صورت گروهی
        /// </summary>
        private void SaveGroup()
        {
            // Only the shared checks run here. Per-employee checks happen inside the loop through
            // ValidForGroup.
            if (ValidFirstForGroup())
            {
                // کنترل زمان شروع مجوز
                int intStartTime;
                // TryParse is used here, so non-numeric text gives a message instead of an
                // exception.
                if (!int.TryParse(EditStartTime.Text.Replace(":", "").Trim(), out intStartTime) || intStartTime < 1 || intStartTime >= 2400)
                {
                    lblErr.Text = "ساعت شروع را صحیح وارد نمایید";
                    return;
                }

                // کنترل مدت مجوز
                int intDeration;
                if (!int.TryParse(EditDuration.Text.Replace(":", "").Trim(), out intDeration) || intDeration < 1 || intDeration >= 2400)
                {
                    lblErr.Text = "مدت را صحیح وارد نمایید";
                    return;
                }

                TimeSpan durationTS;
                if (!TimeSpan.TryParse(EditDuration.Text, out durationTS) || durationTS.TotalMinutes <= 0)
                {
                    lblErr.Text = "مدت را صحیح وارد نمایید";
                    return;
                }

                TimeSpan startTimeTS;
                if (!TimeSpan.TryParse(EditStartTime.Text, out startTimeTS) || startTimeTS.TotalMinutes <= 0)
                {
                    lblErr.Text = "ساعت شروع را صحیح وارد نمایید";
                    return;
                }


                // کنترل مدت مجوز
				var tmpH = durationTS.Hours;
                tmpH = Convert.ToInt32(tmpH + ZENMEFEN.Tools.UtilitiesTools.ConvertToTowDigitNumber(durationTS.Minutes));
                string strDuration = tmpH.ToString();
                if (Convert.ToInt32(strDuration) <= 0)
                {
                    lblErr.Text = "مدت نمی تواند صفر باشد";
                    return;
                }

                // محاسبه زمان پایان مجوز
                TimeSpan tsEndtime = durationTS.Add(startTimeTS);
                if (tsEndtime.Days > 0)
                {
                    if (tsEndtime.Days == 1)
                        lblEndTime.Text = "روز بعد";
                    else
                    {
                        tmpH = tsEndtime.Days;
                        lblEndTime.Text = tmpH + " روز بعد";
                    }
                }
                else
                    lblEndTime.Text = "";

				tmpH = tsEndtime.Hours;
                int intEndTime = Convert.ToInt32(tmpH + ZENMEFEN.Tools.UtilitiesTools.ConvertToTowDigitNumber(tsEndtime.Minutes));

                // ثبت درخواست
                int i = 0, err = 0, eCountAstaneh = 0;
                // PageMode is tested again here; BtnOk_Click calls SaveGroup only in New mode.
                if (PageMode == PageModeEnum.New)
                {


                    // For each selected employee, _groupEmpNo is set first so that CurrentEmpNo,
                    // and with it the overlap and balance checks, target that person.
                    foreach (ListItem li in Mc.SelectEmp)
                    {
                        var cEmpno = Convert.ToDouble(li.Value);
                        _groupEmpNo = cEmpno;
                        if (ValidForGroup(ref eCountAstaneh)) // اگر در استعلام مرخصی ساعتی مشکلی درخواست نداشت
                        {
                            // Group entries use ActionEnum.Group. A result above 0 counts as
                            // success. A failed check or any other insert result counts as a
                            // failure without stopping the loop.
                            if (this.Mc.RequestInsert(cEmpno, ZENMEFEN.Tools.Tools.ExtensionMethods.CastShort(EditCards.SelectedValue), ActionEnum.Group,
                                    EditRequestDate.Date, Mc.UserData.EmpNo, 5, strDuration, null, Edit_Description.Text,
                                    intStartTime, intEndTime, StatusEnum.Entered, IoStatusEnum.None, null, null, null, null, null, null,
                                    chbIsFirstTimeShift.Checked) > 0)
                                i = i + 1;
                            else
                                err = err + 1;
                        }
                        else
                            err = err + 1;
                    }
                }
                // Reset so that later single-request actions read the dropdown again.
                _groupEmpNo = null;
                // Reports both counts. For example, 3 saved and 1 refused shows both lines, and an
                // empty selection list shows an empty message.
                ShowMessage((i > 0 ? i + " درخواست با موفقیت ثبت شد<br />" : "") + (err > 0 ? err + " درخواست ناموفق ثبت شد." : ""));
            }

        }
        private bool ValidForGroup(ref int errEstehCount)
        {
            bool res = true;
            int iTime;
            // Each failed check adds one to errEstehCount and makes the method return false. An
            // unparsable duration counts as one failure.
            if (int.TryParse(EditDuration.Text.Replace("_", "0").Replace(":", ""), out iTime))
            {
                if (PageMode != PageModeEnum.Edit)
                {
                    // An existing daily leave on that date blocks the employee before the overlap
                    // check runs.
                    if (WorkFlowsDatabase.Instance.MorMam.MamGetDataByEmpNo(EditRequestDate.Date.Date.ToOADate(),
                            EditRequestDate.Date.Date.ToOADate(), CurrentEmpNo).Rows.Count > 0)
                    { 
                        errEstehCount = errEstehCount + 1;
                        res = false;
                    }
                    else if (OverLapTime(iTime) > 0)
                    {
                        errEstehCount = errEstehCount + 1;
                        res = false;
                    }

                    // مونده کنترل نمبای
                }
                // Unlike ValidParam, the balance check here applies to every card type, not only
                // "17".
                if (res)
                {
                    string strEsteh = "";
                    string reasonOutLimit;
                    if (!WorkFlowsDatabase.Instance.MorMam.IsAccessWithReamin(CurrentEmpNo,
                        Convert.ToInt32(iTime),
                        true, ref strEsteh, Mc.Parmfile, out reasonOutLimit))
                    {
                        errEstehCount = errEstehCount + 1;
                        res = false;
                    }
                }

            }
            else
            {
                errEstehCount = errEstehCount + 1;
                res = false;

            }

            return res;
        }
        /// <summary>
        /// اعتبار سنجی مرحله اول ثبت گروهی
        /// </summary>
        /// <returns></returns>
        private bool ValidFirstForGroup()
        {
            bool res = true;

            // Checks only the date, the presence of a start time and the card. Duration is
            // validated in SaveGroup, and a description is not required for group saves.
            if (EditRequestDate.DateSelect == "")
            {
                lblErr.Text = "تاریخ درخواست را وارد نمایید.";
                return false;
            }

            if (EditRequestDate.DateSelect.Length != 10 || !ShDate.IsDateValid(EditRequestDate.DateSelect))
            {
                lblErr.Text = "تاریخ درخواست را درست وارد نمایید.";
                return false;
            }

            

            if (EditStartTime.Text.Replace(":", "").Trim() == "")
            {
                lblErr.Text = "زمان شروع را وارد نمایید.";
                return false;
            }
           
            if (EditCards.SelectedValue == "")
            {
                lblErr.Text = "نوع مجوز را مشخص کنید";
                return false;
            }

            return res;
        }

        #endregion
    }
}
