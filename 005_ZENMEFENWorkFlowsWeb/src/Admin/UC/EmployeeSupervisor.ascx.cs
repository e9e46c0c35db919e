/*
 * Lets an admin pick a supervisor from a drop-down and move employees between two grids.
 * GrdEmployees is filled from Employee.GetUnSelect and GrdSelectedEmployees from
 * EmployeeManagers.GetDataByManager, both queried with SupervisorNo and 6. Changing the
 * supervisor, adding or deleting rebinds both grids, and each grid's DataSourceRequested handler
 * fetches its table. The search buttons build a filter expression from the text boxes and apply it
 * to one grid each.
 */
namespace ZENMEFEN.WorkFlows.Web.Admin.UC
{
    #region Using Directives

    using System;
    #endregion

    public class EmployeeSupervisor : BaseUC
    {
        #region Controls

        protected System.Web.UI.WebControls.DropDownList EditSupervisor;
        protected System.Web.UI.WebControls.TextBox EditEmpNo;
        protected System.Web.UI.WebControls.TextBox EditEmFamily;
        protected System.Web.UI.WebControls.TextBox EditEmName;
        protected System.Web.UI.WebControls.TextBox EditEmSection;
        protected System.Web.UI.WebControls.ImageButton BtnSearchUnEmp;
        protected System.Web.UI.WebControls.TextBox EditEmpNo1;
        protected System.Web.UI.WebControls.TextBox EditEmFamily1;
        protected System.Web.UI.WebControls.TextBox EditEmName1;
        protected System.Web.UI.WebControls.TextBox EditEmSection1;
        protected System.Web.UI.WebControls.ImageButton BtnSearchEmp;
        protected ZENMEFEN.Tools.Component.GridViewEx GrdEmployees;
        protected System.Web.UI.WebControls.ImageButton btnAdd;
        protected System.Web.UI.WebControls.ImageButton BtnDel;
        protected ZENMEFEN.Tools.Component.GridViewEx GrdSelectedEmployees;
        #endregion

        #region EventHandler

        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding happens only on the first request, so a postback does not refill the
            // drop-down and grids before the event handlers run.
            if (IsPostBack) return;
            Fill_EditSupervisor();
            GrdEmployees.BindDataSource();
            GrdSelectedEmployees.BindDataSource();
        }
        #endregion

        #region Methods
        void Fill_EditSupervisor()
        {
            // The FullName1 column is shown and EMP_NO is posted as the value that SupervisorNo
            // converts.
            EditSupervisor.DataSource = ZENMEFEN.WorkFlows.SqlDal.WorkFlowsDatabase.Instance.Employee.BySupervisor(true);
            EditSupervisor.DataTextField = "FullName1";
            EditSupervisor.DataValueField = "EMP_NO";
            EditSupervisor.DataBind();
        }
        /// <summary>
        /// Reads the drop-down on every access, so all queries follow the current selection. An
        /// empty selected value gives 0. Otherwise the value is parsed, so "1024" becomes 1024.0,
        /// and non-numeric text throws FormatException.
        /// </summary>
        double SupervisorNo
        {
            get
            {
                if (EditSupervisor.SelectedValue != "")
                    return Convert.ToDouble(EditSupervisor.SelectedValue);
                return 0;
            }
        }

        #endregion

        #region Event Handling


        /// <summary>
        /// Both grid queries depend on SupervisorNo, so a new selection rebinds both grids.
        /// </summary>
        protected void EditSupervisor_SelectedIndexChanged(object sender, EventArgs e)
        {
            GrdEmployees.BindDataSource();
            GrdSelectedEmployees.BindDataSource();
        }

        /// <summary>
        /// With no supervisor selected, this query runs with 0.
        /// </summary>
        protected void GrdSelectedEmployees_DataSourceRequested(out System.Data.DataTable dataSource)
        {
            dataSource = ZENMEFEN.WorkFlows.SqlDal.WorkFlowsDatabase.Instance.EmployeeManagers.GetDataByManager(SupervisorNo, 6); //6
        }

        protected void GrdEmployees_DataSourceRequested(out System.Data.DataTable dataSource)
        {
            dataSource = ZENMEFEN.WorkFlows.SqlDal.WorkFlowsDatabase.Instance.Employee.GetUnSelect(SupervisorNo,6); //6
        }

