/*
 * Admin editor for user accounts: a grid lists the rows from the users table, and a form inserts,
 * updates or deletes one user. Selecting a grid row copies its USERS_ID into the CommandArgument
 * of BtnOk and BtnDelete and fills the form. BtnOk treats an empty CommandArgument as an insert
 * and any other value as an update. ResetEditor clears both arguments and puts the form back in
 * new-user mode; it runs on first load, after each successful write and on BtnNew. Passwords go
 * through UtilitiesTools.EncryptPassword with the user id before reaching the database.
 */
using System;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.Tools.Component;
using System.Data;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace ZENMEFEN.WorkFlows.Web.Admin.UC
{
    public partial class InsertUsers : BaseUC
    {

        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            // The grid is bound only on the first request; postbacks rely on the grid's own state
            // and rebind only after a search or a write.
            if (!IsPostBack)
            {
                ResetEditor();
                GrdUsers.BindDataSource();
                GrdUsers.SelectedIndex = 0;
            }
        }

        protected void GrdUsers_DataSourceRequested(out DataTable dataSource)
        {
            dataSource = WorkFlowsDatabase.Instance.Users.GetUsers();
        }

        protected void BtnSearchManager_Click(object sender, ImageClickEventArgs e)
        {
            // An empty search box yields an empty filter, which lists all users; otherwise the
            // generated USERS_ID "like" condition is wrapped in parentheses.
            string fileter = (string.IsNullOrEmpty(EditUSERS_ID.Text) ? ""
                                                   : "(" + UtilitiesTools.GetFarsiAlternatesFiletr(EditUSERS_ID.Text, "like", "USERS_ID", typeof(string)) + " )")
                             ;
            GrdUsers.FilterExpression = fileter;
            // The filter is set both as the grid's FilterExpression and as an attribute before
            // rebinding.
            GrdUsers.Attributes["FilterExpression"] = fileter;
            GrdUsers.BindDataSource();
        }

        protected void BtnOk_Click(object sender, EventArgs e)
        {
            if (Validated())
            {
                try
                {
                    bool isSuccess;

                    // An empty CommandArgument means no grid row is selected, so the form holds a
                    // new user.
                    if (string.IsNullOrEmpty(BtnOk.CommandArgument))
                    {
                        // For a new user the password is always encrypted from the text box.
                        // ResetEditor ticks Chb_IsChangePass, so Validated has already required a
                        // non-empty password.
                        string password = UtilitiesTools.EncryptPassword(Edit_USERS_PASSWORD.Text, this.Edit_USERS_ID.Text, 12);

                        isSuccess = WorkFlowsDatabase.Instance.Users.Insert(
                                                                this.Edit_USERS_ID.Text,
                                                                password,
                                                                DateTime.Now,
                                                                Edit_USERS_DEACTIV_DATE.Date) > 0;

                        // The log entry is written whether or not Insert reported any affected
                        // rows.
                        WorkFlowsDatabase.Instance.Log.Insert("ثبت کاربر جدید", this.Page.Request.Url.LocalPath, Mc.UserData.EmpNo,
                                "WF_InsertUsers;ip:" + Request.UserHostAddress + ";host=" + Request.UserHostName);
                    }
                    else
                    {
                        //change pass
                        string password;
                        if (this.Chb_IsChangePass.Checked)
                        { // change password
                            password = UtilitiesTools.EncryptPassword(Edit_USERS_PASSWORD.Text, this.Edit_USERS_ID.Text, 12);
                        }
                        else
                        {
                            // With the checkbox cleared, the existing stored value is read back
                            // and passed unchanged, so Update rewrites the same password.
                            password = GetStoredPassword(this.Edit_USERS_ID.Text);
                        }

                        isSuccess = WorkFlowsDatabase.Instance.Users.Update(
                                                                this.Edit_USERS_ID.Text,
                                                                 password,
                                                                 DateTime.Now,
                                                                 Edit_USERS_DEACTIV_DATE.Date) > 0;

                        WorkFlowsDatabase.Instance.Log.Insert("ویرایش کاربر", this.Page.Request.Url.LocalPath, Mc.UserData.EmpNo,
                                "WF_UpdateUsers;ip:" + Request.UserHostAddress + ";host=" + Request.UserHostName);
                    }
                    // A zero row count with no exception shows no message and leaves the form as
                    // it is.
                    if (isSuccess)
                    {
                        ShowAlert("با موفقیت ثبت شد!");
                        GrdUsers.BindDataSource();
                        ResetEditor();
                    }
                }
                catch
                {
                    // This catch also covers the InvalidOperationException from GetStoredPassword
                    // when the user id is not found.
                    ShowAlert("ثبت نشد!");
                }
            }
        }

        /// <summary>
        /// Scans every user row and compares trimmed ids case-sensitively. It returns the first
        /// match's USERS_PASSWORD or throws InvalidOperationException if none matches.
        /// </summary>
        private static string GetStoredPassword(string userId)
        {
            DataTable users = WorkFlowsDatabase.Instance.Users.GetUsers();
            foreach (DataRow row in users.Rows)
            {
                if (string.Equals(Convert.ToString(row["USERS_ID"]).Trim(), userId.Trim(), StringComparison.Ordinal))
                {
                    return Convert.ToString(row["USERS_PASSWORD"]);
                }
            }
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Checks run in order and only the first failure's message is shown. lblConfirm is not
        /// cleared when validation passes.
        /// </summary>
        private bool Validated()
        {
            bool validate = true;
            if (Edit_USERS_ID.Text == "")
            {
                lblConfirm.Text = "لطفا نام کاربری را وارد نمایید";
                validate = false;
            }
            else if (!Edit_USERS_DEACTIV_DATE.IsValid)
            {
                lblConfirm.Text = "لطفا تاریخ انقضا را وارد نمایید";
                validate = false;
            }
            else if (Chb_IsChangePass.Checked && Edit_USERS_PASSWORD.Text == "")
            {
                lblConfirm.Text = "لطفا رمز عبور را وارد نمایید";
                validate = false;
            }
            return validate;
        }

        protected void GrdUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (GrdUsers.SelectedDataKey != null && GrdUsers.SelectedDataKey.Values != null)
            {
                // Both buttons get the same key: OK switches to update mode, and Delete gets its
                // target.
                BtnOk.CommandArgument = GrdUsers.SelectedDataKey.Values["USERS_ID"].ToString();
                BtnDelete.CommandArgument = GrdUsers.SelectedDataKey.Values["USERS_ID"].ToString();

            }
            // Delete is shown even when no data key was available, in which case its
            // CommandArgument keeps its old value.
            BtnDelete.Visible = true;
            FillEditor();
        }

        private void FillEditor()
        {
            if (GrdUsers.SelectedDataKey != null && GrdUsers.SelectedDataKey.Values != null)
            {
                DateTime deactiveDate = Convert.ToDateTime(GrdUsers.SelectedDataKey.Values["USERS_DEACTIV_DATE"]);
                this.Edit_USERS_DEACTIV_DATE.DateSelect = ShDate.DateToStr(deactiveDate, true);


                Edit_USERS_ID.Text = GrdUsers.SelectedDataKey.Values["USERS_ID"].ToString();

            }
            // The id box is locked in edit mode, and Update takes its id from this box. The
            // password boxes stay disabled until the change-password checkbox is ticked.
            Edit_USERS_ID.Enabled = false;
            Chb_IsChangePass.Checked = false;
            trChangePass.Visible = true;
            this.SetPasswordControl(false);

        }

        protected void BtnNew_Click(object sender, EventArgs e)
        {
            ResetEditor();
        }

        private void ResetEditor()
        {
            Edit_USERS_ID.Text = "";

            this.Edit_USERS_PASSWORD.Text = "";
            this.Edit_USERS_PASSWORD0.Text = "";
            this.Edit_USERS_DEACTIV_DATE.DateSelect = ShDate.CurrentDateStr();
            this.BtnOk.CommandArgument = string.Empty; ;
            BtnDelete.CommandArgument = string.Empty;
            BtnDelete.Visible = false;
            // These two lines are overridden by SetPasswordControl(true) below, so a reset leaves
            // the password boxes enabled.
            Edit_USERS_PASSWORD.Enabled = false;
            Edit_USERS_PASSWORD0.Enabled = false;
            Chb_IsChangePass.Checked = true;
            Edit_USERS_ID.Enabled = true;
            // The change-password row is hidden for new users because a password is always
            // required then.
            trChangePass.Visible = false;
            SetPasswordControl(true);
        }



        protected void Chb_IsChangePass_CheckedChanged(object sender, EventArgs e)
        {
            SetPasswordControl(Chb_IsChangePass.Checked);
        }

        private void SetPasswordControl(bool isEnabled)
        {
            Edit_USERS_PASSWORD.Enabled = isEnabled;
            Edit_USERS_PASSWORD0.Enabled = isEnabled;
        }

        protected void GrdUsers_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Cells 2 and 3 must hold text that Convert.ToDateTime can parse; otherwise
                // binding throws.
                e.Row.Cells[2].Text = ShDate.DateToStr(Convert.ToDateTime(e.Row.Cells[2].Text));
                e.Row.Cells[3].Text = ShDate.DateToStr(Convert.ToDateTime(e.Row.Cells[3].Text));
            }
        }

        protected void BtnDelete_Click(object sender, EventArgs e)
        {
            bool isSuccess = false;
            // With no selected user, nothing is deleted and the failure alert is shown.
            if (!string.IsNullOrEmpty(BtnDelete.CommandArgument))
            {
                isSuccess = WorkFlowsDatabase.Instance.Users.Delete(BtnDelete.CommandArgument) > 0;
            }

            if (isSuccess)
            {
                // Unlike insert and update, deletion is logged only when at least one row was
                // removed.
                WorkFlowsDatabase.Instance.Log.Insert("حذف کاربر", this.Page.Request.Url.LocalPath, Mc.UserData.EmpNo,
                                "WF_DeleteUsers;ip:" + Request.UserHostAddress + ";host=" + Request.UserHostName);
                ShowAlert("با موفقیت ثبت شد!");
                GrdUsers.BindDataSource();
                ResetEditor();
            }
            else
            {
                ShowAlert("ثبت نشد!");
            }
        }

        #endregion



    }
}
