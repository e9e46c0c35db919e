using System;
using System.Data;
using System.Web.UI;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.Web.UC;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public partial class AccessTimeGroup : AdminBasePage
    {
        #region Event Method
        /// <summary>
        /// Sets the error.
        /// </summary>
        /// <param name="err">The err.</param>
        private void SetErr(string err)
        {
            lblErr.Visible = true;
            lblErr.Text = err;
        }
        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                GrdAccessTimeGroup.BindDataSource(); 
            } 
        }
        /// <summary>
        /// Handles the SelectedIndexChanged event of the GrdAccessTimeGroup control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void GrdAccessTimeGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (GrdAccessTimeGroup.SelectedDataKey != null && GrdAccessTimeGroup.SelectedDataKey.Values != null)
            {
                EditGroupName.Text = GrdAccessTimeGroup.SelectedDataKey.Values["GroupName"].ToString();
                // The status index maps directly onto the dropdown position, so the stored
                // GroupStatus values must match the item order 0 to 3 used in SettingViewForSave.
                EditGroupStatus.SelectedIndex = Convert.ToInt32(GrdAccessTimeGroup.SelectedDataKey.Values["GroupStatus"]);
                EditIncTolerance.Text = UtilitiesTools.ConvertToTimeFormat(GrdAccessTimeGroup.SelectedDataKey.Values["IncTolerance"].ToString());
                EditDecTolerance.Text = UtilitiesTools.ConvertToTimeFormat(GrdAccessTimeGroup.SelectedDataKey.Values["DecTolerance"].ToString());
                // BtnCancel.CommandArgument keeps the selected group id across postbacks, and Save
                // reads it back in Edit mode.
                BtnCancel.CommandArgument = GrdAccessTimeGroup.SelectedDataKey.Values["AccessTimeGroupID"].ToString();
            }

            BtnDelete.Visible = true;
            tblInsertData.Visible = true;
            BtnSave.CommandArgument = "Edit";
            BtnSave.Text = "ثبت تغییرات";
            lblErr.Visible = false;

            // This Convert relies on the id set above; if no row key was available, it parses
            // whatever was left from an earlier selection.
            UserAccessTime1.AccessTimeGroupId = Convert.ToInt32(BtnCancel.CommandArgument);

            SettingViewForSave();
        }
        /// <summary>
        /// Handles the DataSourceRequested event of the GrdAccessTimeGroup control.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        protected void GrdAccessTimeGroup_DataSourceRequested(out DataTable dataSource)
        {
            dataSource = WorkFlowsDatabase.Instance.AccessTimeGroup.Select();
        }
        /// <summary>
        /// Handles the Click event of the BtnDelete control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void BtnDelete_Click(object sender, EventArgs e)
        {
            if (GrdAccessTimeGroup.SelectedDataKey != null && GrdAccessTimeGroup.SelectedDataKey.Values != null)
            {
                int accessTimeId = Convert.ToInt32(GrdAccessTimeGroup.SelectedDataKey.Values["AccessTimeGroupID"]);
                if (WorkFlowsDatabase.Instance.AccessTimeGroup.Delete(accessTimeId) > 0)
                {
                    GrdAccessTimeGroup.BindDataSource();
                    tblInsertData.Visible = false;
                }
                else
                {
                    SetErr("ناموفق انجام شد");
                }
            }
        }
        /// <summary>
        /// Handles the Click event of the BtnSave control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void BtnSave_Click(object sender, EventArgs e)
        {
            // Tolerances are stored as HHMM numbers, with the colon stripped, e.g. "01:30" becomes
            // 130 and "24:00" becomes 2400; this fits in a short.
            short incTolerance = Convert.ToInt16(EditIncTolerance.Text.Replace(":", ""));
            short decTolerance = Convert.ToInt16(EditDecTolerance.Text.Replace(":", "")); 

            int val;
            if (BtnSave.CommandArgument == "Edit")
            {
                UserAccessTime1.AccessTimeGroupId = Convert.ToInt32(BtnCancel.CommandArgument);
                // The status index is saved as a byte, so the dropdown order defines the stored
                // group kind.
                val = WorkFlowsDatabase.Instance.AccessTimeGroup.Update(UserAccessTime1.AccessTimeGroupId, EditGroupName.Text, Convert.ToByte(EditGroupStatus.SelectedIndex), incTolerance, decTolerance);
            }
            else
            {
                val = WorkFlowsDatabase.Instance.AccessTimeGroup.Insert(EditGroupName.Text, Convert.ToByte(EditGroupStatus.SelectedIndex), incTolerance, decTolerance);
                // On insert, the returned value is used as the new group id, so the time ranges
                // saved below attach to that group.
                UserAccessTime1.AccessTimeGroupId = val;
            }

            // Only status 2 (free within time ranges) has per-group time rows to persist; they are
            // saved before val is checked, even if the insert or update returned 0.
            if (EditGroupStatus.SelectedIndex == 2)
            {
                UserAccessTime1.SaveData();
            }

            if (val > 0)
            {
                GrdAccessTimeGroup.BindDataSource();
                tblInsertData.Visible = false;
            }
            else
            {
                SetErr("ناموفق انجام شد");
            }
        }
        /// <summary>
        /// Handles the Click event of the BtnAddGroup control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Web.UI.ImageClickEventArgs"/> instance containing the event data.</param>
        protected void BtnAddGroup_Click(object sender, ImageClickEventArgs e)
        {
            tblInsertData.Visible = true;
            BtnDelete.Visible = false;
            BtnSave.CommandArgument = "Insert";
            BtnSave.Text = "    ثبت    ";
            lblErr.Visible = false;
            ResetEditors();
        }
        /// <summary>
        /// Resets the editors for inserting
        /// </summary>
        private void ResetEditors()
        {
            EditGroupName.Text = "";
            EditGroupStatus.SelectedIndex = 0;
            EditIncTolerance.Text = "00:00";
            // New groups default to a full-day window of 00:00 to 24:00.
            EditDecTolerance.Text = "24:00";
        }
        /// <summary>
        /// Handles the Click event of the BtnCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void BtnCancel_Click(object sender, EventArgs e)
        {
            tblInsertData.Visible = false;
        }

        protected void EditGroupStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            SettingViewForSave();
        }

        private void SettingViewForSave()
        {
            // Each status shows a different editor: 0 shows none, 1 and 3 show the tolerance pair
            // with different captions, and 2 shows the time-range grid; the form is shifted left
            // to make room for it.
            switch (EditGroupStatus.SelectedIndex)
            {
                case 0://آزاد
                    DivUserAccessTime.Visible = false;
                    TblShiftTolerance.Visible = false;
                    tblInsertData.Style["left"] = "21%";
                    break;
                case 1://تحت شیفت
                    DivUserAccessTime.Visible = false;
                    TblShiftTolerance.Visible = true;
                    tblInsertData.Style["left"] = "21%";
                    tdDecTolerance.InnerText = "مدت مجاز قبل از شیفت :";
                    tdIncTolerance.InnerText = "مدت مجاز بعد از شیفت :";
                    break;
                case 2://آزاد با محدوده زمانی
                    DivUserAccessTime.Visible = true;
                    TblShiftTolerance.Visible = false;
                    tblInsertData.Style["left"] = "12%";
                    UserAccessTime1.FillgridViewTimes();
                    break;
                case 3://تحت شیفت دورکاری
                    DivUserAccessTime.Visible = false;
                    TblShiftTolerance.Visible = true;
                    tblInsertData.Style["left"] = "21%";
                    tdDecTolerance.InnerText = "زمان شروع :";
                    tdIncTolerance.InnerText = "زمان خاتمه :";
                    break;
            }
        }

        #endregion
    }
}
