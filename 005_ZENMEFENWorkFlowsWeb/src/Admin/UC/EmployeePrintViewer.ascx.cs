/*
 * User control for choosing which employees a selected supervisor may see: the dropdown lists
 * print viewers and two grids show the employees not yet assigned (GetUnSelect) and those already
 * assigned (GetDataByManager). Both grid queries and the insert and delete calls use SupervisorNo
 * and the constant 7. Changing the dropdown rebinds both grids. Each search button builds a
 * DataColumn filter expression for one grid. Add and remove act on the checked rows, then rebind
 * both grids because a row moves from one list to the other.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZENMEFEN.Tools;
using ZENMEFEN.Tools.Component;

namespace ZENMEFEN.WorkFlows.Web.Admin.UC
{
    public partial class EmployeePrintViewer : BaseUC
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The dropdown is filled before the grids bind because both grid queries read
                // SupervisorNo from its selection.
                Fill_EditSupervisor();
                GrdEmployees.BindDataSource();
                GrdSelectedEmployees.BindDataSource();
            }
        }

        private void Fill_EditSupervisor()
        {
            DataTable dt = SqlDal.WorkFlowsDatabase.Instance.Employee.GetPrintViewer();
            // The expression column joins EMP_NO and FullName for display, e.g. "1234 " plus the
            // name, while the value stays EMP_NO.
            dt.Columns.Add("FullInfo", typeof(String), "EMP_NO +' '+FullName");
            EditSupervisor.DataSource = dt;
            EditSupervisor.DataTextField = "FullInfo";
            EditSupervisor.DataValueField = "EMP_NO";
            EditSupervisor.DataBind();
        }

        private double SupervisorNo
        {
            get
            {
                // With no selection SupervisorNo is 0; otherwise the selected EMP_NO is parsed as
                // a double, the number type the data layer takes.
                if (EditSupervisor.SelectedValue != "")
                {
                    return Convert.ToDouble(EditSupervisor.SelectedValue);
                }
                return 0;
            }
        }

        protected void EditSupervisor_SelectedIndexChanged(object sender, EventArgs e)
        {
            GrdEmployees.BindDataSource();
            GrdSelectedEmployees.BindDataSource();
        }

        protected void GrdSelectedEmployees_DataSourceRequested(out DataTable dataSource)
        {
            // The same 7 is passed here, in GetUnSelect, Insert and Delete; they must agree for
            // the two grids to split the same set.
            dataSource = SqlDal.WorkFlowsDatabase.Instance.EmployeeManagers.GetDataByManager(SupervisorNo, 7);
        }

        protected void GrdEmployees_DataSourceRequested(out DataTable dataSource)
        {
            dataSource = SqlDal.WorkFlowsDatabase.Instance.Employee.GetUnSelect(SupervisorNo, 7);
        }

        protected void BtnSearchUnEmp_Click(object sender, ImageClickEventArgs e)
        {
            // Up to three clauses (name, number, family) are joined with and, each in parentheses;
            // name plus number 12 gives "(<name filter> ) and (Convert(Emp_No,'System.String')
            // like '%12%' )". Emp_No is converted to a string so like can match part of a number.
            // All boxes empty gives an empty filter.
            string filter = string.IsNullOrEmpty(EditEmName.Text) ? "" : "(" + Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmName.Text, "like", "Name", typeof(String)) + " )";
            filter += string.IsNullOrEmpty(EditEmpNo.Text) ? "" : (string.IsNullOrEmpty(filter) ? "( Convert(Emp_No,'System.String') like '%" + EditEmpNo.Text + "%'" : " and (Convert(Emp_No,'System.String') like '%" + EditEmpNo.Text + "%'") + " )";
            filter += string.IsNullOrEmpty(EditEmFamily.Text) ? "" : (string.IsNullOrEmpty(filter) ? "(" + Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmFamily.Text, "like", "FAMILY", typeof(String)) : " AND (" + Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmFamily.Text, "like", "FAMILY", typeof(String))) + " )";
            GrdEmployees.FilterExpression = GrdEmployees.Attributes["FilterExpression"] = filter;
            GrdEmployees.BindDataSource();
        }

        protected void BtnSearchEmp_Click(object sender, ImageClickEventArgs e)
        {
            // Same construction as the unassigned search, applied to the assigned grid's own
            // search boxes.
            string filter = string.IsNullOrEmpty(EditEmName1.Text) ? "" : "(" + Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmName1.Text, "like", "Name", typeof(String)) + " )";
            filter += string.IsNullOrEmpty(EditEmpNo1.Text) ? "" : (string.IsNullOrEmpty(filter) ? "( Convert(Emp_No,'System.String') like '%" + EditEmpNo1.Text + "%'" : " and (Convert(Emp_No,'System.String') like '%" + EditEmpNo1.Text + "%'") + " )";
            filter += string.IsNullOrEmpty(EditEmFamily1.Text) ? "" : (string.IsNullOrEmpty(filter) ? "(" + Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmFamily1.Text, "like", "FAMILY", typeof(String)) : " AND (" + Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmFamily1.Text, "like", "FAMILY", typeof(String))) + " )";
            GrdSelectedEmployees.FilterExpression = GrdSelectedEmployees.Attributes["FilterExpression"] = filter;
            GrdSelectedEmployees.BindDataSource();
        }

        protected void btnDel_Click(object sender, ImageClickEventArgs e)
        {
            bool refresh = false;
            foreach (GridViewRow gr in GrdSelectedEmployees.Rows)
            {
                // The checkbox is found by position, as the second control of the first cell, so
                // the grid's column layout must keep it there.
                if (((CheckBox)gr.Cells[0].Controls[1]).Checked)
                {
                    // In this grid the employee number is read from the text of cell 3, while
                    // btnAdd reads it from cell 1 of the other grid; reordering columns breaks
                    // these lookups.
                    SqlDal.WorkFlowsDatabase.Instance.EmployeeManagers.Delete(SupervisorNo, 7,Convert.ToDouble(gr.Cells[3].Text));
                    refresh = true;
                }
            }
            // Both grids are rebound only if at least one row was changed.
            if (refresh)
            {
                GrdSelectedEmployees.BindDataSource();
                GrdEmployees.BindDataSource();
            }
        }

        protected void btnAdd_Click(object sender, ImageClickEventArgs e)
        {
            bool refresh = false;
            foreach (GridViewRow gr in GrdEmployees.Rows)
            {
                if (((CheckBox)gr.Cells[0].Controls[1]).Checked)
                {
                    SqlDal.WorkFlowsDatabase.Instance.EmployeeManagers.Insert(SupervisorNo, 7, Convert.ToDouble(gr.Cells[1].Text));
                    refresh = true;
                }
            }
            if (refresh)
            {
                GrdSelectedEmployees.BindDataSource();
                GrdEmployees.BindDataSource();
            }
        }
    }
}
