/*
 * Admin page that lists news items in a grid and edits them in a form shown inline. Selecting a
 * row copies its data-key values into the editors, keeps the row's NewsId in
 * BtnCancel.CommandArgument and sets BtnSave.CommandArgument to "Edit"; BtnAdd_Click clears the
 * editors and sets it to "Insert". BtnSave_Click reads that mode and id back to choose Update or
 * Insert. After a successful save or delete the grid is rebound and the form hidden; a failure
 * shows a fixed message through SetErr.
 */
using ZENMEFEN.Tools.Component;
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public partial class ManageNews : AdminBasePage
    { 
        protected void Page_Load(object sender, EventArgs e)
        {
            // The grid is bound only on the first request; later rebinding happens only after a
            // successful save or delete.
            if (!IsPostBack)
                GrdNews.BindDataSource();
        }

        /// <summary>
        /// Called by the grid whenever it needs rows, so every BindDataSource call pulls the news
        /// table again through GetNews.
        /// </summary>
        protected void GrdNews_DataSourceRequested(out DataTable dataSource)
        {
            dataSource = SqlDal.WorkFlowsDatabase.Instance.News.GetNews();
        }

        protected void GrdNews_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every key read below (Lead, News, StartDate, EndDate, IsActive, NewsId) has to be
            // among the grid's data keys.
            if (GrdNews.SelectedDataKey != null && GrdNews.SelectedDataKey.Values != null)
            {
                EditLead.Text = GrdNews.SelectedDataKey.Values["Lead"].ToString();
                EditNewsValue.Text = GrdNews.SelectedDataKey.Values["News"].ToString();
                // The stored DateTime is turned into the date picker's string form with
                // ShDate.DateToStr before it is assigned to DateSelect.
                DateTime dt = Convert.ToDateTime(GrdNews.SelectedDataKey.Values["StartDate"]);
                EditStartDate.DateSelect = ZENMEFEN.Tools.ShDate.DateToStr(dt);
                dt = Convert.ToDateTime(GrdNews.SelectedDataKey.Values["EndDate"]);
                EditEndDate.DateSelect = ZENMEFEN.Tools.ShDate.DateToStr(dt);
                EditIsActive.Checked = Convert.ToBoolean(GrdNews.SelectedDataKey.Values["IsActive"]);
                // The selected id is parked on the cancel button because BtnSave_Click reads it
                // from there in edit mode.
                BtnCancel.CommandArgument = GrdNews.SelectedDataKey.Values["NewsId"].ToString();
            }
            BtnDelete.Visible = true;
            tblInsertData.Visible = true;
            // This mode flag is what BtnSave_Click checks to pick Update over Insert.
            BtnSave.CommandArgument = "Edit";
            BtnSave.Text = "ثبت تغییرات";
            lblErr.Visible = false;
        }

        protected void BtnAdd_Click(object sender, ImageClickEventArgs e)
        {
            tblInsertData.Visible = true;
            BtnDelete.Visible = false;
            BtnSave.CommandArgument = "Insert";
            BtnSave.Text = "    ثبت    ";
            lblErr.Visible = false;
            // Clearing the editors also empties BtnCancel.CommandArgument, so no id from an
            // earlier edit carries into an insert.
            ResetEditors();
        }

        protected void BtnDelete_Click(object sender, EventArgs e)
        {
            if (GrdNews.SelectedDataKey != null)
            {
                if (GrdNews.SelectedDataKey.Values == null) return;
                int NewsId = Convert.ToInt32(GrdNews.SelectedDataKey.Values["NewsId"]);
                // Delete reports success as a bool: true rebinds the grid and hides the form,
                // false leaves the form open and shows the message.
                if (SqlDal.WorkFlowsDatabase.Instance.News.Delete(NewsId))
                {
                    GrdNews.BindDataSource();
                    tblInsertData.Visible = false;
                }
                else
                {
                    SetErr("ناموفق انجام شد");
                }
            }
        }
        protected void BtnSave_Click(object sender, EventArgs e)
        {
            bool ok;
            // Any argument other than exactly "Edit", including an empty one, takes the insert
            // path.
            if (BtnSave.CommandArgument == "Edit")
            {
                int id;
                // TryParse leaves id at 0 when the stored argument is empty or not numeric.
                int.TryParse(BtnCancel.CommandArgument,out id);
                // Single quotes in the news body become double quotes before storing (it's becomes
                // it"s); the lead text is passed unchanged.
                ok = SqlDal.WorkFlowsDatabase.Instance.News.Update(id,EditLead.Text, EditNewsValue.Text.Replace("'", "\""), EditStartDate.Date, EditEndDate.Date, EditIsActive.Checked);
            }
            else
            {
                ok = SqlDal.WorkFlowsDatabase.Instance.News.Insert(EditLead.Text, EditNewsValue.Text.Replace("'", "\""), EditStartDate.Date, EditEndDate.Date, EditIsActive.Checked);
            }
            if (ok)
            {
                GrdNews.BindDataSource();
                tblInsertData.Visible = false;
            }
            else
            {
                SetErr("ناموفق انجام شد");
            }
        }
        protected void BtnCancel_Click(object sender, EventArgs e)
        {
            tblInsertData.Visible = false;
        }

        private void ResetEditors()
        {
            BtnCancel.CommandArgument = "";
            EditLead.Text = "";
            EditNewsValue.Text = "";
            // Both dates default to the current date string from ShDate, so a new item starts and
            // ends on today.
            EditStartDate.DateSelect = Tools.ShDate.CurrentDateStr();
            EditEndDate.DateSelect = Tools.ShDate.CurrentDateStr();
            EditIsActive.Checked = false;
        }

        /// <summary>
        /// The label stays visible until SelectedIndexChanged or BtnAdd_Click hides it again.
        /// </summary>
        private void SetErr(string err)
        {
            lblErr.Visible = true;
            lblErr.Text = err;
        
        }
    }
}
