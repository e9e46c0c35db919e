/*
 * Lets an administrator view and edit the limits stored for each manager and section, one row per
 * request type, each with a daily value and a monthly value (the controls whose names end in 0).
 * Choosing a manager refills the section list and then the editors from
 * LimitedManager.GetFreeData. Btn_Save.CommandArgument records whether rows already exist ("1") or
 * not ("0"), so a save knows whether to update or insert. Every save path writes all eleven
 * request types through InsertData or UpdateData, one call per type. Btn_SaveAll and the second
 * manager list apply the current form values to every section of all listed managers or of one
 * manager.
 */
using System;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public partial class LimitManager : AdminBasePage
    {
        #region Events
        /// <summary>
        /// Lists and editors are filled only on the first request. On postbacks the controls keep
        /// their values from view state, so refilling them here would overwrite the user's edits
        /// before the click handlers read them.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                LoadEdit_ManagerNo();
            }
        }

        /// <summary>
        /// Both manager lists are bound to the same table, so the managers query runs once. The
        /// first entry is preselected so that ManagerEmpNo has a value before sections and editors
        /// are filled. Sections must be filled before editors because FillEditors reads SectionNo.
        /// </summary>
        private void LoadEdit_ManagerNo()
        {
            Edit_ManagerNo.DataSource = WorkFlowsDatabase.Instance.Employee.GetManagersData();
            Edit_ManagerNo.DataValueField = "EMP_NO";
            Edit_ManagerNo.DataTextField = "FullName";
            Edit_ManagerNo.DataBind();
            Edit_ManagerNo.SelectedIndex = 0;

            Edit_ManagerNo0.DataSource = Edit_ManagerNo.DataSource;
            Edit_ManagerNo0.DataValueField = "EMP_NO";
            Edit_ManagerNo0.DataTextField = "FullName";
            Edit_ManagerNo0.DataBind();
            Edit_ManagerNo0.SelectedIndex = 0;

            FillEdit_Section();
            FillEditors();
        }

        /// <summary>
        /// Lists the sections of the currently selected manager. When no manager is selected,
        /// ManagerEmpNo is 0 and the query runs with 0.
        /// </summary>
        private void FillEdit_Section()
        {
            Edit_Section.DataSource = WorkFlowsDatabase.Instance.Sections.GetSectionByManager(ManagerEmpNo);
            Edit_Section.DataValueField = "SEC_NO";
            Edit_Section.DataTextField = "SectionInfo";
            Edit_Section.DataBind();
            lblError.Text = "";
        }

        /// <summary>
        /// Loads the limits stored for the selected manager and section. A null table leaves the
        /// editors and Btn_Save.CommandArgument unchanged. An empty table means nothing is stored
        /// yet, so the editors get permissive defaults and the next save inserts.
        /// </summary>
        private void FillEditors()
        {
            var dataTable = WorkFlowsDatabase.Instance.LimitedManager.GetFreeData(ManagerEmpNo, SectionNo);
            if (dataTable == null) return;
            if (dataTable.Rows.Count == 0)
            {
                // Count fields get 999 and checkboxes are ticked. TimeLeave and TimeDuty get
                // 23:59; Overtime and LeaveAddition get 999:59, which passes because those two are
                // validated without the 23-hour cap.
                Edit_DailyLeave.Text = "999";
                Edit_DailyDuty.Text = "999";
                Edit_DailyLeaveOut.Text = "999";
                Edit_ShiftReplace.Text = "999";
                Edit_InOutCorrection.Checked = true;
                Edit_ForgottenInOut.Checked = true;
                Edit_TimeDutyNoReturn.Checked = true;
                Edit_TimeLeave.Text = "23:59";
                Edit_TimeDuty.Text = "23:59";
                Edit_Overtime.Text = "999:59";
                Edit_LeaveAddition.Text = "999:59";
                // "0" marks the pair as having no stored rows, so Btn_Save_Click will choose
                // InsertData.
                Btn_Save.CommandArgument = "0";

                //ماهیانه
                Edit_DailyLeave0.Text = "999";
                // Monthly defaults are plain numbers, including those for the time types, because
                // every monthly field is validated as a whole number.
                Edit_DailyDuty0.Text = "999";
                Edit_TimeLeave0.Text = "999";
                Edit_InOutCorrection0.Checked = true;
                Edit_Overtime0.Text = "999";
                Edit_ShiftReplace0.Text = "999";
                Edit_LeaveAddition0.Text = "999";
                Edit_ForgottenInOut0.Checked = true;
                Edit_TimeDuty0.Text = "999";
                Edit_DailyLeaveOut0.Text = "999";
                Edit_TimeDutyNoReturn0.Checked = true;
            }
            else
            {
                // "1" makes the next Btn_Save_Click update the existing rows.
                Btn_Save.CommandArgument = "1";
                // Each row holds one request type in ActionId, with its daily value in
                // LimitDuration and its monthly value in LimitDurationPerMonth. A type with no row
                // leaves its two editors showing whatever they held before, and unknown ActionIds
                // are ignored.
                foreach (System.Data.DataRow row in dataTable.Rows)
                {
                    switch (System.Convert.ToInt32(row["ActionId"]))
                    {
                        case (int)EnumReqType.Leave:
                            Edit_DailyLeave.Text = row["LimitDuration"].ToString();
                            Edit_DailyLeave0.Text = row["LimitDurationPerMonth"].ToString();
                            break;
                        case (int)EnumReqType.TimeDuty:
                            Edit_DailyDuty.Text = row["LimitDuration"].ToString();
                            Edit_DailyDuty0.Text = row["LimitDurationPerMonth"].ToString();
                            break;
                        case (int)EnumReqType.TimeLeave:
                            // Time values are stored without the colon (see InsertData) and are
                            // passed through ConvertToTimeFormat before display.
                            Edit_TimeLeave.Text = row["LimitDuration"].ToString().ConvertToTimeFormat();
                            Edit_TimeLeave0.Text = row["LimitDurationPerMonth"].ToString();
                            break;
                        case (int)EnumReqType.InOut:
                            // Checkbox types keep their flag in the same two columns that hold
                            // numbers for the other types, read here with Convert.ToBoolean.
                            Edit_InOutCorrection.Checked = System.Convert.ToBoolean(row["LimitDuration"]);
                            Edit_InOutCorrection0.Checked = System.Convert.ToBoolean(row["LimitDurationPerMonth"]);
                            break;
                        case (int)EnumReqType.Overtime:
                            // Unlike TimeLeave and TimeDutyReturn, the stored digits first go
                            // through ConvertToFiveDigitNumber. Hours above 23 are allowed for
                            // this field, so 999:59 is saved as 99959.
                            Edit_Overtime.Text = row["LimitDuration"].ToString().ConvertToFiveDigitNumber().ConvertToTimeFormat();
                            Edit_Overtime0.Text = row["LimitDurationPerMonth"].ToString();
                            break;
                        case (int)EnumReqType.ShiftReplace:
                            Edit_ShiftReplace.Text = row["LimitDuration"].ToString();
                            Edit_ShiftReplace0.Text = row["LimitDurationPerMonth"].ToString();
                            break;
                        case (int)EnumReqType.IncLeave:
                            Edit_LeaveAddition.Text = row["LimitDuration"].ToString().ConvertToFiveDigitNumber().ConvertToTimeFormat();
                            Edit_LeaveAddition0.Text = row["LimitDurationPerMonth"].ToString();
                            break;
                        case (int)EnumReqType.ForgottenInOut:
                            Edit_ForgottenInOut.Checked = System.Convert.ToBoolean(row["LimitDuration"]);
                            Edit_ForgottenInOut0.Checked = System.Convert.ToBoolean(row["LimitDurationPerMonth"]);
                            break;
                        case (int)EnumReqType.TimeDutyReturn:
                            Edit_TimeDuty.Text = row["LimitDuration"].ToString().ConvertToTimeFormat();
                            Edit_TimeDuty0.Text = row["LimitDurationPerMonth"].ToString();
                            break;
                        case (int)EnumReqType.LeaveOut:
                            Edit_DailyLeaveOut.Text = row["LimitDuration"].ToString();
                            Edit_DailyLeaveOut0.Text = row["LimitDurationPerMonth"].ToString();
                            break;
                        case (int)EnumReqType.TimeDutyNoReturn:
                            Edit_TimeDutyNoReturn.Checked = System.Convert.ToBoolean(row["LimitDuration"]);
                            Edit_TimeDutyNoReturn0.Checked = System.Convert.ToBoolean(row["LimitDurationPerMonth"]);
                            break;
                        default:
                            break;
                    }
                }

            }
        }
        #endregion
        #region Properties
        /// <summary>
        /// Returns the selected manager number, or 0 when the list has no selected value. It is a
        /// double because that is the type the data-layer calls here take.
        /// </summary>
        private double ManagerEmpNo
        {
            get
            {
                if (!string.IsNullOrEmpty(Edit_ManagerNo.SelectedValue))
                    return System.Convert.ToDouble(Edit_ManagerNo.SelectedValue);
                return 0;
            }
        }
        /// <summary>
        /// Returns the selected section number, or 0 when none is selected. ValidateEditor rejects
        /// anything below 1.
        /// </summary>
        private int SectionNo
        {
            get
            {
                if (!string.IsNullOrEmpty(Edit_Section.SelectedValue))
                    return System.Convert.ToInt32(Edit_Section.SelectedValue);
                return 0;
            }
        }
        #endregion

        /// <summary>
        /// Sections are refilled before editors because FillEditors reads the newly selected
        /// section.
        /// </summary>
        protected void Edit_ManagerNo_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillEdit_Section();
            lblError.Text = "";
            FillEditors();
        }

        /// <summary>
        /// Validation runs first; on failure, ValidateEditor has already set lblError and focused
        /// the bad field. A CommandArgument other than "0" or "1" saves nothing.
        /// </summary>
        protected void Btn_Save_Click(object sender, EventArgs e)
        {
            if (!ValidateEditor())
            {
                return;
            }
            if (Btn_Save.CommandArgument == "1")
            {
                UpdateData(ManagerEmpNo, SectionNo);
                ShowMessage("با موفقیت ثبت شد!");

            }
            else if (Btn_Save.CommandArgument == "0")
            {
                InsertData(ManagerEmpNo, SectionNo);
                ShowMessage("با موفقیت ثبت شد!");
                // After the insert the pair has rows, so switching to "1" makes a repeated click
                // update rather than insert the same rows again.
                Btn_Save.CommandArgument = "1";
            }
        }

        /// <summary>
        /// Writes one row per request type for the given manager and section, each with its daily
        /// and monthly value. Text values lose the ':' separator and then the '_' mask
        /// placeholders, so "23:59" becomes "2359" and "08:3_" becomes "083". Checkbox types pass
        /// their Checked flags instead.
        /// </summary>
        private void InsertData(double managerNo, int secNo)
        {
            WorkFlowsDatabase.Instance.LimitedManager.Insert(managerNo, secNo, (int)EnumReqType.Leave, Edit_DailyLeave.Text.Replace("_", ""), Edit_DailyLeave0.Text.Replace("_", ""));
            WorkFlowsDatabase.Instance.LimitedManager.Insert(managerNo, secNo, (int)EnumReqType.TimeDuty, Edit_DailyDuty.Text.Replace("_", ""), Edit_DailyDuty0.Text.Replace("_", ""));
            WorkFlowsDatabase.Instance.LimitedManager.Insert(managerNo, secNo, (int)EnumReqType.TimeLeave, Edit_TimeLeave.Text.Replace(":", "").Replace("_", ""), Edit_TimeLeave0.Text.Replace(":", "").Replace("_", ""));
            WorkFlowsDatabase.Instance.LimitedManager.Insert(managerNo, secNo, (int)EnumReqType.InOut, Edit_InOutCorrection.Checked, Edit_InOutCorrection0.Checked);
            WorkFlowsDatabase.Instance.LimitedManager.Insert(managerNo, secNo, (int)EnumReqType.Overtime, Edit_Overtime.Text.Replace(":", "").Replace("_", ""), Edit_Overtime0.Text.Replace(":", "").Replace("_", ""));
            WorkFlowsDatabase.Instance.LimitedManager.Insert(managerNo, secNo, (int)EnumReqType.ShiftReplace, Edit_ShiftReplace.Text.Replace("_", "").Replace("_", ""), Edit_ShiftReplace0.Text.Replace("_", "").Replace("_", ""));
            WorkFlowsDatabase.Instance.LimitedManager.Insert(managerNo, secNo, (int)EnumReqType.IncLeave, Edit_LeaveAddition.Text.Replace(":", "").Replace("_", ""), Edit_LeaveAddition0.Text.Replace(":", "").Replace("_", ""));
            WorkFlowsDatabase.Instance.LimitedManager.Insert(managerNo, secNo, (int)EnumReqType.ForgottenInOut, Edit_ForgottenInOut.Checked, Edit_ForgottenInOut0.Checked);
            WorkFlowsDatabase.Instance.LimitedManager.Insert(managerNo, secNo, (int)EnumReqType.TimeDutyReturn, Edit_TimeDuty.Text.Replace(":", "").Replace("_", ""), Edit_TimeDuty0.Text.Replace(":", "").Replace("_", ""));
            WorkFlowsDatabase.Instance.LimitedManager.Insert(managerNo, secNo, (int)EnumReqType.LeaveOut, Edit_DailyLeaveOut.Text.Replace("_", ""), Edit_DailyLeaveOut0.Text.Replace("_", ""));
            WorkFlowsDatabase.Instance.LimitedManager.Insert(managerNo, secNo, (int)EnumReqType.TimeDutyNoReturn, Edit_TimeDutyNoReturn.Checked, Edit_TimeDutyNoReturn0.Checked);
        }

        /// <summary>
        /// Uses the same values and conversions as InsertData but updates the existing rows for
        /// each type. Keep the two methods in step when a request type is added or changed.
        /// </summary>
        private void UpdateData(double managerNo, int secNo)
        {
            WorkFlowsDatabase.Instance.LimitedManager.Update(managerNo, secNo, (int)EnumReqType.Leave, Edit_DailyLeave.Text.Replace("_", ""), Edit_DailyLeave0.Text.Replace("_", ""));
            WorkFlowsDatabase.Instance.LimitedManager.Update(managerNo, secNo, (int)EnumReqType.TimeDuty, Edit_DailyDuty.Text.Replace("_", ""), Edit_DailyDuty0.Text.Replace("_", ""));
            WorkFlowsDatabase.Instance.LimitedManager.Update(managerNo, secNo, (int)EnumReqType.TimeLeave, Edit_TimeLeave.Text.Replace(":", "").Replace("_", ""), Edit_TimeLeave0.Text.Replace(":", "").Replace("_", ""));
            WorkFlowsDatabase.Instance.LimitedManager.Update(managerNo, secNo, (int)EnumReqType.InOut, Edit_InOutCorrection.Checked, Edit_InOutCorrection0.Checked);
            WorkFlowsDatabase.Instance.LimitedManager.Update(managerNo, secNo, (int)EnumReqType.Overtime, Edit_Overtime.Text.Replace(":", "").Replace("_", ""), Edit_Overtime0.Text.Replace(":", "").Replace("_", ""));
            WorkFlowsDatabase.Instance.LimitedManager.Update(managerNo, secNo, (int)EnumReqType.ShiftReplace, Edit_ShiftReplace.Text.Replace("_", "").Replace("_", ""), Edit_ShiftReplace0.Text.Replace("_", "").Replace("_", ""));
            WorkFlowsDatabase.Instance.LimitedManager.Update(managerNo, secNo, (int)EnumReqType.IncLeave, Edit_LeaveAddition.Text.Replace(":", "").Replace("_", ""), Edit_LeaveAddition0.Text.Replace(":", "").Replace("_", ""));
            WorkFlowsDatabase.Instance.LimitedManager.Update(managerNo, secNo, (int)EnumReqType.ForgottenInOut, Edit_ForgottenInOut.Checked, Edit_ForgottenInOut0.Checked);
            WorkFlowsDatabase.Instance.LimitedManager.Update(managerNo, secNo, (int)EnumReqType.TimeDutyReturn, Edit_TimeDuty.Text.Replace(":", "").Replace("_", ""), Edit_TimeDuty0.Text.Replace(":", "").Replace("_", ""));
            WorkFlowsDatabase.Instance.LimitedManager.Update(managerNo, secNo, (int)EnumReqType.LeaveOut, Edit_DailyLeaveOut.Text.Replace("_", ""), Edit_DailyLeaveOut0.Text.Replace("_", ""));
            WorkFlowsDatabase.Instance.LimitedManager.Update(managerNo, secNo, (int)EnumReqType.TimeDutyNoReturn, Edit_TimeDutyNoReturn.Checked, Edit_TimeDutyNoReturn0.Checked);
        }

        /// <summary>
        /// Returns true when a masked time entry is out of range. Placeholders are dropped and the
        /// text is split at ':' into hour and minute parts. Minutes must be at most 59, and with
        /// is24 the hour must also be at most 23. For example, "23:59" passes, "24:00" fails with
        /// is24, and "999:59" passes when is24 is false.
        /// </summary>
        public static bool TimeNotValid(string time, bool is24 = true)
        {
            try
            {
                time = time.Replace("_", "");
                var timeParts = time.Split(':');
                time = time.Replace(":", "");
                // The digits are checked as one number, so "23:59" is read as 2359.
                if (System.Convert.ToInt32(time) < 0)
                {
                    return true;
                }
                if (System.Convert.ToInt32(timeParts[1]) > 59)
                {
                    return true;
                }
                var hour = System.Convert.ToInt32(timeParts[0]);
                if (is24 && hour > 23)
                {
                    return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Returns true unless the text, with '_' placeholders and '-' signs removed, parses as a
        /// whole number. "12_" is read as 12, and an empty box is invalid.
        /// </summary>
        private static bool NumberNotValid(string day)
        {
            day = day.Replace("_", "").Replace("-", "");
            int num;
            if (!int.TryParse(day, out num))
            {
                return true;
            }
            if (num < 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks the fields in a fixed order and stops at the first failure, so only one message
        /// is shown and focus moves to that field. Daily time fields use TimeNotValid, with the
        /// 24-hour cap only for TimeLeave. Monthly fields and count fields use NumberNotValid. The
        /// section check comes last, so a missing section is reported only after every field
        /// passes.
        /// </summary>
        private bool ValidateEditor()
        {
            var result = true;
            if (NumberNotValid(Edit_DailyLeave.Text))
            {
                result = false;
                lblError.Text = "محدودیت مرخصی روزانه را صحیح وارد نمایید";
                Edit_DailyLeave.Focus();
            }
            else if (NumberNotValid(Edit_DailyLeave0.Text))
            {
                result = false;
                lblError.Text = "محدودیت ماهیانه مرخصی روزانه را صحیح وارد نمایید";
                Edit_DailyLeave0.Focus();
            }
            else if (NumberNotValid(Edit_DailyDuty.Text))
            {
                result = false;
                lblError.Text = "محدودیت ماموریت روزانه را صحیح وارد نمایید";
                Edit_DailyDuty.Focus();
            }
            else if (NumberNotValid(Edit_DailyDuty0.Text))
            {
                result = false;
                lblError.Text = "محدودیت ماهیانه ماموریت روزانه را صحیح وارد نمایید";
                Edit_DailyDuty0.Focus();
            }
            else if (TimeNotValid(Edit_TimeLeave.Text))
            {
                result = false;
                lblError.Text = "محدودیت مرخصی ساعتی را صحیح وارد نمایید";
                Edit_TimeLeave.Focus();
            }
            else if (NumberNotValid(Edit_TimeLeave0.Text))
            {
                result = false;
                lblError.Text = "محدودیت ماهیانه مرخصی ساعتی را صحیح وارد نمایید";
                Edit_TimeLeave0.Focus();
            }
            else if (TimeNotValid(Edit_Overtime.Text, false))
            {
                result = false;
                lblError.Text = "محدودیت اضافه کار را صحیح وارد نمایید";
                Edit_Overtime.Focus();
            }
            else if (NumberNotValid(Edit_Overtime0.Text))
            {
                result = false;
                lblError.Text = "محدودیت ماهیانه اضافه کار را صحیح وارد نمایید";
                Edit_Overtime0.Focus();
            }
            else if (TimeNotValid(Edit_TimeDuty.Text, false))
            {
                result = false;
                lblError.Text = "محدودیت ماموریت ساعتی را صحیح وارد نمایید";
                Edit_TimeDuty.Focus();
            }
            else if (NumberNotValid(Edit_TimeDuty0.Text))
            {
                result = false;
                lblError.Text = "محدودیت ماهیانه ماموریت ساعتی را صحیح وارد نمایید";
                Edit_TimeDuty0.Focus();
            }
            else if (NumberNotValid(Edit_ShiftReplace.Text))
            {
                result = false;
                lblError.Text = "محدودیت جابجایی در شیفت را صحیح وارد نمایید";
                Edit_ShiftReplace.Focus();
            }
            else if (NumberNotValid(Edit_ShiftReplace0.Text))
            {
                result = false;
                lblError.Text = "محدودیت ماهیانه جابجایی در شیفت را صحیح وارد نمایید";
                Edit_ShiftReplace0.Focus();
            }
            else if (TimeNotValid(Edit_LeaveAddition.Text, false))
            {
                result = false;
                lblError.Text = "محدودیت افزایش/کاهش مرخصی را صحیح وارد نمایید";
                Edit_LeaveAddition.Focus();
            }
            else if (NumberNotValid(Edit_LeaveAddition0.Text))
            {
                result = false;
                lblError.Text = "محدودیت ماهیانه افزایش/کاهش مرخصی را صحیح وارد نمایید";
                Edit_LeaveAddition0.Focus();
            }
            else if (SectionNo < 1)
            {
                result = false;
                lblError.Text = "بخش مربوطه را انتخاب نمایید!";
                Edit_Section.Focus();
            }
            return result;
        }

        /// <summary>
        /// Only the editors depend on the section, so the section list is left as it is.
        /// </summary>
        protected void Edit_Section_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillEditors();
        }

        /// <summary>
        /// Copies the form's values to every manager in the first list and every section of each.
        /// Rows are inserted where GetFreeData returns an empty table and updated where it returns
        /// rows; a null result skips that pair. Validation still requires a section to be chosen in
        /// Edit_Section. Btn_Save.CommandArgument is not changed here.
        /// </summary>
        protected void Btn_SaveAll_Click(object sender, EventArgs e)
        {
            if (!ValidateEditor())
            {
                return;
            }
            lblError.Text = "";
            foreach (System.Web.UI.WebControls.ListItem row in Edit_ManagerNo.Items)
            {
                // Item values are the EMP_NO values bound in LoadEdit_ManagerNo.
                var managerEmpNo = System.Convert.ToDouble(row.Value);
                var secData = WorkFlowsDatabase.Instance.Sections.GetSectionByManager(managerEmpNo);
                foreach (System.Data.DataRow secRow in secData.Rows)
                {
                    var secNo = System.Convert.ToInt32(secRow["SEC_NO"]);
                    var managerSecData = WorkFlowsDatabase.Instance.LimitedManager.GetFreeData(managerEmpNo, secNo);
                    if (managerSecData != null)
                    {
                        if (managerSecData.Rows.Count == 0)
                        {
                            InsertData(managerEmpNo, secNo);
                        }
                        else
                        {
                            UpdateData(managerEmpNo, secNo);
                        }
                    }
                }
            }
            ShowMessage("با موفقیت ثبت شد!");
        }

        /// <summary>
        /// Choosing a manager here saves the current form values to every section of that manager
        /// at once. It uses the same insert-or-update rule as Btn_SaveAll but does not call
        /// ValidateEditor. No selection, a value that does not parse, or a number of 0 or less does
        /// nothing.
        /// </summary>
        protected void Edit_ManagerNo0_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Edit_ManagerNo0.SelectedIndex < 0)
            {
                return;
            }
            double managerEmpNo;
            if (!double.TryParse(Edit_ManagerNo0.SelectedValue, out managerEmpNo))
            {
                return;
            }
            if (managerEmpNo <= 0)
            {
                return;
            }
            var secData = WorkFlowsDatabase.Instance.Sections.GetSectionByManager(managerEmpNo);
            foreach (System.Data.DataRow secRow in secData.Rows)
            {
                var secNo = System.Convert.ToInt32(secRow["SEC_NO"]);
                var managerSecData = WorkFlowsDatabase.Instance.LimitedManager.GetFreeData(managerEmpNo, secNo);
                if (managerSecData != null)
                {
                    if (managerSecData.Rows.Count == 0)
                    {
                        InsertData(managerEmpNo, secNo);
                    }
                    else
                    {
                        UpdateData(managerEmpNo, secNo);
                    }
                }
            }
            // The confirmation names the chosen manager by the list item's display text.
            ShowMessage("اطلاعات برای " + Edit_ManagerNo0.SelectedItem.Text + " ثبت شد");
        }
    }
}
