/*
 * Shows the reviews that managers left on a request, read-only or editable. Page_Load works out
 * the request ID, either from RequestID or from the grid's own "RequestID" attribute when the
 * postback came from the grid, then rebinds the grid. The grid's data callback loads the reviews,
 * saves the ID on the grid and shows the first row. Selecting another row fills the same
 * description, radio buttons and date from that row's data key values.
 */
using System;
using System.Web.UI;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.Model;


namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public partial class ShowManagerIdea : BaseUC
    {
        /// <summary>
        /// Turns the opinion panel and the description box on or off together.
        /// </summary>
        private void SetEnable(bool isEnabled)
        {
            PanOpinion.Enabled = isEnabled;
            EditDesc.Enabled = isEnabled;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Binds only when an ID is known or the control named by the fourth request
                // parameter is the grid. Any exception here is swallowed and the grid stays
                // unbound.
                if (RequestID > 0 || (Page != null && Page.FindControl(this.Page.Request.Params[3]).ID ==  GrdEmployees.ID))
                {
                    if (RequestID < 1)
                    RequestID = Convert.ToInt32(((System.Web.UI.WebControls.WebControl)Page.FindControl(this.Page.Request.Params[ 3])).Attributes["RequestID"]);
                    GrdEmployees.BindDataSource();
                    // A disabled description box also disables the whole opinion panel.
                    if (EditDesc.Enabled == false)
                        SetEnable(false);
                }
            }
            catch
            {}
        }

        protected void GrdEmployees_DataSourceRequested(out System.Data.DataTable dataSource)
        {
            dataSource = WorkFlowsDatabase.Instance.Reviews.GetManagerReviewsByRequestId(RequestID, true);
            // Stores the ID on the grid so a later postback can read it back in Page_Load.
            GrdEmployees.Attributes.Add("RequestID", RequestID.ToString());

            // With no rows, the grid cell keeps its current visibility and no review is shown.
            if (dataSource != null && dataSource.Rows != null && dataSource.Rows.Count > 0)
            {
                tdGrdEmployees.Visible = true;
                this.GrdEmployees.SelectedIndex = 0;
                SetReview(dataSource.Rows[0]);
            }
        }

        private void SetReview(System.Data.DataRow drReview)
        {
            // An empty ID means the row holds no saved review, so the fields are cleared.
            if (drReview["ID"].ToString() != "")
            {
                ReviewsRow rr = new ReviewsRow(drReview);
                EditDesc.Text = rr.Description;

                // Status 1 maps to accept, 2 to reject, and any other value to no answer.
                if (rr.ReviewStatus == 1)
                {
                    RbAccept.Checked = true;
                    RbReject.Checked = false;
                    RbNoAnswer.Checked = false;
                }
                else if (rr.ReviewStatus == 2)
                {
                    RbReject.Checked = true;
                    RbAccept.Checked = false;
                    RbNoAnswer.Checked = false;
                }
                else
                {
                    RbReject.Checked = false;
                    RbAccept.Checked = false;
                    RbNoAnswer.Checked = true;
                }
                lblDate.Text = ShDate.CompleteDateName(rr.ReviewDate);
            }
            else
            {
                EditDesc.Text = "";
                RbNoAnswer.Checked = true;
                lblDate.Text = "";
            }
        }

        protected void btnClose_Click(object sender, EventArgs e)
        {
            this.On_CancelUserControl(sender, e);
        }

        protected void GrdEmployees_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Uses the same status mapping as SetReview.
            if (GrdEmployees.SelectedDataKey != null && GrdEmployees.SelectedDataKey.Values != null
                && GrdEmployees.SelectedDataKey.Values["ID"].ToString() != "")
            {
                ReviewsRow rr = new ReviewsRow(GrdEmployees.SelectedDataKey.Values);
                EditDesc.Text = rr.Description;
                RbAccept.Checked = false;
                RbNoAnswer.Checked = false;
                RbReject.Checked = false;
                if (rr.ReviewStatus == 1)
                    RbAccept.Checked = true;
                else if (rr.ReviewStatus == 2)
                    RbReject.Checked = true;
                else
                    RbNoAnswer.Checked = true;
                lblDate.Text = ShDate.CompleteDateName(rr.ReviewDate);
            }
            else
            {
                EditDesc.Text = "";
                RbNoAnswer.Checked = true;
                lblDate.Text = "";
            }
        }
    }
}
