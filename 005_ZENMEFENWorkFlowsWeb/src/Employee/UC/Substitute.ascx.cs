/*
 * Code-behind for a control that lists, adds and switches on or off an employee's substitute. The
 * employee number in Mc.UserData.EmpNo is the shared key for all of it: the grid's data source,
 * the insert and the active-substitute checks all read it. An admin can change that number by
 * picking a manager, and each later bind then shows that manager's rows. Saving first runs
 * ValidParam, then inserts the record, and for an active record also writes the substitute and
 * date range onto the employee. Searching sets a filter string on the grid and binds it again.
 */
using ZENMEFEN.WorkFlows.SqlDal;
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ZENMEFEN.Tools;

namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public partial class Substitute : BaseUC
    {
        #region Event
        protected void Page_Load(object sender, EventArgs e)
        {
            // Lists and the grid load only on the first request; on postbacks they keep their own
            // state, so user selections are not overwritten.
            if (!IsPostBack)
            {
                LoadEdit_SEmp_No();
                // Only admins see the manager row. Its first selected manager replaces the current
                // user's employee number, so the grid lists that manager's substitutes.
                if (Mc.IsAdmin)
                {
                    LoadEdit_Managers();
                  
                    trManager.Visible = true;
                    double value;
                    // TryParse leaves EmpNo unchanged when the selected value is empty or not
                    // numeric, such as when the managers list has no items.
                    if (double.TryParse(Edit_Managers.SelectedValue,out value))
                    {
                        Mc.UserData.EmpNo = value;
                    }
                }
                else
                {
                    trManager.Visible = false;
                }

                GrdSubstitute.BindDataSource();
            }
        }

        /// <summary>
        /// The grid calls this each time BindDataSource runs. Because it reads EmpNo at that
        /// moment, a change of manager has to come before a rebind.
        /// </summary>
        protected void GrdSubstitute_DataSourceRequested(out DataTable dataSource)
        {
            dataSource = WorkFlowsDatabase.Instance.Substitute.GetAllByManager(Mc.UserData.EmpNo);
        }

        #endregion


        #region private method
        private void LoadEdit_SEmp_No()
        {
            Edit_SEmp_No.DataSource = WorkFlowsDatabase.Instance.Employee.GetData();
            Edit_SEmp_No.DataValueField = "EMP_NO";
            Edit_SEmp_No.DataTextField = "EmpName";
            Edit_SEmp_No.DataBind();
        }

        private void LoadEdit_Managers()
        {
            Edit_Managers.DataSource = WorkFlowsDatabase.Instance.Employee.GetManagersData();
            Edit_Managers.DataValueField = "EMP_NO";
            Edit_Managers.DataTextField = "FullName";
            Edit_Managers.DataBind();
        }
        protected void BtnOk_Click(object sender, EventArgs e)
        {
            // When validation fails, lblErr already holds the reason and nothing is written.
            if (ValidParam())
            {
                var sEmpNo = Convert.ToDouble(Edit_SEmp_No.SelectedValue);
                if (WorkFlowsDatabase.Instance.Substitute.Insert(Mc.UserData.EmpNo,
                    sEmpNo
                    , Edit_S_FDate.Date, Edit_S_TDate.Date, chbAvtive.Checked, Mc.IsAdmin))
                {
                    

                    // An inactive record only needs the insert. An active one must also be copied
                    // onto the employee row, and that second write has its own success check.
                    if (chbAvtive.Checked)
                    {
                        // DateSelect text of the form yyyy-mm-dd goes to SetSEmp as yyyy/mm/dd;
                        // the Date values are used for the insert instead.
                        var result = WorkFlowsDatabase.Instance.Employee.SetSEmp(Mc.UserData.EmpNo, sEmpNo,
                            Edit_S_FDate.DateSelect.Replace("-", "/"),
                            Edit_S_TDate.DateSelect.Replace("-", "/"));

                        ShowMessage(result > 0 ? "با موفقیت ثبت شد" : "اطلاعات ثبت نشد");
                    }
                    else
                    {
                        ShowMessage("با موفقیت ثبت شد");
                    }
                    GrdSubstitute.BindDataSource();
                }
                else
                {
                    ShowMessage("اطلاعات ثبت نشد");
                }

            }
        }

       

        /// <summary>
        /// Checks run in order and stop at the first failure, so lblErr shows one message only. The
        /// database lookup for an existing active substitute runs only after every date check
        /// passes.
        /// </summary>
        private bool ValidParam()
        {
            var flag = true;
            if (Edit_S_FDate.DateSelect == "")
            {
                lblErr.Text = "تاریخ شروع را وارد نمایید";
                flag = false;
            }
            else if (Edit_S_FDate.DateSelect.Length != 10 || !ShDate.IsDateValid(Edit_S_FDate.DateSelect))
            {
                lblErr.Text = "تاریخ شروع را درست وارد نمایید.";
                flag = false;
            }
            else if (Edit_S_TDate.DateSelect == "")
            {
                lblErr.Text = "تاریخ پایان را وارد نمایید";
                flag = false;
            }
            else if (Edit_S_TDate.DateSelect.Length != 10 || !ShDate.IsDateValid(Edit_S_TDate.DateSelect))
            {
                lblErr.Text = "تاریخ پایان را درست وارد نمایید.";
                flag = false;
            }
            else if (ShDate.DifDays(Edit_S_TDate.Date, Edit_S_FDate.Date) + 1 < 1)
            {
                lblErr.Text = "مقدار تاریخ شروع و پایان را صحیح وارد نمایید.";
                flag = false;
            }
            else if (chbAvtive.Checked && WorkFlowsDatabase.Instance.Substitute.IsExistActiveSubstitute(Mc.UserData.EmpNo))
            {
                lblErr.Text = "شما یک جانشین فعال دارید";
                flag = false;
            }
            

            return flag;
        }

        protected void BtnCancel_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/Default.aspx");
        }

        protected void btn_okMSG_Click(object sender, EventArgs e)
        {
            TBL_MSG.Visible = false;
        }

        private void ShowMessage(string str)
        {
            lblConfirm.Text = str;
            TBL_MSG.Visible = true;
        }

        #endregion

       

        /// <summary>
        /// Returns the form to a fresh state: the first item in each list and today's date in both
        /// pickers. The managers list is reset only for admins, because only they see it.
        /// </summary>
        private void ResetEditors()
        {
            if (Mc.IsAdmin)
            {
                Edit_Managers.SelectedIndex = 0;
            }
            Edit_SEmp_No.SelectedIndex = 0;
            Edit_S_FDate.DateSelect = ShDate.CurrentDateStr();
            Edit_S_TDate.DateSelect = ShDate.CurrentDateStr();
            lblErr.Text = "";
        }

        protected void BtnAdd_Click(object sender, EventArgs e)
        {
            // Tags the add button with "Add" and opens the editors for a new record.
            BtnAdd.CommandArgument = "Add";
            SetEnableControl(true);
            ResetEditors();
        }

        private void SetEnableControl(bool isEnable)
        {
            Edit_S_FDate.Enabled = isEnable;
            Edit_S_TDate.Enabled = isEnable;
            Edit_SEmp_No.Enabled = isEnable;
            Edit_Managers.Enabled = isEnable;
        }

        protected void Edit_Managers_SelectedIndexChanged(object sender, EventArgs e)
        {
            Mc.UserData.EmpNo = Convert.ToDouble(Edit_Managers.SelectedValue);
            GrdSubstitute.BindDataSource();
        }


        protected void GrdSubstitute_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // The command argument holds three parts separated by semicolons; the third is the
            // row's current active flag, which is negated to get the requested state. Example:
            // "15;3;False" gives id 15 and isActive true. An argument with fewer than three parts
            // throws.
            if (e.CommandName == "IsActive")
            {
                var split = e.CommandArgument.ToString().Split(';');
                var id = Convert.ToInt32(split[0]);
                var sectionId = Convert.ToInt32(split[1]);
                var isActive = !Convert.ToBoolean(split[2]);

                // Only switching on is blocked by an existing active substitute; switching off
                // always reaches the update.
                if (isActive && WorkFlowsDatabase.Instance.Substitute.IsExistActiveSubstitute(Mc.UserData.EmpNo))
                {
                    ShowMessage("شما یک جانشین فعال دارید");
                    return;
                }
                if (WorkFlowsDatabase.Instance.Substitute.UpdateIsActive(id, isActive))
                {
                    if (isActive)
                    {
                        // Switching on passes the substitute record id to Sections.SetSubstitute.
                        // Switching off clears the employee's substitute with 0 and empty dates.
                        var result = WorkFlowsDatabase.Instance.Sections.SetSubstitute(id);
                        ShowMessage(result > 0 ? "با موفقیت ثبت شد" : "اطلاعات ثبت نشد");
                    }
                    else
                    {
                        var result = WorkFlowsDatabase.Instance.Employee.SetSEmp(Mc.UserData.EmpNo, 0, "", "");
                        ShowMessage(result > 0 ? "با موفقیت ثبت شد" : "اطلاعات ثبت نشد");
                    }
                    GrdSubstitute.BindDataSource();
                   
                }
                else
                {
                    ShowMessage("اطلاعات ثبت نشد");
                }
            }
        }

        protected void BtnSearchUnEmp_Click(object sender, ImageClickEventArgs e)
        {
            // Single quotes are doubled so the number stays inside the quoted like pattern below.
            var empNo = EditEmpNo.Text.Replace("'", "''");
            // Each filled search box adds a bracketed clause, joined by "and"/"AND" only when a
            // clause already exists. The employee number is converted to text so like can match
            // part of it. Example: name empty, number 12 and a family entry give "(
            // Convert(SubstituteEmpNo,'System.String') like '%12%' ) AND (family clause )".
            string filter = string.IsNullOrEmpty(EditEmName.Text) ? "" : "(" + ZENMEFEN.Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmName.Text, "like", "Name", typeof(string)) + " )";
            filter = filter + ((string.IsNullOrEmpty(EditEmpNo.Text)) ? "" : (string.IsNullOrEmpty(filter) ? "( Convert(SubstituteEmpNo,'System.String') like '%" + empNo + "%'" : " and (Convert(SubstituteEmpNo,'System.String') like '%" + empNo + "%'") + " )");
            filter = filter + (string.IsNullOrEmpty(EditEmFamily.Text) ? "" : (string.IsNullOrEmpty(filter) ? "(" + ZENMEFEN.Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmFamily.Text, "like", "FAMILY", typeof(string)) : " AND (" + ZENMEFEN.Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmFamily.Text, "like", "FAMILY", typeof(string))) + " )");

            GrdSubstitute.FilterExpression = filter;
            // The filter is stored both on the grid property and as an attribute before the grid
            // binds again.
            GrdSubstitute.Attributes["FilterExpression"] = filter;
            GrdSubstitute.BindDataSource();
        }
    }
}
