/*
 * Counts each employee's requests by kind between two dates, for the employees ticked in a
 * filterable grid. Every request wires the grid's data source callback. The first request binds
 * the grid, sets the date range and shows the report. BtnSearchEmp builds a filter expression from
 * three text boxes and rebinds the grid. BtnShowReport reads the ticked rows through the Employee
 * property and reloads the report.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using OBRILIA.ReportHelper;
using OBRILIA.ReportHelper.Base;
using ZENMEFEN.Tools;
using ZENMEFEN.Tools.Component;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.WorkFlows.Web.UC;
using Stimulsoft.Report.Web;

namespace ZENMEFEN.WorkFlows.Web.WFReports
{
    public partial class RPTRequestByEmp : Page
    {
        protected ImageButton BtnShowReport;
        protected ImageButton BtnSearchEmp;
        protected DatePicker EditFromDate;
        protected TextBox EditFullName;
        protected TextBox EditEmpManager;
        protected TextBox EditTitle;
        protected DatePicker EditToDate;
        protected GridViewEx GrdEmployee;
        protected StiWebViewer StiWebViewer1;

        protected override void OnError(EventArgs e)
        {
            Session["LastException"] = Context.Server.GetLastError();
            Response.Redirect("~/Err.aspx");
            base.OnError(e);
        }


        protected void Page_Load(object sender, EventArgs e)
        {
            // Event handlers are not kept across requests, so this subscription runs on every
            // load, before any BindDataSource call needs it.
            GrdEmployee.DataSourceRequested += GrdEmployee_DataSourceRequested;
            if (!IsPostBack)
            {
                GrdEmployee.BindDataSource();
                ResetEditors();
                ShowReport();
            }
        }

        private void GrdEmployee_DataSourceRequested(out DataTable dataSource)
        {
            // Rows come from the employee view each time the grid asks for its data.
            dataSource = WorkFlowsDatabase.Instance.Employee.GetEmployee_VI();
        }

        private void ResetEditors()
        {
            EditToDate.DateSelect = ShDate.CurrentDateStr();
            EditFromDate.DateSelect =
                ShDate.DateToStr(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1), true);
        }


        /// <summary>
        /// Employee numbers to report on, parsed as double from the second cell of each ticked row.
        /// </summary>
        private List<double> Employee
        {
            get
            {
                var lst = new List<double>();
                // A ticked header check box returns an empty list at once, the same result as when
                // no row is ticked. The cast expects the second control in the first cell to be a
                // CheckBox.
                if (GrdEmployee.HeaderRow != null && ((CheckBox) GrdEmployee.HeaderRow.Cells[0].Controls[1]).Checked)
                    return lst;
                foreach (GridViewRow gr in GrdEmployee.Rows)
                    if (((CheckBox) gr.Cells[0].Controls[1]).Checked)
                        lst.Add(Convert.ToDouble(gr.Cells[1].Text));
                return lst;
            }
        }

        private void ShowReport()
        {
            List<RequestByEmpRow> lst = WorkFlowsDatabase.Instance.Report.GetRequestByEmp(EditFromDate.Date,
                EditToDate.Date, Employee);
            // Bound names such as OverTimr are used exactly as written and must match the columns
            // ToDataTable builds from RequestByEmpRow.
            var cells = new List<ReportCell>
            {
                new ReportCell
                {DataBoundName = "EmpNo", Title = "شماره کارت", Width = 1.5},
                new ReportCell
                {
                    DataBoundName = "FullName",
                    Title = "نام و نام خانوادگی",
                    Width = 4.5
                },
                new ReportCell
                {
                    DataBoundName = "Title",
                    Title = "بخش",
                    Width = 3
                },
                new ReportCell
                {
                    DataBoundName = "Taradod",
                    Title = "تردد",
                    Width = 1.5
                },

                new ReportCell
                {
                    DataBoundName = "Leave",
                    Title = "مرخصی",
                    Width = 1.5
                },
                new ReportCell
                {
                    DataBoundName = "Duty",
                    Title = "ماموریت",
                    Width = 1.5
                },
                new ReportCell
                {
                    DataBoundName = "OverTimr",
                    Title = "اضافه کار",
                    Width = 1.5
                },
                new ReportCell
                {
                    DataBoundName = "TotalCount",
                    Title = "جمع",
                    Width = 1.5
                }
            };
            DataTable dt = BaseReport.ToDataTable(lst);
            StiWebViewer1.Report = CreateReport.GetReportWithDataTable(dt, cells, "آمار تعدادی درخواست های پرسنل",
                "از" + EditFromDate.DateSelect + " تا" + EditToDate.DateSelect);
        }


        protected void BtnShowReport_Click(object sender, ImageClickEventArgs e)
        {
            ShowReport();
        }


        protected void BtnSearchEmp_Click(object sender, ImageClickEventArgs e)
        {
            // Each non-empty box adds one condition wrapped in "( ... )", joined by " AND ". For
            // example, with the name and title filled and the number empty, the name gives "(A )",
            // the number adds nothing, and the title sees a non-empty filter and appends " AND (B
            // )".
            string fltEmp = string.IsNullOrEmpty(EditFullName.Text)
                ? ""
                : "(" + UtilitiesTools.GetFarsiAlternatesFiletr(EditFullName.Text, "like", "FullName", typeof(string)) +
                  " )";
            fltEmp += string.IsNullOrEmpty(EditEmpManager.Text)
                ? ""
                : (string.IsNullOrEmpty(fltEmp)
                    ? "(" + UtilitiesTools.GetFarsiAlternatesFiletr(EditEmpManager.Text, "like", "EMP_NO", typeof(int))
                    : " AND (" +
                      UtilitiesTools.GetFarsiAlternatesFiletr(EditEmpManager.Text, "like", "EMP_NO", typeof(int))) + " )";
            fltEmp += string.IsNullOrEmpty(EditTitle.Text)
                ? ""
                : (string.IsNullOrEmpty(fltEmp)
                    ? "(" + UtilitiesTools.GetFarsiAlternatesFiletr(EditTitle.Text, "like", "TITLE", typeof(string))
                    : " AND (" + UtilitiesTools.GetFarsiAlternatesFiletr(EditTitle.Text, "like", "TITLE", typeof(string))) +
                  " )";
            // The filter is set on the grid and copied into its Attributes before rebinding; with
            // all three boxes empty the filter is an empty string.
            GrdEmployee.FilterExpression = fltEmp;
            GrdEmployee.Attributes["FilterExpression"] = fltEmp;
            GrdEmployee.BindDataSource();
        }
    }
}