        /// <summary>
        /// Each non-empty box adds one parenthesized clause, prefixed by and/AND only when an
        /// earlier clause exists. Name, family and section go through GetFarsiAlternatesFiletr
        /// against Name, FAMILY and TITLE, and the number is matched as a substring of Emp_No
        /// converted to text. For example, only number 12 gives "( Convert(Emp_No,'System.String')
        /// like '%12%' )". All boxes empty give an empty filter, which clears an earlier search.
        /// </summary>
        protected void BtnSearchUnEmp_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            string filter = string.IsNullOrEmpty(EditEmName.Text) ? "" : "(" + ZENMEFEN.Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmName.Text, "like", "Name", typeof(string)) + " )";
            filter += string.IsNullOrEmpty(EditEmpNo.Text) ? "" : (string.IsNullOrEmpty(filter) ? "( Convert(Emp_No,'System.String') like '%" + EditEmpNo.Text + "%'" : " and (Convert(Emp_No,'System.String') like '%" + EditEmpNo.Text + "%'") + " )";
            filter += string.IsNullOrEmpty(EditEmFamily.Text) ? "" : (string.IsNullOrEmpty(filter) ? "(" + ZENMEFEN.Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmFamily.Text, "like", "FAMILY", typeof(string)) : " AND (" + ZENMEFEN.Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmFamily.Text, "like", "FAMILY", typeof(string))) + " )";
            filter += string.IsNullOrEmpty(EditEmSection.Text) ? "" : (string.IsNullOrEmpty(filter) ? "(" + ZENMEFEN.Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmSection.Text, "like", "TITLE", typeof(string)) : " AND (" + ZENMEFEN.Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmSection.Text, "like", "TITLE", typeof(string))) + " )";
            GrdEmployees.FilterExpression = filter;
            // The filter is also kept in the grid's Attributes collection, which WebControl stores
            // in view state.
            GrdEmployees.Attributes["FilterExpression"] = filter;
            GrdEmployees.BindDataSource();
        }

        /// <summary>
        /// This uses the same construction for GrdSelectedEmployees, except that the section box is
        /// matched against SECTIONS instead of TITLE.
        /// </summary>
        protected void BtnSearchEmp_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            string filter = string.IsNullOrEmpty(EditEmName1.Text) ? "" : "(" + ZENMEFEN.Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmName1.Text, "like", "Name", typeof(string)) + " )";
            filter += string.IsNullOrEmpty(EditEmpNo1.Text) ? "" : (string.IsNullOrEmpty(filter) ? "( Convert(Emp_No,'System.String') like '%" + EditEmpNo1.Text + "%'" : " and (Convert(Emp_No,'System.String') like '%" + EditEmpNo1.Text + "%'") + " )";
            filter += string.IsNullOrEmpty(EditEmFamily1.Text) ? "" : (string.IsNullOrEmpty(filter) ? "(" + ZENMEFEN.Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmFamily1.Text, "like", "FAMILY", typeof(string)) : " AND (" + ZENMEFEN.Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmFamily1.Text, "like", "FAMILY", typeof(string))) + " )";
            filter += string.IsNullOrEmpty(EditEmSection1.Text) ? "" : (string.IsNullOrEmpty(filter) ? "(" + ZENMEFEN.Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmSection1.Text, "like", "SECTIONS", typeof(string)) : " AND (" + ZENMEFEN.Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmSection1.Text, "like", "SECTIONS", typeof(string))) + " )";
            GrdSelectedEmployees.FilterExpression = filter;
            GrdSelectedEmployees.Attributes["FilterExpression"] = filter;
            GrdSelectedEmployees.BindDataSource();
        }

        protected void btnDel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            bool succ = false;
            foreach (System.Web.UI.WebControls.GridViewRow row in GrdSelectedEmployees.Rows)
            {
                if (((System.Web.UI.WebControls.CheckBox)row.Cells[0].Controls[1]).Checked)
                {
                    ZENMEFEN.WorkFlows.SqlDal.WorkFlowsDatabase.Instance.EmployeeManagers.Delete(SupervisorNo, 6, Convert.ToDouble(row.Cells[3].Text));
                    succ = true;
                }
            }
            // The grids are rebound only when at least one row was checked.
            if (succ)
            {
                GrdSelectedEmployees.BindDataSource();
                GrdEmployees.BindDataSource();
            }
        }

        /// <summary>
        /// Checked rows are linked through EmployeeManagers.Insert, taking the number from the
        /// second cell, whereas deletion reads the fourth. The failure behaviour matches
        /// btnDel_Click.
        /// </summary>
        protected void btnAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            bool succ = false;
            foreach (System.Web.UI.WebControls.GridViewRow row in GrdEmployees.Rows)
            {
                if (((System.Web.UI.WebControls.CheckBox)row.Cells[0].Controls[1]).Checked)
                {
                    ZENMEFEN.WorkFlows.SqlDal.WorkFlowsDatabase.Instance.EmployeeManagers.Insert(SupervisorNo, 6, Convert.ToDouble(row.Cells[1].Text));
                    succ = true;
                }
            }
            if (succ)
            {
                GrdSelectedEmployees.BindDataSource();
                GrdEmployees.BindDataSource();
            }
        }
        #endregion
    }
}
