/*
 * Lets an admin add and remove supervisors. GrdEmployee is filled from
 * Employee.BySupervisor(false) and GrdSupervisor from BySupervisor(true). Adding calls
 * SetIskarmand with 2 for each checked employee. Deleting removes the employee's EmployeeManagers
 * links with DeleteAll and then calls SetIskarmand with 0. After any change both grids are
 * rebound, and each search button filters one grid.
 */
namespace ZENMEFEN.WorkFlows.Web.Admin.UC
{
    #region Using Directives

    using System;
    #endregion

    public class InsertSupervisor : BaseUC
    {
        #region Controls

        protected System.Web.UI.WebControls.TextBox EditEmNo;
        protected System.Web.UI.WebControls.TextBox EditEmFamily;
        protected System.Web.UI.WebControls.TextBox EditEmName;
        protected System.Web.UI.WebControls.ImageButton BtnSearchEmp;
        protected System.Web.UI.WebControls.TextBox EditSupervisorNo;
        protected System.Web.UI.WebControls.TextBox EditSupervisorFamily;
        protected System.Web.UI.WebControls.TextBox EditSupervisorName;
        protected System.Web.UI.WebControls.ImageButton BtnSearchSupervisor;
        protected ZENMEFEN.Tools.Component.GridViewEx GrdEmployee;
        protected System.Web.UI.WebControls.ImageButton btnAdd;
        protected System.Web.UI.WebControls.ImageButton btnDel;
        protected ZENMEFEN.Tools.Component.GridViewEx GrdSupervisor;
        #endregion

        #region EventHandler

        protected void Page_Load(object sender, EventArgs e)
        {
            // Grids are bound only on the first request; on postbacks, the handlers below rebind
            // them.
            if (IsPostBack) return;
            GrdEmployee.BindDataSource();
            GrdSupervisor.BindDataSource();
        }
        #endregion

        #region Event Handling
        protected void GrdSupervisor_DataSourceRequested(out System.Data.DataTable dataSource)
        {
            dataSource = ZENMEFEN.WorkFlows.SqlDal.WorkFlowsDatabase.Instance.Employee.BySupervisor(true);
        }

        protected void GrdEmployee_DataSourceRequested(out System.Data.DataTable dataSource)
        {
            dataSource = ZENMEFEN.WorkFlows.SqlDal.WorkFlowsDatabase.Instance.Employee.BySupervisor(false);
        }

        /// <summary>
        /// Each non-empty name, number or family box adds one parenthesized clause, joined by
        /// and/AND. For example, name and family filled give "(" + name clause + " ) AND (" +
        /// family clause + " )". Empty boxes clear the filter.
        /// </summary>
        protected void BtnSearchEmp_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            string filter = string.IsNullOrEmpty(EditEmName.Text) ? "" : "(" + ZENMEFEN.Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmName.Text, "like", "Name", typeof(string)) + " )";
            filter += string.IsNullOrEmpty(EditEmNo.Text) ? "" : (string.IsNullOrEmpty(filter) ? "( Convert(Emp_No,'System.String') like '%" + EditEmNo.Text + "%'" : " and (Convert(Emp_No,'System.String') like '%" + EditEmNo.Text + "%'") + " )";
            filter += string.IsNullOrEmpty(EditEmFamily.Text) ? "" : (string.IsNullOrEmpty(filter) ? "(" + ZENMEFEN.Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmFamily.Text, "like", "FAMILY", typeof(string)) : " AND (" + ZENMEFEN.Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmFamily.Text, "like", "FAMILY", typeof(string))) + " )";
            GrdEmployee.FilterExpression = filter;
            // The filter is also kept in the grid's Attributes collection, which WebControl stores
            // in view state.
            GrdEmployee.Attributes["FilterExpression"] = filter;
            GrdEmployee.BindDataSource();
        }

        /// <summary>
        /// This applies the same filter construction to the supervisor boxes and GrdSupervisor.
        /// </summary>
        protected void BtnSearchSupervisor_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            string filter = string.IsNullOrEmpty(EditSupervisorName.Text) ? "" : "(" + ZENMEFEN.Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditSupervisorName.Text, "like", "Name", typeof(string)) + " )";
            filter += string.IsNullOrEmpty(EditSupervisorNo.Text) ? "" : (string.IsNullOrEmpty(filter) ? "( Convert(Emp_No,'System.String') like '%" + EditSupervisorNo.Text + "%'" : " and (Convert(Emp_No,'System.String') like '%" + EditSupervisorNo.Text + "%'") + " )";
            filter += string.IsNullOrEmpty(EditSupervisorFamily.Text) ? "" : (string.IsNullOrEmpty(filter) ? "(" + ZENMEFEN.Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditSupervisorFamily.Text, "like", "FAMILY", typeof(string)) : " AND (" + ZENMEFEN.Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditSupervisorFamily.Text, "like", "FAMILY", typeof(string))) + " )";
            GrdSupervisor.FilterExpression = filter;
            GrdSupervisor.Attributes["FilterExpression"] = filter;
            GrdSupervisor.BindDataSource();
        }

        /// <summary>
        /// For each checked row, the employee number is read from the second cell's text. The
        /// direct CheckBox cast throws on a different cell layout, and empty or non-numeric text
        /// throws FormatException, which keeps earlier updates and skips the rebind.
        /// </summary>
        protected void btnAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            bool succ = false;
            foreach (System.Web.UI.WebControls.GridViewRow row in GrdEmployee.Rows)
            {
                if (((System.Web.UI.WebControls.CheckBox)row.Cells[0].Controls[1]).Checked)
                {
                    ZENMEFEN.WorkFlows.SqlDal.WorkFlowsDatabase.Instance.Employee.SetIskarmand(Convert.ToDouble(row.Cells[1].Text),2);
                    succ = true;
                }
            }
            // Both grids are rebound because both read employee data through BySupervisor.
            if (succ)
            {
                GrdEmployee.BindDataSource();
                GrdSupervisor.BindDataSource();
            }
        }

        /// <summary>
        /// Here the number comes from a Label in the second cell instead of the cell text.
        /// </summary>
        protected void btnDel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            bool succ = false;
            foreach (System.Web.UI.WebControls.GridViewRow row in GrdSupervisor.Rows)
            {
                if (((System.Web.UI.WebControls.CheckBox)row.Cells[0].Controls[1]).Checked)
                {
                    System.Web.UI.WebControls.Label control = row.Cells[1].Controls[1] as System.Web.UI.WebControls.Label;
                    // Without a Label, the row changes nothing, yet succ is still set, so the
                    // grids are rebound anyway.
                    if (control != null)
                    {
                        double empNo = Convert.ToDouble(control.Text);
                        // DeleteAll runs before SetIskarmand, so the links under 6 are already
                        // gone if the second call throws.
                        ZENMEFEN.WorkFlows.SqlDal.WorkFlowsDatabase.Instance.EmployeeManagers.DeleteAll(empNo, 6); //6
                        ZENMEFEN.WorkFlows.SqlDal.WorkFlowsDatabase.Instance.Employee.SetIskarmand(empNo,0);
                    }
                    succ = true;
                }
            }
            if (succ)
            {
                GrdEmployee.BindDataSource();
                GrdSupervisor.BindDataSource();
            }
        }
        #endregion

    }
}
