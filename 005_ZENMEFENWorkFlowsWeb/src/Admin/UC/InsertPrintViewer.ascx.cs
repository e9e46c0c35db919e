/*
 * User control that decides which employees are print viewers: GrdEmployee lists those who are not
 * (GetUnPrintViewer) and GrdPrintViewer lists those who are (GetPrintViewer). Each grid has its
 * own search button, which builds a DataColumn filter from up to four boxes and rebinds that grid.
 * Adding sets the print-viewer flag on each checked employee. Removing first deletes all of that
 * employee's links stored under the constant 7, then clears the flag. Either action rebinds both
 * grids, since rows move between the two lists.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZENMEFEN.Tools;
using ZENMEFEN.Tools.Component;

namespace ZENMEFEN.WorkFlows.Web.Admin.UC
{
    public partial class InsertPrintViewer : BaseUC
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Both grids are bound only on the first request; later rebinds come from the
                // search, add and remove handlers.
                GrdEmployee.BindDataSource();
                GrdPrintViewer.BindDataSource();
            }
        }

        protected void GrdPrintViewer_DataSourceRequested(out DataTable dataSource)
        {
            dataSource = SqlDal.WorkFlowsDatabase.Instance.Employee.GetPrintViewer();
        }

        protected void GrdEmployee_DataSourceRequested(out DataTable dataSource)
        {
            dataSource = SqlDal.WorkFlowsDatabase.Instance.Employee.GetUnPrintViewer();
        }

        protected void BtnSearchEmp_Click(object sender, ImageClickEventArgs e)
        {
            string filter = string.IsNullOrEmpty(EditEmName.Text) ? "" : "(" + Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmName.Text, "like", "Name", typeof(String)) + " )";
            // Each non-empty box adds one parenthesized clause, with and between clauses; only a
            // number gives "( Convert(Emp_No,'System.String') like '%12%' )".
            filter += string.IsNullOrEmpty(EditEmNo.Text) ? "" : (string.IsNullOrEmpty(filter) ? "( Convert(Emp_No,'System.String') like '%" + EditEmNo.Text + "%'" : " and (Convert(Emp_No,'System.String') like '%" + EditEmNo.Text + "%'") + " )";
            filter += string.IsNullOrEmpty(EditEmFamily.Text) ? "" : (string.IsNullOrEmpty(filter) ? "(" + Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmFamily.Text, "like", "FAMILY", typeof(String)) : " AND (" + Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmFamily.Text, "like", "FAMILY", typeof(String))) + " )";
            // A fourth clause matches the section box against TITLE.
            filter += string.IsNullOrEmpty(EditEmSection.Text) ? "" : (string.IsNullOrEmpty(filter) ? "(" + Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmSection.Text, "like", "TITLE", typeof(String)) : " AND (" + Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmSection.Text, "like", "TITLE", typeof(String))) + " )";
            GrdEmployee.FilterExpression = GrdEmployee.Attributes["FilterExpression"] = filter;
            GrdEmployee.BindDataSource();
        }

        protected void BtnSearchSupervisor_Click(object sender, ImageClickEventArgs e)
        {
            string filter = string.IsNullOrEmpty(EditSupervisorName.Text) ? "" : "(" + Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditSupervisorName.Text, "like", "Name", typeof(String)) + " )";
            filter += string.IsNullOrEmpty(EditSupervisorNo.Text) ? "" : (string.IsNullOrEmpty(filter) ? "( Convert(Emp_No,'System.String') like '%" + EditSupervisorNo.Text + "%'" : " and (Convert(Emp_No,'System.String') like '%" + EditSupervisorNo.Text + "%'") + " )";
            filter += string.IsNullOrEmpty(EditSupervisorFamily.Text) ? "" : (string.IsNullOrEmpty(filter) ? "(" + Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditSupervisorFamily.Text, "like", "FAMILY", typeof(String)) : " AND (" + Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditSupervisorFamily.Text, "like", "FAMILY", typeof(String))) + " )";
            // Same four-clause construction for the print-viewer grid, using the supervisor boxes
            // and the second section box.
            filter += string.IsNullOrEmpty(EditEmSection1.Text) ? "" : (string.IsNullOrEmpty(filter) ? "(" + Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmSection1.Text, "like", "TITLE", typeof(String)) : " AND (" + Tools.UtilitiesTools.GetFarsiAlternatesFiletr(EditEmSection1.Text, "like", "TITLE", typeof(String))) + " )";
            GrdPrintViewer.FilterExpression = GrdPrintViewer.Attributes["FilterExpression"] = filter;
            GrdPrintViewer.BindDataSource();
        }

        protected void btnAdd_Click(object sender, ImageClickEventArgs e)
        {
            bool refresh = false;
            foreach (GridViewRow gr in GrdEmployee.Rows)
            {
                // The checkbox is located by position in the first cell, so the template layout
                // must keep it as Controls[1].
                if (((CheckBox)gr.Cells[0].Controls[1]).Checked)
                {
                    // Here the employee number is the plain text of cell 1.
                    SqlDal.WorkFlowsDatabase.Instance.Employee.SetPrintViewer(Convert.ToDouble(gr.Cells[1].Text), true);
                    refresh = true;
                }
            }
            if (refresh)
            {
                GrdEmployee.BindDataSource();
                GrdPrintViewer.BindDataSource();
            }
        }

        protected void btnDel_Click(object sender, ImageClickEventArgs e)
        {
            bool refresh = false;
            foreach (GridViewRow gr in GrdPrintViewer.Rows)
            {
                if (((CheckBox)gr.Cells[0].Controls[1]).Checked)
                {
                    // In the print-viewer grid the number sits in a Label inside cell 1; if that
                    // Label is not found, the row is skipped but refresh is still set.
                    Label lblEmpNo = gr.Cells[1].Controls[1] as Label;
                    if (lblEmpNo != null)
                    {
                        double EmpNo = Convert.ToDouble(lblEmpNo.Text);
                        // The employee's links stored under 7 are removed before the flag is
                        // cleared, so a removed viewer keeps none of the assignments
                        // EmployeePrintViewer manages with the same constant.
                        SqlDal.WorkFlowsDatabase.Instance.EmployeeManagers.DeleteAll(EmpNo, 7);
                        SqlDal.WorkFlowsDatabase.Instance.Employee.SetPrintViewer(EmpNo, false);
                    }
                    refresh = true;
                }
            }
            if (refresh)
            {
                GrdEmployee.BindDataSource();
                GrdPrintViewer.BindDataSource();
            }
        }
    }
}
