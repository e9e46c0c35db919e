/*
 * Lets an admin mark employees as wardens and clear that mark. Employee.GetUnWarden supplies the
 * candidates and Employee.GetWarden the current wardens through the two DataSourceRequested
 * handlers. Adding calls SetWarden(number, true) for each checked candidate and deleting calls
 * SetWarden(number, false), after which both grids are rebound. The search handlers filter one
 * grid each using the same clause rules as the supervisor pages.
 */
namespace ZENMEFEN.WorkFlows.Web.Admin.UC
{
    #region Using Directives

    using System;
    #endregion

    public class InsertWarden : BaseUC
    {
        #region Controls

        protected System.Web.UI.WebControls.TextBox EditEmNo;
        protected System.Web.UI.WebControls.TextBox EditEmFamily;
        protected System.Web.UI.WebControls.TextBox EditEmName;
        protected System.Web.UI.WebControls.ImageButton BtnSearchEmp;
        protected System.Web.UI.WebControls.TextBox EditWardenNo;
        protected System.Web.UI.WebControls.TextBox EditWardenFamily;
        protected System.Web.UI.WebControls.TextBox EditWardenName;
        protected System.Web.UI.WebControls.ImageButton BtnSearchSupervisor;
        protected ZENMEFEN.Tools.Component.GridViewEx GrdEmployee;
        protected System.Web.UI.WebControls.ImageButton btnAdd;
        protected System.Web.UI.WebControls.ImageButton btnDel;
        protected ZENMEFEN.Tools.Component.GridViewEx GrdWarden;
        #endregion

        #region EventHandler

        protected void Page_Load(object sender, EventArgs e)
        {
            // Grids are bound only on the first request; on postbacks, the handlers below rebind
            // them.
            if (IsPostBack) return;
            GrdEmployee.BindDataSource();
            GrdWarden.BindDataSource();
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// This supplies the current wardens, although the handler's name mentions GrdSupervisor
        /// rather than GrdWarden.
        /// </summary>
        protected void GrdSupervisor_DataSourceRequested(out System.Data.DataTable dataSource)
        {
            dataSource = ZENMEFEN.WorkFlows.SqlDal.WorkFlowsDatabase.Instance.Employee.GetWarden();
        }

        protected void GrdEmployee_DataSourceRequested(out System.Data.DataTable dataSource)
        {
            dataSource = ZENMEFEN.WorkFlows.SqlDal.WorkFlowsDatabase.Instance.Employee.GetUnWarden();
        }

        /// <summary>
        /// Each non-empty name, number or family box adds one parenthesized clause, joined by
        /// and/AND. For example, only family filled gives "(" + family clause + " )". All boxes
        /// empty clear the filter.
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
        /// This filters GrdWarden from the warden boxes, under the BtnSearchSupervisor name that
        /// matches the button field above.
        /// </summary>
        protected void BtnSearchSupervisor_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            string filter = string.IsNullOrEmpty(EditWardenName.Text) ? "" : "(" + ZENMEFEN.Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditWardenName.Text, "like", "Name", typeof(string)) + " )";
            filter += string.IsNullOrEmpty(EditWardenNo.Text) ? "" : (string.IsNullOrEmpty(filter) ? "( Convert(Emp_No,'System.String') like '%" + EditWardenNo.Text + "%'" : " and (Convert(Emp_No,'System.String') like '%" + EditWardenNo.Text + "%'") + " )";
            filter += string.IsNullOrEmpty(EditWardenFamily.Text) ? "" : (string.IsNullOrEmpty(filter) ? "(" + ZENMEFEN.Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditWardenFamily.Text, "like", "FAMILY", typeof(string)) : " AND (" + ZENMEFEN.Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditWardenFamily.Text, "like", "FAMILY", typeof(string))) + " )";
            GrdWarden.FilterExpression = filter;
            GrdWarden.Attributes["FilterExpression"] = filter;
            GrdWarden.BindDataSource();
        }

        /// <summary>
        /// For each checked candidate, the number is read from the second cell's text. The direct
        /// CheckBox cast throws on another cell layout, and non-numeric text throws
        /// FormatException, which keeps earlier updates and skips the rebind.
        /// </summary>
        protected void btnAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            bool succ = false;
            foreach (System.Web.UI.WebControls.GridViewRow row in GrdEmployee.Rows)
            {
                if (((System.Web.UI.WebControls.CheckBox)row.Cells[0].Controls[1]).Checked)
                {
                    ZENMEFEN.WorkFlows.SqlDal.WorkFlowsDatabase.Instance.Employee.SetWarden(Convert.ToDouble(row.Cells[1].Text), true);
                    succ = true;
                }
            }
            // Both grids are rebound because SetWarden changes the data both lists read.
            if (succ)
            {
                GrdEmployee.BindDataSource();
                GrdWarden.BindDataSource();
            }
        }

        /// <summary>
        /// Wardens are cleared by number, read here from a Label inside the second cell rather than
        /// from the cell text.
        /// </summary>
        protected void btnDel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            bool succ = false;
            foreach (System.Web.UI.WebControls.GridViewRow row in GrdWarden.Rows)
            {
                if (((System.Web.UI.WebControls.CheckBox)row.Cells[0].Controls[1]).Checked)
                {
                    System.Web.UI.WebControls.Label control = row.Cells[1].Controls[1] as System.Web.UI.WebControls.Label;
                    // Without a Label, the row changes nothing, but succ is still set, so both
                    // grids are rebound.
                    if (control != null)
                    {
                        ZENMEFEN.WorkFlows.SqlDal.WorkFlowsDatabase.Instance.Employee.SetWarden(Convert.ToDouble(control.Text), false);
                    }
                    succ = true;
                }
            }
            if (succ)
            {
                GrdEmployee.BindDataSource();
                GrdWarden.BindDataSource();
            }
        }
        #endregion

    }
}
