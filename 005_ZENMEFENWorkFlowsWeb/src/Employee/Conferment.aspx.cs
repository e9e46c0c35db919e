/*
 * Lets the owner number in Mc.UserData.EmpNo (for admins, the manager picked in Edit_Managers)
 * assign an action on one of its sections to another employee for a date range, with a permit
 * value that must stay within the owner's limits. On first load the dropdowns are filled, the
 * editor is locked and the grid is bound; each bind goes through
 * GrdConferment_DataSourceRequested, which also copies the first row into the editor.
 * BtnOk.CommandArgument carries the mode between postbacks: BtnAdd_Click sets "Add", selecting a
 * grid row sets "Edit", and BtnOk_Click saves by that mode and then clears it. SetPermitEditor and
 * IsNotPermit shape the value input and check limits during loading, selection and saving.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using AjaxControlToolkit;
using ZENMEFEN.Tools;
using ZENMEFEN.Tools.Component;
using ZENMEFEN.Tools.Tools;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.WorkFlows.Web.UC;
using WorkFlowLdm = ZENMEFEN.WorkFlows.SqlDal.WorkFlowsDatabase;

namespace ZENMEFEN.WorkFlows.Web.Employee
{
	public class Conferment : EmployeeBasePage
	{
		private MainCls _mc;
		protected HtmlTableRow trManager;
		protected DropDownList Edit_Managers;
		protected DropDownList Edit_Emp_No;
		protected DropDownList EditActions;
		protected DatePicker Edit_FDate;
		protected DatePicker Edit_TDate;
		protected Label lblPermit;
		protected CheckBox Edit_PermitValueBool;
		protected TextBox Edit_PermitValue;
		protected MaskedEditExtender Edit_PermitValue_MaskedEditExtender;
		protected DropDownList EditSections;
		protected Label lblErr;
		protected Button BtnOk;
		protected Button BtnAddRequest;
		protected HtmlTable tblsearch;
		protected TextBox EditEmNo;
		protected TextBox EditEmFamily;
		protected TextBox EditEmName;
		protected TextBox EditSection;
		protected ImageButton BtnSearchEmp;
		protected GridViewEx GrdConferment;
		/// <summary>
		/// Created on first access, so each page instance gets its own MainCls unless one is
		/// assigned through the setter.
		/// </summary>
		public MainCls Mc
		{
			get
			{
				if (_mc == null) 
				{
					_mc = new MainCls();
				}
				return _mc;
			}
			set
			{
				_mc = value;
			}
		}
		protected void Page_Load(object sender, EventArgs e)
		{
			if (!IsPostBack)
			{
				LoadEdit_Emp_No();
				LoadEditActions();
				// With an empty mode BtnOk_Click neither inserts nor updates until Add or a grid
				// selection sets one.
				BtnOk.CommandArgument = "";
				if (Mc.IsAdmin)
				{
					LoadEdit_Managers();
					trManager.Visible = true;
					// The grid, sections and limit checks all read Mc.UserData.EmpNo, so from here
					// they use the first manager in the freshly bound list.
					Mc.UserData.EmpNo = Convert.ToDouble(Edit_Managers.SelectedValue);
				}
				else
				{
					trManager.Visible = false;
				}
				SetEnableControl(false, false);
				// Sections must be loaded before SetPermitEditor, which runs the limit check only
				// when a section value parses as an int.
				LoadEditSection();
				SetPermitEditor("0");
				GrdConferment.BindDataSource();
			}
		}
		/// <summary>
		/// Runs on every BindDataSource call. A null or empty result hides the search table and
		/// leaves the editor as it was; otherwise the first row prefills the editor, which is then
		/// locked again.
		/// </summary>
		protected void GrdConferment_DataSourceRequested(out DataTable dataSource)
		{
			dataSource = WorkFlowLdm.Instance.Conferment.GetConferment(Mc.UserData.EmpNo);
			if (dataSource == null || dataSource.Rows.Count < 1) 
			{
				tblsearch.Visible = false;
				return;
			}
			var currentActionId = dataSource.Rows[0]["ActionID"].ToString();
			var currentSecNo = dataSource.Rows[0]["SEC_NO"].ToString();
			var currentEmpNo = dataSource.Rows[0]["EMP_NO"].ToString();
			var permitValue = dataSource.Rows[0]["PermitValue"].ToString();
			var startDate = dataSource.Rows[0]["StartDate"].ToString();
			var endDate = dataSource.Rows[0]["EndDate"].ToString();
			ControlBind(currentActionId, currentSecNo, currentEmpNo, permitValue, startDate, endDate);
			SetEnableControl(false, false);
		}
		protected void BtnRefresh_Click(object sender, ImageClickEventArgs e)
		{
			GrdConferment.BindDataSource();
		}
		protected void BtnSearchEmp_Click(object sender, ImageClickEventArgs e)
		{
			// Single quotes in the employee number are doubled so the text stays inside the quoted
			// like pattern.
			var empNoText = EditEmNo.Text.Replace("'", "''");
			var searchExpression = string.IsNullOrEmpty(EditEmName.Text) ? "" : "(" + UtilitiesTools.GetFarsiAlternatesFiletr(EditEmName.Text, "like", "Name", typeof(string)) + " )";
			// Each non-empty field adds one parenthesised clause, joined with and when a clause
			// already exists. Example: only EditEmNo = 12 gives ( Convert(Emp_No,'System.String')
			// like '%12%' ), matching 12, 120 or 312.
			searchExpression += string.IsNullOrEmpty(EditEmNo.Text) ? "" : (string.IsNullOrEmpty(searchExpression) ? "( Convert(Emp_No,'System.String') like '%" + empNoText + "%'" : " and (Convert(Emp_No,'System.String') like '%" + empNoText + "%'") + " )";
			searchExpression += string.IsNullOrEmpty(EditEmFamily.Text) ? "" : (string.IsNullOrEmpty(searchExpression) ? "(" + UtilitiesTools.GetFarsiAlternatesFiletr(EditEmFamily.Text, "like", "FAMILY", typeof(string)) : " AND (" + UtilitiesTools.GetFarsiAlternatesFiletr(EditEmFamily.Text, "like", "FAMILY", typeof(string))) + " )";
			searchExpression += string.IsNullOrEmpty(EditSection.Text) ? "" : (string.IsNullOrEmpty(searchExpression) ? "(" + UtilitiesTools.GetFarsiAlternatesFiletr(EditSection.Text, "like", "TITLE", typeof(string)) : " AND (" + UtilitiesTools.GetFarsiAlternatesFiletr(EditSection.Text, "like", "TITLE", typeof(string))) + " )";
			GrdConferment.FilterExpression = searchExpression;
			GrdConferment.Attributes["FilterExpression"] = searchExpression;
			GrdConferment.BindDataSource();
		}
		/// <summary>
		/// The label and confirmation prompt of BtnIsDelete depend on the row's IsDelete flag, so
		/// one button serves both states of the flag.
		/// </summary>
		protected void GrdConferment_RowDataBound(object sender, GridViewRowEventArgs e)
		{
			if (e.Row.RowType == DataControlRowType.DataRow)
			{
				var btnIsDelete = (Button) e.Row.FindControl("BtnIsDelete");
				var row = e.Row.DataItem as DataRowView;
				if (row != null && Convert.ToBoolean(row["IsDelete"]))
				{
					btnIsDelete.Text = @"فعال شود";
					btnIsDelete.Attributes.Add("onclick", "javascript:return confirm('آیا با عدم ابطال موافقید؟');");
				}
				else
				{
					btnIsDelete.Attributes.Add("onclick", "javascript:return confirm('آیا با ابطال موافقید؟');");
					btnIsDelete.Text = @"ابطال شود";
				}
			}
		}
		protected void EditActions_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetPermitEditor("0");
		}
		protected void BtnAdd_Click(object sender, EventArgs e)
		{
			BtnOk.CommandArgument = "Add";
			Edit_FDate.DateSelect = ShDate.CurrentDateStr();
			Edit_TDate.DateSelect = ShDate.CurrentDateStr();
			Edit_Emp_No.SelectedIndex = 0;
			EditActions.SelectedIndex = 0;
			lblErr.Text = "";
			SetEnableControl(true, true);
		}
		/// <summary>
		/// CommandArgument is split on ';' as employee number, section, action, an unread fourth
		/// field, and a boolean; fewer than five fields throws at the fifth index.
		/// </summary>
		protected void GrdConferment_RowCommand(object sender, GridViewCommandEventArgs e)
		{
			if (e.CommandName == "IsDelete")
			{
				lblErr.Text = "";
				var arg = e.CommandArgument.ToString().Split(';');
				var empNo = Convert.ToDouble(arg[0]);
				var secNo = Convert.ToInt32(arg[1]);
				var actionId = Convert.ToInt32(arg[2]);
				var currentEmpNo = Mc.UserData.EmpNo;
				var isDeleting = Convert.ToBoolean(arg[4]);
				// When the flag is true, GetExist is checked for the same owner, action and
				// section, and an existing row stops the command with a message naming its
				// employee number.
				if (isDeleting)
				{
					var existsRow = WorkFlowLdm.Instance.Conferment.GetExist(currentEmpNo, actionId, secNo);
					if (existsRow != null)
					{
						lblErr.Text = "عملکرد انتخاب شده، قبلا به شماره پرسنلی " + existsRow["EMP_NO"] + " تفویض شده است";
						return;
					}
				}
				// The grid rebinds only when Delete reports success; otherwise lblErr stays empty.
				if (WorkFlowLdm.Instance.Conferment.Delete(currentEmpNo, empNo, secNo, actionId))
				{
					GrdConferment.BindDataSource();
				}
			}
		}
		/// <summary>
		/// Switching manager changes the owner number read everywhere else, so sections, the value
		/// editor and the grid are rebuilt in that order.
		/// </summary>
		protected void Edit_Managers_SelectedIndexChanged(object sender, EventArgs e)
		{
			Mc.UserData.EmpNo = Convert.ToDouble(Edit_Managers.SelectedValue);
			LoadEditSection();
			SetPermitEditor("0");
			GrdConferment.BindDataSource();
		}
		protected void BtnOk_Click(object sender, EventArgs e)
		{
			var result = false;
			if (ValidParam())
			{
				var empNo = Convert.ToDouble(Edit_Emp_No.SelectedValue);
				var secNo = Convert.ToInt32(EditSections.SelectedValue);
				var actionId = Convert.ToInt32(EditActions.SelectedValue);
				int permitValue;
				// SetPermitEditor makes the checkbox visible only for flag-type actions, so its
				// visibility tells which input holds the value.
				if (Edit_PermitValueBool.Visible)
				{
					permitValue = Edit_PermitValueBool.Checked ? 1 : 0;
				}
				else
				{
					if (Edit_PermitValue.Text.Replace("-", "") == "")
					{
						SetPermitEditor("0");
						lblErr.Text = "مقدار را مشخص کنید";
						return;
					}
					// Mask prompt underscores and the time colon are removed before parsing: 01:30
					// becomes 130, 045 becomes 45.
					permitValue = Convert.ToInt32(Edit_PermitValue.Text.Replace("_", "").Replace(":", ""));
				}
				if (IsNotPermit(secNo, actionId, permitValue))
				{
					lblErr.Text = "مجاز به تفویض اختیار به نمی باشید(محدودیت سقف)";
					return;
				}
				// Add refuses a second row for the same owner, action and section, naming the
				// employee number that already holds it.
				if (BtnOk.CommandArgument.Equals("Add"))
				{
					var existsRow = WorkFlowLdm.Instance.Conferment.GetExist(Mc.UserData.EmpNo, actionId, secNo);
					if (existsRow != null)
					{
						SetPermitEditor("0");
						lblErr.Text = "عملکرد " + EditActions.SelectedItem.Text + " ، قبلا به شماره پرسنلی " + existsRow["EMP_NO"] + " تفویض شده است";
						return;
					}
					result = WorkFlowLdm.Instance.Conferment.Insert(Mc.UserData.EmpNo, empNo, secNo, actionId, permitValue, Edit_FDate.Date, Edit_TDate.Date);
				}
				else if (BtnOk.CommandArgument.Equals("Edit") && GrdConferment.SelectedDataKey != null)
				{
					// Edit needs a selected grid row; the update receives the end date one day
					// later than shown.
					result = WorkFlowLdm.Instance.Conferment.UpdatePermitValue(Mc.UserData.EmpNo, empNo, secNo, actionId, permitValue, Edit_FDate.Date, Edit_TDate.Date.AddDays(1));
				}
			}
			else
			{
				SetPermitEditor("0");
			}
			// The early returns above skip the generic failure text, so their own message stays
			// visible; success rebinds, clears the mode and locks the editor.
			if (result)
			{
				GrdConferment.BindDataSource();
				BtnOk.CommandArgument = "";
				SetEnableControl(false, false);
			}
			else lblErr.Text = @"عملیات انجام نشد.مشکل در ثبت اطلاعات";
		}
		/// <summary>
		/// Sections come from Substitute.GetSubstitute for the current owner number, showing TITLE
		/// with SEC_NO as value.
		/// </summary>
		private void LoadEditSection()
		{
			EditSections.DataSource = WorkFlowLdm.Instance.Substitute.GetSubstitute(Mc.UserData.EmpNo);
			EditSections.DataTextField = "TITLE";
			EditSections.DataValueField = "SEC_NO";
			EditSections.DataBind();
		}
		private void LoadEditActions()
		{
			EditActions.DataSource = WorkFlowLdm.Instance.Action.GetActiveAction();
			EditActions.DataValueField = "ActionId";
			EditActions.DataTextField = "Fdesc";
			EditActions.DataBind();
		}

		private void LoadEdit_Emp_No()
		{
			// Target employees come from the same GetManagersData list used for Edit_Managers.
			Edit_Emp_No.DataSource = WorkFlowLdm.Instance.Employee.GetManagersData();
			Edit_Emp_No.DataValueField = "EMP_NO";
			Edit_Emp_No.DataTextField = "FullName";
			Edit_Emp_No.DataBind();
		}

		private void LoadEdit_Managers()
		{
			Edit_Managers.DataSource = WorkFlowLdm.Instance.Employee.GetManagersData();
			Edit_Managers.DataValueField = "EMP_NO";
			Edit_Managers.DataTextField = "FullName";
			Edit_Managers.DataBind();
		}
		/// <summary>
		/// Loads the owner's limit row for the section, writes the limit into lblPermit, and
		/// returns true when the value exceeds the limit or the limit is 0. Example for action 1
		/// with LimitDailyLeave 5: value 7 gives true, 3 gives false; with a limit of 0 every value
		/// gives true. Actions 4, 8 and 12 test only a flag; unlisted ids return false and leave
		/// lblPermit unchanged.
		/// </summary>
		private bool IsNotPermit(int secNo, int actioId, int permitValue)
		{
			var limitedManagerRow = WorkFlowLdm.Instance.LimitedManager.GetData(Mc.UserData.EmpNo, secNo);
			switch (actioId)
			{
				case 1:
					lblPermit.Text = $"مقدار ({limitedManagerRow.LimitDailyLeave}):";
					return (limitedManagerRow.LimitDailyLeave < permitValue) || (limitedManagerRow.LimitDailyLeave == 0);
				case 2:
					lblPermit.Text = $"مقدار ({limitedManagerRow.LimitDailyDuty}):";
					return (limitedManagerRow.LimitDailyDuty < permitValue) || (limitedManagerRow.LimitDailyDuty == 0);
				case 3:
					// Time limits are shown through ConvertToTimeFormat but compared as plain
					// integers with the value parsed from the masked text.
					lblPermit.Text = $"مقدار ({UtilitiesTools.ConvertToTimeFormat(limitedManagerRow.LimitTimeLeave.ToString())}):";
					return (limitedManagerRow.LimitTimeLeave < permitValue) || (limitedManagerRow.LimitTimeLeave == 0);
				case 4:
					lblPermit.Text = $"مقدار ({(limitedManagerRow.LimitInOutCorrection ? "دارد" : "ندارد")}):";
					return !limitedManagerRow.LimitInOutCorrection;
				case 5:
					lblPermit.Text = $"مقدار ({UtilitiesTools.ConvertToTimeFormat(limitedManagerRow.LimitOverTime.ToString())}):";
					return (limitedManagerRow.LimitOverTime < permitValue) || (limitedManagerRow.LimitOverTime == 0);
				case 6:
					lblPermit.Text = $"مقدار ({limitedManagerRow.LimitShiftReplace}):";
					return (limitedManagerRow.LimitShiftReplace < permitValue) || (limitedManagerRow.LimitShiftReplace == 0);
				case 7:
					lblPermit.Text = $"مقدار ({UtilitiesTools.ConvertToTimeFormat(limitedManagerRow.LimitLeaveAddition.ToString())}):";
					return (limitedManagerRow.LimitLeaveAddition < permitValue) || (limitedManagerRow.LimitLeaveAddition == 0);
				case 8:
					lblPermit.Text = $"مقدار ({(limitedManagerRow.LimitForgottenInOut ? "دارد" : "ندارد")}):";
					return !limitedManagerRow.LimitForgottenInOut;
				case 9:
					lblPermit.Text = $"مقدار ({UtilitiesTools.ConvertToTimeFormat(limitedManagerRow.LimitTimeDuty.ToString())}):";
					return (limitedManagerRow.LimitTimeDuty < permitValue) || (limitedManagerRow.LimitTimeDuty == 0);
				case 12:
					lblPermit.Text = $"مقدار ({(limitedManagerRow.LimitTimeDutyNoReturn ? "دارد" : "ندارد")}):";
					return !limitedManagerRow.LimitTimeDutyNoReturn;
				default:
					return false;
			}
		}
		/// <summary>
		/// Checks run in order and stop at the first failure, whose message is left in lblErr.
		/// </summary>
		private bool ValidParam()
		{
			lblErr.Text = "";
			var isValidParam = true;
			if (Edit_FDate.DateSelect == "")
			{
				lblErr.Text = "تاریخ شروع را وارد نمایید";
				isValidParam = false;
			}
			else if (((Edit_FDate.DateSelect.Length != 10) || (!ShDate.IsDateValid(Edit_FDate.DateSelect))))
			{
				lblErr.Text = "تاریخ شروع را درست وارد نمایید.";
				isValidParam = false;
			}
			else if (Edit_TDate.DateSelect == "")
			{
				lblErr.Text = "تاریخ پایان را وارد نمایید";
				isValidParam = false;
			}
			else if (((Edit_TDate.DateSelect.Length != 10) || (!ShDate.IsDateValid(Edit_TDate.DateSelect))))
			{
				lblErr.Text = "تاریخ پایان را درست وارد نمایید.";
				isValidParam = false;
			}
			else if (ShDate.DifDays(Edit_TDate.Date, Edit_FDate.Date) + 1 < 1)
			{
				lblErr.Text = "مقدار تاریخ شروع و پایان را صحیح وارد نمایید.";
				isValidParam = false;
			}
			else if (EditActions.SelectedValue == "")
			{
				lblErr.Text = "نوع مجوز را مشخص کنید";
				isValidParam = false;
			}
			else if (EditSections.SelectedValue == "")
			{
				lblErr.Text = "نوع بخش را مشخص کنید";
				isValidParam = false;
			}
			return isValidParam;
		}
		/// <summary>
		/// Resets the value input for the selected action and shows permitValue in it, which must
		/// parse as an integer; with no action selected only lblErr is cleared.
		/// </summary>
		private void SetPermitEditor(string permitValue)
		{
			lblErr.Text = string.Empty;
			if (!string.IsNullOrEmpty(EditActions.SelectedValue))
			{
				var actionId = Convert.ToInt32(EditActions.SelectedValue);
				Edit_PermitValueBool.Visible = false;
				Edit_PermitValue.Visible = true;
				Edit_PermitValueBool.Checked = false;
				int secNo;
				// The limit check runs only when a section is selected; a failure disables both
				// inputs and sets the limit message.
				if (int.TryParse(EditSections.SelectedValue, out secNo))
				{
					if (IsNotPermit(secNo, actionId, Convert.ToInt32(permitValue)))
					{
						lblErr.Text = "مجاز به تفویض اختیار به نمی باشید(محدودیت سقف)";
						Edit_PermitValue.Enabled = false;
						Edit_PermitValueBool.Enabled = false;
					}
				}
				// Actions 1 and 2 take a three-digit count, 3, 5, 7 and 9 a time in 99:99 form;
				// other ids keep the previous mask and text.
				switch (actionId)
				{
					case 1:
					case 2:
						Edit_PermitValue_MaskedEditExtender.Mask = "999";
						Edit_PermitValue_MaskedEditExtender.MaskType = AjaxControlToolkit.MaskedEditType.Number;
						Edit_PermitValue.Text = UtilitiesTools.ConvertToThreeDigitNumber(permitValue);
						break;
					case 3:
					case 5:
					case 7:
					case 9:
						Edit_PermitValue_MaskedEditExtender.Mask = "99:99";
						Edit_PermitValue_MaskedEditExtender.MaskType = AjaxControlToolkit.MaskedEditType.Time;
						Edit_PermitValue.Text = UtilitiesTools.ConvertToTimeFormat(permitValue);
						break;
					case 4:
					case 8:
				{
					// The checkbox replaces the text box here; any non-zero permitValue checks it,
					// so 1 gives checked and 0 unchecked.
					Edit_PermitValueBool.Visible = true;
					Edit_PermitValue.Visible = false;
					Edit_PermitValue.Text = "000";
					Edit_PermitValueBool.Checked = Convert.ToBoolean(Convert.ToInt16(permitValue));
				}
						break;
				}
			}
		}
		/// <summary>
		/// The grid's data keys must include these six fields. The row fills the editor, mode
		/// becomes Edit, and only the value input is unlocked.
		/// </summary>
		protected void GrdConferment_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (GrdConferment.SelectedDataKey != null)
			{
				var actionId = GrdConferment.SelectedDataKey["ActionID"].ToString();
				var secNo = GrdConferment.SelectedDataKey["SEC_NO"].ToString();
				var empNo = GrdConferment.SelectedDataKey["EMP_NO"].ToString();
				var permitValue = GrdConferment.SelectedDataKey["PermitValue"].ToString();
				var startDate = GrdConferment.SelectedDataKey["StartDate"].ToString();
				var endDate = GrdConferment.SelectedDataKey["EndDate"].ToString();
				ControlBind(actionId, secNo, empNo, permitValue, startDate, endDate);
				BtnOk.CommandArgument = "Edit";
				SetEnableControl(false, true);
			}
		}
		/// <summary>
		/// A missing value makes FindByValue return null and IndexOf return -1, which clears that
		/// list's selection. The lists are set before SetPermitEditor because it reads the selected
		/// action and section.
		/// </summary>
		private void ControlBind(string actionId, string secNo, string empNo, string permitValue, string startDate, string endDate)
		{
			Edit_FDate.DateSelect = startDate;
			Edit_TDate.DateSelect = endDate;
			Edit_Emp_No.SelectedIndex = Edit_Emp_No.Items.IndexOf(Edit_Emp_No.Items.FindByValue(empNo));
			EditActions.SelectedIndex = EditActions.Items.IndexOf(EditActions.Items.FindByValue(actionId));
			EditSections.SelectedIndex = EditSections.Items.IndexOf(EditSections.Items.FindByValue(secNo));
			SetPermitEditor(permitValue);
			lblErr.Text = "";
		}
		/// <summary>
		/// The value input has its own flag so edit mode can unlock it alone; the checkbox is left
		/// unchanged here.
		/// </summary>
		private void SetEnableControl(bool isEnable, bool IsEnablePermitValue)
		{
			Edit_FDate.Enabled = isEnable;
			Edit_TDate.Enabled = isEnable;
			Edit_Emp_No.Enabled = isEnable;
			EditActions.Enabled = isEnable;
			EditSections.Enabled = isEnable;
			Edit_PermitValue.Enabled = IsEnablePermitValue;
		}
	}
}
