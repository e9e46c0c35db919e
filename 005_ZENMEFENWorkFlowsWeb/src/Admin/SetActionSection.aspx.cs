/*
 * Maintains which employees are linked to the action chosen in EditActions. One grid shows the
 * employees returned by GetFreeEmployee and the other those returned by GetUnFreeEmployee for
 * ActionId, each filled through its DataSourceRequested handler. Adding or removing checked rows,
 * or all rows at once, writes through EmpRequestActions and then rebinds both grids so both lists
 * reflect the change. Each grid has its own search boxes, which set a filter on that grid only.
 */
using System;
using System.Data;
using ZENMEFEN.Tools;
using ZENMEFEN.Tools.Component;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public partial class SetActionSection : AdminBasePage
    {
        #region Events
        /// <summary>
        /// Actions are loaded before the grids bind, because the grids read ActionId and that comes
        /// from the first action once the list is bound.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                LoadEditActions();
                GrdFreeEmployees.BindDataSource();
                GrdUnFreeEmployees.BindDataSource();
            }
        }

        private void LoadEditActions()
        {
            EditActions.DataSource = WorkFlowsDatabase.Instance.Action.GetAction();
            EditActions.DataValueField = "ActionId";
            EditActions.DataTextField = "Fdesc";
            EditActions.DataBind();
        }
        #endregion
        #region Properties
        /// <summary>
        /// Returns the selected action id, or -1 when nothing is selected or the selected value is
        /// blank.
        /// </summary>
        private int ActionId
        {
            get
            {
                if (EditActions.SelectedIndex >= 0 && EditActions.SelectedValue != "")
                {
                    return System.Convert.ToInt32(EditActions.SelectedValue);
                }
                return -1;
            }
        }
        #endregion
        #region Evemts
        protected void EditActions_SelectedIndexChanged(object sender, EventArgs e)
        {
            GrdFreeEmployees.BindDataSource();
            GrdUnFreeEmployees.BindDataSource();
        }
        /// <summary>
        /// Both grid handlers query with the current ActionId, so rebinding after an action change
        /// shows that action's employees.
        /// </summary>
        protected void GrdFreeEmployees_DataSourceRequested(out DataTable dataSource)
        {
            dataSource = WorkFlowsDatabase.Instance.ActionSection.GetFreeEmployee(ActionId);
        }
        protected void GrdUnFreeEmployees_DataSourceRequested(out DataTable dataSource)
        {
            dataSource = WorkFlowsDatabase.Instance.ActionSection.GetUnFreeEmployee(ActionId);
        }
        /// <summary>
        /// Links each checked employee in the first grid to the action. The checkbox must be the
        /// second control in the first cell and the employee number must be the text of the second
        /// cell, or the cast or conversion fails. Grids are rebound only when at least one row was
        /// checked.
        /// </summary>
        protected void btnAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            var isChanged = false;
            foreach (System.Web.UI.WebControls.GridViewRow row in GrdFreeEmployees.Rows)
            {
                var cb = (System.Web.UI.WebControls.CheckBox)row.Cells[0].Controls[1];
                if (cb.Checked)
                {
                    WorkFlowsDatabase.Instance.EmpRequestActions.Insert(ActionId, System.Convert.ToDouble(row.Cells[1].Text));
                    isChanged = true;
                }
            }
            if (!isChanged)
            {
                return;
            }
            GrdFreeEmployees.BindDataSource();
            GrdUnFreeEmployees.BindDataSource();
        }
        /// <summary>
        /// Mirrors btnAdd_Click for the second grid, deleting the link for each checked employee.
        /// </summary>
        protected void btnDel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            var isChanged = false;
            foreach (System.Web.UI.WebControls.GridViewRow row in GrdUnFreeEmployees.Rows)
            {
                var cb = (System.Web.UI.WebControls.CheckBox)row.Cells[0].Controls[1];
                if (cb.Checked)
                {
                    WorkFlowsDatabase.Instance.EmpRequestActions.Delete(ActionId, System.Convert.ToDouble(row.Cells[1].Text));
                    isChanged = true;
                }
            }
            if (!isChanged)
            {
                return;
            }
            GrdFreeEmployees.BindDataSource();
            GrdUnFreeEmployees.BindDataSource();
        }

        /// <summary>
        /// Builds a filter from the non-empty search boxes, each wrapped in parentheses and joined
        /// with AND, in DataColumn expression syntax. Convert(Emp_No,'System.String') lets the
        /// number be matched with like, and single quotes in the number box are doubled. For
        /// example, number 12 alone gives "( Convert(Emp_No,'System.String') like '%12%' )". With
        /// every box empty the filter is empty.
        /// </summary>
        protected void BtnSearchEmp_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            var empNo = EditEmNo.Text.Replace("'", "''");
            var queryBuilder = (string.IsNullOrEmpty(EditEmName.Text) ? "" : ("(" + EditEmName.Text.GetFarsiAlternatesFiletr("like", "Name") + " )"));
            queryBuilder += (string.IsNullOrEmpty(EditEmNo.Text) ? "" : (string.IsNullOrEmpty(queryBuilder) ? ("( Convert(Emp_No,'System.String') like '%" + empNo + "%'") : (" and (Convert(Emp_No,'System.String') like '%" + empNo + "%'")) + " )");
            queryBuilder += (string.IsNullOrEmpty(EditEmFamily.Text) ? "" : (string.IsNullOrEmpty(queryBuilder) ? ("(" + EditEmFamily.Text.GetFarsiAlternatesFiletr("like", "FAMILY")) : (" AND (" + EditEmFamily.Text.GetFarsiAlternatesFiletr("like", "FAMILY"))) + " )");
            queryBuilder += (string.IsNullOrEmpty(EditSection.Text) ? "" : (string.IsNullOrEmpty(queryBuilder) ? ("(" + EditSection.Text.GetFarsiAlternatesFiletr("like", "TITLE")) : (" AND (" + EditSection.Text.GetFarsiAlternatesFiletr("like", "TITLE"))) + " )");
            GrdFreeEmployees.FilterExpression = queryBuilder;
            GrdFreeEmployees.Attributes["FilterExpression"] = queryBuilder;
            GrdFreeEmployees.BindDataSource();
        }

        /// <summary>
        /// Builds the same filter for the second grid from the boxes ending in 0.
        /// </summary>
        protected void BtnSearchEmp0_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            var empNo = EditEmNo0.Text.Replace("'", "''");
            var queryBuilder = (string.IsNullOrEmpty(EditEmName0.Text) ? "" : ("(" + EditEmName0.Text.GetFarsiAlternatesFiletr("like", "Name") + " )"));
            queryBuilder += (string.IsNullOrEmpty(EditEmNo0.Text) ? "" : (string.IsNullOrEmpty(queryBuilder) ? ("(Convert(Emp_No,'System.String') like '%" + empNo + "%'") : (" and (Convert(Emp_No,'System.String') like '%" + empNo + "%'")) + " )");
            queryBuilder += (string.IsNullOrEmpty(EditEmFamily0.Text) ? "" : (string.IsNullOrEmpty(queryBuilder) ? ("(" + EditEmFamily0.Text.GetFarsiAlternatesFiletr("like", "FAMILY")) : (" AND (" + EditEmFamily0.Text.GetFarsiAlternatesFiletr("like", "FAMILY"))) + " )");
            queryBuilder += (string.IsNullOrEmpty(EditSection0.Text) ? "" : (string.IsNullOrEmpty(queryBuilder) ? ("(" + EditSection0.Text.GetFarsiAlternatesFiletr("like", "TITLE")) : (" AND (" + EditSection0.Text.GetFarsiAlternatesFiletr("like", "TITLE"))) + " )");
            GrdUnFreeEmployees.FilterExpression = queryBuilder;
            GrdUnFreeEmployees.Attributes["FilterExpression"] = queryBuilder;
            GrdUnFreeEmployees.BindDataSource();
        }

        /// <summary>
        /// Removes the links for the current action through DeleteAll, then rebinds both grids.
        /// </summary>
        protected void BtnDelAll_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            WorkFlowsDatabase.Instance.EmpRequestActions.DeleteAll(ActionId);
            GrdFreeEmployees.BindDataSource();
            GrdUnFreeEmployees.BindDataSource();
        }

        /// <summary>
        /// Calls InsertAll for the current action, then rebinds both grids.
        /// </summary>
        protected void btnAddAll_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            WorkFlowsDatabase.Instance.EmpRequestActions.InsertAll(ActionId);
            GrdFreeEmployees.BindDataSource();
            GrdUnFreeEmployees.BindDataSource();
        }
        #endregion
    }
}
