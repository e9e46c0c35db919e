using System;
using System.Web.UI.WebControls;
using ZENMEFEN.WorkFlows.Web.UC;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public partial class SetAccessWarden : AdminBasePage
    {
        #region Event Method
        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                Txt_DayCount.Text = "999";
                lblErr.Visible = false;
                lblErr.Text = "";
                FillCmb_Warden();
                BtnSelectAll.CommandArgument = "All";
                FillCHL_Sections();
                FillCHL_Actions();
            }
        }
        /// <summary>
        /// Handles the SelectedIndexChanged event of the Cmb_Warden control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Cmb_Warden_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillCHL_Sections();
            FillCHL_Actions();
            lblErr.Visible = false;
            lblErr.Text = "";
        }
        /// <summary>
        /// Handles the Click event of the BtnSave control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void BtnSave_Click(object sender, EventArgs e)
        {
            // Existing section rows for the warden are removed first, and the selected ones are
            // re-inserted only if that delete reports success; when it fails, nothing is inserted
            // for sections.
            if (WorkFlowsDatabase.Instance.WardenSection.Delete(Cmb_Warden.SelectedValue))
            {
                foreach (ListItem item in CHL_Sections.Items)
                {
                    if (item.Selected)
                    {
                        // List values have the form "id#flag", and only the part before '#' is
                        // stored as the section id.
                        WorkFlowsDatabase.Instance.WardenSection.Insert(Cmb_Warden.SelectedValue, item.Value.Split('#')[0]);
                    }
                }
            }
            // Cards follow the same delete-then-reinsert pattern as sections, and each is guarded
            // only by its own delete result.
            if (WorkFlowsDatabase.Instance.WardenCards.Delete(Cmb_Warden.SelectedValue))
            {
                foreach (ListItem item in CHL_Cards.Items)
                {
                    if (item.Selected)
                    {
                        WorkFlowsDatabase.Instance.WardenCards.Insert(Cmb_Warden.SelectedValue, item.Value.Split('#')[0]);
                    }
                }
            }

            // An empty day count falls back to 999, the same default shown on first load, so the
            // Convert.ToInt32 below is not handed an empty string.
            if (string.IsNullOrEmpty(Txt_DayCount.Text))
            {
                Txt_DayCount.Text = "999";
            }

            lblErr.Visible = true;

            // This settings update runs even when either list refresh above was skipped, so the
            // message shown reflects only this call.
            if (WorkFlowsDatabase.Instance.WardenSection.UpdateEmployee_Warden(Cmb_Warden.SelectedValue, Convert.ToInt32(Txt_DayCount.Text), Chb_JustShift.Checked, ChbIsShowRequest.Checked, ChbIsShowReview.Checked))
            {
                lblErr.Text = "با موفقیت ثبت شد";
            }
            else
            {
                lblErr.Text = "عملیات انجام نشد";
            }
        }
        /// <summary>
        /// Handles the Click event of the BtnSelectAll control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void BtnSelectAll_Click(object sender, EventArgs e)
        {
            // CommandArgument carries the toggle state between postbacks: "All" means the next
            // click selects every section, and "NotAll" means it clears them.
            if (BtnSelectAll.CommandArgument == "All")
            {
                foreach (ListItem item in CHL_Sections.Items)
                {
                    item.Selected = true;
                }
                BtnSelectAll.CommandArgument = "NotAll";
                BtnSelectAll.Text = "هیچکدام";
            }
            else
            {
                foreach (ListItem item in CHL_Sections.Items)
                {
                    item.Selected = false;
                }
                BtnSelectAll.CommandArgument = "All";
                BtnSelectAll.Text = "انتخاب همه";
            }
        }
        #endregion

        #region Private Method
        /// <summary>
        /// Fills the CHL_Sections.
        /// </summary>
        private void FillCHL_Sections()
        {
            // With no warden selected, the list keeps its previous items, and only their selection
            // flags are re-applied below.
            if(!string.IsNullOrEmpty(Cmb_Warden.SelectedValue))
            {
                var dsGetData = WorkFlowsDatabase.Instance.WardenSection.GetData(Cmb_Warden.SelectedValue);

                CHL_Sections.DataSource = dsGetData.Tables[1];
                CHL_Sections.DataTextField = "TITLE";
                CHL_Sections.DataValueField = "SecValue";
                CHL_Sections.DataBind();

                // Table 0 must hold at least one row for the chosen warden, or this indexing
                // throws; table 1 supplies the section items.
                Txt_DayCount.Text = dsGetData.Tables[0].Rows[0]["WardenDayCount"].ToString();
                // A DBNull flag is treated as unchecked rather than being passed to
                // Convert.ToBoolean.
                Chb_JustShift.Checked = dsGetData.Tables[0].Rows[0]["WardenJustInShift"] is DBNull ? false : Convert.ToBoolean(dsGetData.Tables[0].Rows[0]["WardenJustInShift"]);
                ChbIsShowRequest.Checked = dsGetData.Tables[0].Rows[0]["WardenIsShowRequest"] is DBNull ? false : Convert.ToBoolean(dsGetData.Tables[0].Rows[0]["WardenIsShowRequest"]);
                ChbIsShowReview.Checked = dsGetData.Tables[0].Rows[0]["WardenIsShowReview"] is DBNull ? false : Convert.ToBoolean(dsGetData.Tables[0].Rows[0]["WardenIsShowReview"]);
            }
            SetAccessData();
        }
        /// <summary>
        /// Fills the CHL_Actions.
        /// </summary>
        private void FillCHL_Actions()
        {
            if (!string.IsNullOrEmpty(Cmb_Warden.SelectedValue))
            {
                var dsGetData = WorkFlowsDatabase.Instance.WardenCards.GetData(Cmb_Warden.SelectedValue);

                CHL_Cards.DataSource = dsGetData;
                CHL_Cards.DataTextField = "TITLE";
                CHL_Cards.DataValueField = "cardNOVal";
                CHL_Cards.DataBind();
            }
            SetAccessActionData();
        }
        /// <summary>
        /// Sets the access action data.
        /// </summary>
        private void SetAccessActionData()
        {
            foreach (ListItem item in CHL_Cards.Items)
            {
                // The second '#' segment is the stored assignment flag, where "1" means already
                // granted (e.g. "12#1" is checked and "12#0" is not). A value without '#' would
                // throw here.
                item.Selected = item.Value.Split('#')[1] == "1";
            }
        }
        /// <summary>
        /// Sets the access data.
        /// </summary>
        private void SetAccessData()
        {
            foreach (ListItem item in CHL_Sections.Items)
            {
                item.Selected = item.Value.Split('#')[1] == "1";
            }
        }
        /// <summary>
        /// Fills the CMB_ warden.
        /// </summary>
        private void FillCmb_Warden()
        {
            var dsGetWarden = WorkFlowsDatabase.Instance.Employee.GetWarden();
            // The expression column builds the display text from the employee number and name,
            // e.g. "1024 Name", while EMP_NO stays the value.
            dsGetWarden.Columns.Add("FullInfo", typeof(string), "EMP_NO +' '+FullName");
            Cmb_Warden.DataSource = dsGetWarden;
            Cmb_Warden.DataTextField = "FullInfo";
            Cmb_Warden.DataValueField = "EMP_NO";
            Cmb_Warden.DataBind();
        } 
        #endregion
    }
}
