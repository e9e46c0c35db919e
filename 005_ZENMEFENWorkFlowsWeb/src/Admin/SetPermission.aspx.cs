/*
 * Edits per-action settings in a grid: request validity days, permission flag, print access, limit
 * count and whether a description is needed. Editing and cancelling only move EditIndex and
 * rebind. An update reads the edited row's controls into an ActionRow and saves it through
 * Action.Update.
 */
namespace ZENMEFEN.WorkFlows.Web.Admin
{
    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using ZENMEFEN.WorkFlows.Model;
    using ZENMEFEN.WorkFlows.SqlDal;

    public class SetPermission : AdminBasePage
    {
        protected ZENMEFEN.Tools.Component.GridViewEx GrdAction;

        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                this.GrdAction.BindDataSource();
            }
        }

        #endregion

        protected void GrdAction_DataSourceRequested(out DataTable dataSource)
        {
            // Every row this returns is shown and can be edited.
            dataSource = WorkFlowsDatabase.Instance.Action.GetAction();
        }

        protected void GrdAction_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GrdAction.EditIndex = -1;
            this.GrdAction.BindDataSource();
        }

        protected void GrdAction_RowEditing(object sender, GridViewEditEventArgs e)
        {
            GrdAction.EditIndex = e.NewEditIndex;
            this.GrdAction.BindDataSource();
        }

        protected void GrdAction_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // Edit mode is cleared before any checks, but the grid is rebound only at the end,
            // after a successful save.
            GrdAction.EditIndex = -1;
            // Each control is looked up in turn; a missing control or a number that cannot be
            // parsed returns without saving.
            Label text = GrdAction.Rows[e.RowIndex].FindControl("lblActionId") as Label;
            if (!(text is Label))
            {
                return;
            }
            ActionRow t = new ActionRow { ActionId = System.Convert.ToInt32(text.Text) };
            TextBox text2 = GrdAction.Rows[e.RowIndex].FindControl("EditRequestValidDays") as TextBox;
            if (!(text2 is TextBox))
            {
                return;
            }
            // The underscores left by the input mask are stripped before parsing; an empty box
            // returns with nothing saved.
            int requestValidDays;
            if (!int.TryParse(text2.Text.Replace("_", ""), out requestValidDays))
            {
                return;
            }
            t.RequestValidDays = requestValidDays;
            CheckBox checkbox = GrdAction.Rows[e.RowIndex].FindControl("ChbIsPermission") as CheckBox;
            if (!(checkbox is CheckBox))
            {
                return;
            }
            t.IsPermission = checkbox.Checked;
            checkbox = GrdAction.Rows[e.RowIndex].FindControl("EditPrintAccess") as CheckBox;
            if (!(checkbox is CheckBox))
            {
                return;
            }
            t.PrintAccess = checkbox.Checked;
            TextBox text3 = GrdAction.Rows[e.RowIndex].FindControl("EditLimitCount") as TextBox;
            if (!(text3 is TextBox))
            {
                return;
            }
            int limitCount;
            // The limit count has its mask underscores stripped in the same way as the validity
            // days.
            if (!int.TryParse(text3.Text.Replace("_", ""), out limitCount))
            {
                return;
            }
            t.LimitCount = limitCount;
            checkbox = GrdAction.Rows[e.RowIndex].FindControl("EditNeedDesc") as CheckBox;
            if (!(checkbox is CheckBox))
            {
                return;
            }
            t.NeedDesc = checkbox.Checked;
            // All six fields are set only once every lookup and parse has succeeded, so a partly
            // filled ActionRow is never saved.
            WorkFlowsDatabase.Instance.Action.Update(t);
            this.GrdAction.BindDataSource();
        }
    }
}
