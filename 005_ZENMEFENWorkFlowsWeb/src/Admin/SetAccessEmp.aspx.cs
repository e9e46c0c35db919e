/*
 * Lets an administrator pick an action from a drop-down and move employees between two grids:
 * those not linked to that action and those already linked. Both grids get their rows through
 * DataSourceRequested handlers that read the chosen action through ActionId. For that reason every
 * change of action, add, delete or bulk operation ends by rebinding both grids. Each search button
 * builds a filter string from its own four text boxes and applies it to one grid only. Row
 * selection is read from a checkbox in the first cell, and the employee number from the text of
 * the second cell.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.Web.UC;
using ZENMEFEN.Tools.Component;
using ZENMEFEN.WorkFlows.Model;
using System.Data;

namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public class SetAccessEmp : AdminBasePage
    {
        protected System.Web.UI.WebControls.DropDownList EditActions;
        protected System.Web.UI.WebControls.TextBox EditEmNo;
        protected System.Web.UI.WebControls.TextBox EditEmFamily;
        protected System.Web.UI.WebControls.TextBox EditEmName;
        protected System.Web.UI.WebControls.TextBox EditSection;
        protected System.Web.UI.WebControls.ImageButton BtnSearchEmp;
        protected System.Web.UI.WebControls.TextBox EditEmNo0;
        protected System.Web.UI.WebControls.TextBox EditEmFamily0;
        protected System.Web.UI.WebControls.TextBox EditEmName0;
        protected System.Web.UI.WebControls.TextBox EditSection0;
        protected System.Web.UI.WebControls.ImageButton BtnSearchEmp0;
        protected ZENMEFEN.Tools.Component.GridViewEx GrdFreeEmployees;
        protected System.Web.UI.WebControls.ImageButton btnAdd;
        protected System.Web.UI.WebControls.ImageButton btnAddAll;
        protected System.Web.UI.WebControls.ImageButton BtnDel;
        protected System.Web.UI.WebControls.ImageButton BtnDelAll;
        protected ZENMEFEN.Tools.Component.GridViewEx GrdUnFreeEmployees;

        #region Events
        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding happens only on the first request; on postbacks the event handlers below
            // decide when a grid is reloaded.
            if (!IsPostBack)
            {
                // The action list has to be bound before the grids, because their data source
                // handlers read ActionId from its selected item.
                this.LoadEditActions();
                this.GrdFreeEmployees.BindDataSource();
                this.GrdUnFreeEmployees.BindDataSource();

            }
        }
        #endregion
        #region Methods
        private void LoadEditActions()
        {
            // Only active actions are offered; ActionId becomes each item's value and Fdesc its
            // visible text.
            this.EditActions.DataSource = WorkFlowsDatabase.Instance.Action.GetActiveAction();
            this.EditActions.DataValueField = "ActionId";
            this.EditActions.DataTextField = "Fdesc";
            this.EditActions.DataBind();
        }

        /// <summary>
        /// Returns -1 when no item is selected or the selected value is empty, for example when the
        /// action list is empty; otherwise it returns the selected value parsed as an int.
        /// </summary>
        private int ActionId
        {
            get
            {
                if (EditActions.SelectedIndex >= 0 && EditActions.SelectedValue != "")
                    return System.Convert.ToInt32(EditActions.SelectedValue);
                else
                    return -1;
            }
        }
        #endregion

        protected void EditActions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A different action means different linked and unlinked sets, so both grids are
            // reloaded.
            GrdFreeEmployees.BindDataSource();
            GrdUnFreeEmployees.BindDataSource();
        }

        protected void GrdFreeEmployees_DataSourceRequested(out System.Data.DataTable dataSource)
        {
            // Called by the grid whenever it binds, so the rows always follow the action selected
            // at that moment.
            dataSource = WorkFlowsDatabase.Instance.EmpRequestActions.GetFreeEmployee(this.ActionId);
        }

        protected void GrdUnFreeEmployees_DataSourceRequested(out System.Data.DataTable dataSource)
        {
            dataSource = WorkFlowsDatabase.Instance.EmpRequestActions.GetUnFreeEmployee(this.ActionId);
        }

        protected void btnAdd_Click(object sender, ImageClickEventArgs e)
        {
            bool b = false;
            // GridView.Rows holds only the rows currently rendered, so only the employees shown
            // and checked get a link.
            foreach (GridViewRow GVR in GrdFreeEmployees.Rows)
            {
                // Controls[1] expects the checkbox to be the second control in the template cell;
                // another template layout makes this cast throw.
                if (((CheckBox)GVR.Cells[0].Controls[1]).Checked)
                {
                    // The second cell's text is used as the employee number of the row.
                    WorkFlowsDatabase.Instance.EmpRequestActions.Insert(this.ActionId, System.Convert.ToDouble((GVR.Cells[1].Text)));
                    b = true;
                }
            }

            // The grids are rebound only if at least one row was checked, so a click with nothing
            // selected causes no reload.
            if (b)
            {
                this.GrdFreeEmployees.BindDataSource();
                this.GrdUnFreeEmployees.BindDataSource();
            }
        }

        /// <summary>
        /// Works like btnAdd_Click, but on the linked grid: for each checked row, the link between
        /// the employee and the selected action is deleted.
        /// </summary>
        protected void btnDel_Click(object sender, ImageClickEventArgs e)
        {
            bool b = false;
            foreach (GridViewRow GVR in GrdUnFreeEmployees.Rows)
            {
                if (((CheckBox)GVR.Cells[0].Controls[1]).Checked)
                {
                    WorkFlowsDatabase.Instance.EmpRequestActions.Delete(this.ActionId, System.Convert.ToInt32((GVR.Cells[1].Text)));
                    b = true;
                }
            }

            if (b)
            {
                this.GrdFreeEmployees.BindDataSource();
                this.GrdUnFreeEmployees.BindDataSource();
            }
        }

        protected void BtnSearchEmp_Click(object sender, ImageClickEventArgs e)
        {
            // Each non-empty box adds one parenthesised clause. The first clause has no connector
            // and later ones are joined with AND; for example, name plus family gives
            // "(name-clause ) AND (family-clause )". Name, family and section go through
            // GetFarsiAlternatesFiletr. The employee number is converted to a string and matched
            // with LIKE, with single quotes doubled.
            string filter = string.IsNullOrEmpty(this.EditEmName.Text) ? "" : "(" + UtilitiesTools.GetFarsiAlternatesFiletr(this.EditEmName.Text, "like", "Name", typeof(string)) + " )";
            filter += string.IsNullOrEmpty(this.EditEmNo.Text) ? "" : ((string.IsNullOrEmpty(filter)) ? "( Convert(Emp_No,'System.String') like '%" + this.EditEmNo.Text.Replace("'", "''") + "%'" : " and (Convert(Emp_No,'System.String') like '%" + this.EditEmNo.Text.Replace("'", "''") + "%'") + " )";
            filter += string.IsNullOrEmpty(this.EditEmFamily.Text) ? "" : ((string.IsNullOrEmpty(filter)) ? "(" + UtilitiesTools.GetFarsiAlternatesFiletr(this.EditEmFamily.Text, "like", "FAMILY", typeof(string)) : " AND (" + UtilitiesTools.GetFarsiAlternatesFiletr(this.EditEmFamily.Text, "like", "FAMILY", typeof(string))) + " )";
            filter += string.IsNullOrEmpty(this.EditSection.Text) ? "" : ((string.IsNullOrEmpty(filter)) ? "(" + UtilitiesTools.GetFarsiAlternatesFiletr(this.EditSection.Text, "like", "TITLE", typeof(string)) : " AND (" + UtilitiesTools.GetFarsiAlternatesFiletr(this.EditSection.Text, "like", "TITLE", typeof(string))) + " )";

            // The same string is stored as the grid's FilterExpression and in its FilterExpression
            // attribute before the rebind.
            this.GrdFreeEmployees.FilterExpression = filter;
            this.GrdFreeEmployees.Attributes["FilterExpression"] = filter;
            this.GrdFreeEmployees.BindDataSource();
        }

        /// <summary>
        /// Builds the filter the same way as BtnSearchEmp_Click, but from the boxes ending in 0,
        /// and applies it only to the linked grid.
        /// </summary>
        protected void BtnSearchEmp0_Click(object sender, ImageClickEventArgs e)
        {
            string filter = string.IsNullOrEmpty(this.EditEmName0.Text) ? "" : "(" + UtilitiesTools.GetFarsiAlternatesFiletr(this.EditEmName0.Text, "like", "Name", typeof(string)) + " )";
            filter += string.IsNullOrEmpty(this.EditEmNo0.Text) ? "" : ((string.IsNullOrEmpty(filter)) ? "(Convert(Emp_No,'System.String') like '%" + this.EditEmNo0.Text.Replace("'", "''") + "%'" : " and (Convert(Emp_No,'System.String') like '%" + this.EditEmNo0.Text.Replace("'", "''") + "%'") + " )";
            filter += string.IsNullOrEmpty(this.EditEmFamily0.Text) ? "" : ((string.IsNullOrEmpty(filter)) ? "(" + UtilitiesTools.GetFarsiAlternatesFiletr(this.EditEmFamily0.Text, "like", "FAMILY", typeof(string)) : " AND (" + UtilitiesTools.GetFarsiAlternatesFiletr(this.EditEmFamily0.Text, "like", "FAMILY", typeof(string))) + " )";
            filter += string.IsNullOrEmpty(this.EditSection0.Text) ? "" : ((string.IsNullOrEmpty(filter)) ? "(" + UtilitiesTools.GetFarsiAlternatesFiletr(this.EditSection0.Text, "like", "TITLE", typeof(string)) : " AND (" + UtilitiesTools.GetFarsiAlternatesFiletr(this.EditSection0.Text, "like", "TITLE", typeof(string))) + " )";

            this.GrdUnFreeEmployees.FilterExpression = filter;
            this.GrdUnFreeEmployees.Attributes["FilterExpression"] = filter;
            this.GrdUnFreeEmployees.BindDataSource();
        }

        /// <summary>
        /// Removes every link for the selected action in one call, then refreshes both grids.
        /// </summary>
        protected void BtnDelAll_Click(object sender, ImageClickEventArgs e)
        {
            WorkFlowsDatabase.Instance.EmpRequestActions.DeleteAll(ActionId);
            this.GrdFreeEmployees.BindDataSource();
            this.GrdUnFreeEmployees.BindDataSource();
        }

        /// <summary>
        /// Links all employees to the selected action in one InsertAll call, then reloads both
        /// grids.
        /// </summary>
        protected void btnAddAll_Click(object sender, ImageClickEventArgs e)
        {
            WorkFlowsDatabase.Instance.EmpRequestActions.InsertAll(ActionId);
            this.GrdFreeEmployees.BindDataSource();
            this.GrdUnFreeEmployees.BindDataSource();
        }
    }
}
