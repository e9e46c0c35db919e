/*
 * Maintains print settings, each tied to an action with a header name and a body text. A repeater
 * lists the rows, and the form above it adds or edits one. The view-state flag IsEdit picks Update
 * or Insert on save, and the edited row's id travels in btnSave.CommandArgument. Line breaks are
 * stored as "<br />" and turned back into newlines when a row is loaded for editing. Every refill
 * of the list calls NewData, which returns the form to insert mode.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public partial class PrintSetting : Page
    {
        /// <summary>
        /// Unboxes straight from view state, so it must be assigned before the first read; NewData
        /// does that during the first load.
        /// </summary>
        private bool IsEdit
        {
            get { return (bool)ViewState["IsEdit"]; }
            set { ViewState["IsEdit"] = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The action list is filled first, then the list fill runs NewData, which
                // initialises IsEdit.
                LoadEditActions();
                FillrptPritSetting();
            }
        }

        private void FillrptPritSetting()
        {
            rptPritSetting.DataSource = WorkFlowsDatabase.Instance.PrintSeting.Get();
            rptPritSetting.DataBind();
            // Clears the form after each refill so a finished edit does not linger.
            NewData();
        }

        private void LoadEditActions()
        {
            // Items show Fdesc and carry ActionId as their value.
            EditActions.DataSource = WorkFlowsDatabase.Instance.Action.GetAction();
            EditActions.DataValueField = "ActionId";
            EditActions.DataTextField = "Fdesc";
            EditActions.DataBind();
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            if (IsEdit)
            {
                // Passes the row id that the Edit command stored on btnSave; Update reports
                // success as a bool.
                if (WorkFlowsDatabase.Instance.PrintSeting.Update(Convert.ToInt32(EditActions.SelectedValue),
                    EditHeaderName.Text
                    , EditContext.Text.Replace("\n", "<br />")
                    , Convert.ToInt32(btnSave.CommandArgument)))
                {
                    FillrptPritSetting();
                    lblError.Text = "با موفقیت ثبت شد";
                }
                else
                {
                    lblError.Text = "خطا در ثبت اطلاعات";
                }
            }
            else
            {
                if (WorkFlowsDatabase.Instance.PrintSeting.Insert(Convert.ToInt32(EditActions.SelectedValue),
                    EditHeaderName.Text
                    , EditContext.Text.Replace("\n", "<br />")))
                {
                    FillrptPritSetting();
                    lblError.Text = "با موفقیت ثبت شد";
                }
                else
                {
                    lblError.Text = "خطا در ثبت اطلاعات";
                }
            }
        }

        protected void rptPritSetting_ItemCommand(object source,
            RepeaterCommandEventArgs e)
        {
            // Commands without an argument are ignored.
            if (string.IsNullOrEmpty(e.CommandArgument.ToString()))
                return;

            int myId;
            // A non-numeric argument leaves myId at 0.
            int.TryParse(e.CommandArgument.ToString(), out myId);
            // Every command first leaves edit mode; only the Edit branch turns it back on.
            IsEdit = false;
            if (e.CommandName.Equals("Delete"))
            {
                if (WorkFlowsDatabase.Instance.PrintSeting.Delete(myId))
                {
                    FillrptPritSetting();
                    lblError.Text = "با موفقیت حذف شد";
                }
                else
                {
                    lblError.Text = "خطا در حذف اطلاعات";
                }
            }
            else if (e.CommandName.Equals("Edit"))
            {
                IsEdit = true;
                var myRow = WorkFlowsDatabase.Instance.PrintSeting.Get(myId);
                EditActions.SelectedValue = myRow["ActionId"].ToString();
                EditHeaderName.Text = myRow["HeaderName"].ToString();
                // Reverses the save-time conversion: stored "a<br />b" is shown as "a", newline,
                // "b".
                EditContext.Text = myRow["Context"].ToString().Replace("<br />", "\n");
                btnSave.CommandArgument = myId.ToString();
                btnSave.Text = @"ثبت تغییرات";
            }

        }

        protected void btnNew_Click(object sender, EventArgs e)
        {
            NewData();
        }

        private void NewData()
        {
            IsEdit = false;
            btnSave.CommandArgument = string.Empty;
            btnSave.Text = @"ثبت اطلاعات";
            EditHeaderName.Text = string.Empty;
            EditContext.Text = string.Empty;
            // An index of -1 clears the action selection.
            EditActions.SelectedIndex = -1;
        }

    }
}
