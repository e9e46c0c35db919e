/*
 * Lists base-info rows (a numeric code plus a text value) in a grid and edits them through the
 * form beside it. Selecting a grid row switches the form to edit mode: BtnSave.CommandArgument
 * becomes "Edit", BtnCancel.CommandArgument holds the row's BaseId, and the code box locks.
 * Rebinding the grid, which happens on first load and after each successful save or delete, runs
 * GrdBaseInfo_DataSourceRequested, which puts the form back into insert mode. The mode and the
 * selected id live in button properties, which ASP.NET keeps in view state between postbacks.
 */
using System;
using System.Data;
using System.Web.UI;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public partial class BaseInfo : AdminBasePage
    {
        /// <summary>
        /// Shows err as a browser alert by registering a script under the fixed key "Key", so only
        /// one such block is registered per request.
        /// </summary>
        private void SetErr(string err)
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "Key",
                                                    "alert('" + err + "');", true);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request binds the grid; postbacks rely on view state plus the
            // explicit rebinds after changes.
            if (!IsPostBack)
            {
                GrdBaseInfo.BindDataSource();
            }
        }

        /// <summary>
        /// Besides supplying the table, this resets every form control to insert mode, so each
        /// rebind drops any edit in progress.
        /// </summary>
        protected void GrdBaseInfo_DataSourceRequested(out DataTable dataSource)
        {
            dataSource = WorkFlowsDatabase.Instance.BaseInfo.GetData();

            BtnDelete.Visible = false;
            BtnCancel.Visible = false;
            BtnSave.CommandArgument = "Insert";
            BtnSave.Text = @"ثبت اطلاعات";
            lblErr.Visible = false;
            lblErr.Text = string.Empty;
            // The code is editable only when adding a new row; edit mode locks it.
            EditBaseCode.ReadOnly = false;

            EditBaseValue.Text = string.Empty;
            EditBaseCode.Text = string.Empty;
        }

        protected void GrdBaseInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (GrdBaseInfo.SelectedDataKey != null && GrdBaseInfo.SelectedDataKey.Values != null)
            {
                EditBaseValue.Text = GrdBaseInfo.SelectedDataKey.Values["BaseValue"].ToString();
                EditBaseCode.Text = GrdBaseInfo.SelectedDataKey.Values["BaseCode"].ToString();

                // Keeps the selected BaseId on the cancel button; BtnSave_Click reads it back as
                // the row id for Update.
                BtnCancel.CommandArgument = GrdBaseInfo.SelectedDataKey.Values["BaseId"].ToString();
                EditBaseCode.ReadOnly = true;
            }

            BtnCancel.Visible = true;
            BtnDelete.Visible = true;
            // With "Edit", BtnSave_Click calls Update and skips the duplicate-code check.
            BtnSave.CommandArgument = "Edit";
            BtnSave.Text = @"ثبت تغییرات";
            lblErr.Visible = false;
        }

        protected void BtnDelete_Click(object sender, EventArgs e)
        {
            if (GrdBaseInfo.SelectedDataKey != null && GrdBaseInfo.SelectedDataKey.Values != null)
            {
                var vBaseId = Convert.ToInt32(GrdBaseInfo.SelectedDataKey.Values["BaseId"]);
                var vBaseCode = Convert.ToInt16(GrdBaseInfo.SelectedDataKey.Values["BaseCode"]);

                // Refuses the delete when the code is still used by requests.
                if (WorkFlowsDatabase.Instance.BaseInfo.IsExistInRequest(vBaseCode))
                {
                    lblErr.Visible = true;
                    lblErr.Text = "شما قادر به حذف نمی باشید";
                    return;
                }

                // Delete returns an affected-row count; only a positive count counts as success.
                if (WorkFlowsDatabase.Instance.BaseInfo.Delete(vBaseId) > 0)
                {
                    GrdBaseInfo.BindDataSource();
                }
                else
                {
                    SetErr(@"ناموفق انجام شد");
                }
            }
        }

        protected void BtnSave_Click(object sender, EventArgs e)
        {
            short vBaseCode;
            // Strips the mask characters ":", "-" and "_" before parsing, so "12_" becomes 12;
            // empty text or a value outside -32768..32767 is rejected.
            if (!short.TryParse(EditBaseCode.Text.Replace(":", "").Replace("-", "").Replace("_", ""), out vBaseCode))
            {
                lblErr.Visible = true;
                lblErr.Text = @"!کد وسیله نادرست می باشد";
                return;
            }
            // Checks for a duplicate code only on insert, since an edited row's code is read-only.
            if (BtnSave.CommandArgument != "Edit" && WorkFlowsDatabase.Instance.BaseInfo.IsExist(vBaseCode))
            {
                lblErr.Visible = true;
                lblErr.Text = @"کد وسیله تردد تکراری می باشد";
                return;
            }

            // Edit updates the row whose id is on BtnCancel.CommandArgument; for either branch,
            // any non-negative result, zero included, counts as success.
            if ((BtnSave.CommandArgument == "Edit" ? WorkFlowsDatabase.Instance.BaseInfo.Update(Convert.ToInt32(BtnCancel.CommandArgument), vBaseCode, EditBaseValue.Text) : WorkFlowsDatabase.Instance.BaseInfo.Insert(vBaseCode, EditBaseValue.Text)) >= 0)
            {
                GrdBaseInfo.BindDataSource();
            }
            else
            {
                SetErr(@"ناموفق انجام شد");
            }
        }

        protected void BtnCancel_Click(object sender, EventArgs e)
        {
            EditBaseValue.Text = string.Empty;
            EditBaseCode.Text = string.Empty;

            BtnDelete.Visible = false;
            BtnCancel.Visible = false;
            BtnSave.CommandArgument = "Insert";
            BtnSave.Text = @"ثبت اطلاعات";
            lblErr.Visible = false;
        }

    }
}
