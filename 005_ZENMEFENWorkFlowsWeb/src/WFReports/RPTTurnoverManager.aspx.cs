/*
 * Counts each manager's requests by outcome between two dates, optionally limited to chosen
 * managers and one operation type. The first request fills the operation list, binds the manager
 * grid and sets the dates, but no report appears until the button is pressed. BtnSearchEmp filters
 * the manager grid. BtnShowReport passes the dates, the chosen managers as a comma-separated
 * string, the operation number, the IsShowRev flag and Mc.StartDate to the report layer.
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
using ZENMEFEN.Tools.Tools;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.WorkFlows.Web.UC;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Web;

namespace ZENMEFEN.WorkFlows.Web.WFReports
{
    public partial class RPTTurnoverManager : Page
    {
        private MainCls _mc;
        protected DatePicker EditFromDate;
        protected DropDownList EditOperations;
        protected TextBox EditEmpManager;
        protected TextBox EditFullName;
        protected TextBox EditTitle;
        protected DatePicker EditToDate;
        protected CheckBox IsShowRev;
        protected Label lblErr;
        protected GridViewEx GrdManager;
        protected ImageButton BtnShowReport;
        protected ImageButton BtnSearchEmp;
        protected StiWebViewer StiWebViewer1;

        /// <summary>
        /// Created on first read and kept for the life of this page object; ShowReport reads its
        /// StartDate.
        /// </summary>
        public MainCls Mc
        {
            get { return _mc ?? (_mc = new MainCls()); }
            set { _mc = value; }
        }

        protected override void OnError(EventArgs e)
        {
            Session["LastException"] = Context.Server.GetLastError();
            Response.Redirect("~/Err.aspx");
            base.OnError(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                FillEditOperations();
                GrdManager.BindDataSource();
                ResetEditors();
            }
        }

        private void ResetEditors()
        {
            // The start is day 1 of the previous month taken from DateTime.Now, so in January it
            // falls in December of the year before.
            EditToDate.DateSelect = ShDate.CurrentDateStr();
            EditFromDate.DateSelect =
                ShDate.DateToStr(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1), true);
            // Clears any message left in lblErr.
            lblErr.Text = "";
        }

        protected void GrdManager_DataSourceRequested(out DataTable dataSource)
        {
            dataSource = WorkFlowsDatabase.Instance.EmployeeManagers.GetData();
        }

        private void FillEditOperations()
        {
            EditOperations.DataSource = WorkFlowsDatabase.Instance.OperationTypes.OperationTypesGetData();
            EditOperations.DataTextField = "NAME";
            EditOperations.DataValueField = "OperationsID";
            EditOperations.DataBind();

            // Inserted after binding so it comes first with value "0", and it is selected.
            EditOperations.Items.Insert(0, new ListItem("همه", "0"));
            EditOperations.SelectedIndex = 0;
        }

        protected void BtnShowReport_Click(object sender, ImageClickEventArgs e)
        {
            ShowReport();
        }

        protected void BtnSearchEmp_Click(object sender, ImageClickEventArgs e)
        {
            string fltEmp = string.IsNullOrEmpty(EditFullName.Text)
                ? ""
                : "(" + UtilitiesTools.GetFarsiAlternatesFiletr(EditFullName.Text, "like", "FullName", typeof(string)) +
                  " )";
            // Built the same way as the name and title conditions, but the number box here filters
            // the EmpManager column.
            fltEmp += string.IsNullOrEmpty(EditEmpManager.Text)
                ? ""
                : (string.IsNullOrEmpty(fltEmp)
                    ? "(" + UtilitiesTools.GetFarsiAlternatesFiletr(EditEmpManager.Text, "like", "EmpManager",
                        typeof(int))
                    : " AND (" + UtilitiesTools.GetFarsiAlternatesFiletr(EditEmpManager.Text, "like", "EmpManager",
                        typeof(int))) + " )";
            fltEmp += string.IsNullOrEmpty(EditTitle.Text)
                ? ""
                : (string.IsNullOrEmpty(fltEmp)
                    ? "(" + UtilitiesTools.GetFarsiAlternatesFiletr(EditTitle.Text, "like", "TITLE", typeof(string))
                    : " AND (" + UtilitiesTools.GetFarsiAlternatesFiletr(EditTitle.Text, "like", "TITLE", typeof(string))) +
                  " )";
            GrdManager.FilterExpression = fltEmp;
            GrdManager.Attributes["FilterExpression"] = fltEmp;
            GrdManager.BindDataSource();
        }

        /// <summary>
        /// Returns null when the header check box is ticked, an empty string when no row is ticked,
        /// and otherwise the second-cell texts joined by commas. For example, rows 12 and 34 ticked
        /// build ",12,34", and Remove(0, 1) drops the leading comma to give "12,34".
        /// </summary>
        private string SelectManagers
        {
            get
            {
                var ems = "";
                if (GrdManager.HeaderRow != null && ((CheckBox) GrdManager.HeaderRow.Cells[0].Controls[1]).Checked)
                    return null;
                foreach (GridViewRow gr in GrdManager.Rows)
                    if (((CheckBox) gr.Cells[0].Controls[1]).Checked)
                        ems += "," + gr.Cells[1].Text;
                if (ems != "")
                    return ems.Remove(0, 1);
                return "";
            }
        }
        private void ShowReport()
        {
            // The operation number comes from the selected value through CastInt, with the
            // inserted first item supplying "0"; the null, empty and listed manager cases reach
            // the query unchanged.
            DataTable dt = WorkFlowsDatabase.Instance.Report.GetTurnoverManager(
                EditFromDate.Date, EditToDate.Date, SelectManagers,
                EditOperations.SelectedValue.CastInt(),
                IsShowRev.Checked, Mc.StartDate.Value);
            // Only the last column, TotalRequest, is docked with StiDockStyle.Fill, and the rest
            // have fixed widths.
            var cells = new List<ReportCell>
            {
                new ReportCell
                {DataBoundName = "Line", Width = 1, Title = "ردیف"},
                new ReportCell
                {
                    DataBoundName = "Emp_No",
                    Width = 1.5,
                    Title = "شماره کارت"
                },
                new ReportCell
                {
                    DataBoundName = "NameFamily",
                    Width = 4.5,
                    Title = "نام و نام خانوادگی"
                },
                new ReportCell
                {
                    DataBoundName = "InKartablCount",
                    Width = 2,
                    Title = "درحال بررسی"
                },

                new ReportCell
                {
                    DataBoundName = "AcceptCount",
                    Width = 1.5,
                    Title = "تایید شده"
                },
                new ReportCell
                {
                    DataBoundName = "RejectCount",
                    Width = 1.5,
                    Title = "رد شده"
                },
                new ReportCell
                {
                    DataBoundName = "MoveUpCount",
                    Width = 1.5,
                    Title = "ارجاع شده"
                },
                new ReportCell
                {
                    DataBoundName = "RevokeCount",
                    Width = 1.5,
                    Title = "ابطال شده"
                },
                new ReportCell
                {
                    DataBoundName = "ErrorCount",
                    Width = 1.5,
                    Title = "اعمال نشده"
                },
                new ReportCell
                {
                    DataBoundName = "TotalRequest",
                    Width = 2,
                    Title = "جمع",
                    DockStyle = StiDockStyle.Fill
                }
            };
            // The sort pair is passed as given, with Emp_No naming a column of the query result.
            string[] sorts = {"ASC", "Emp_No"};
            StiWebViewer1.Report = CreateReport.GetReportWithDataTable(dt, cells, "آمار عملکرد مدیران",
                "از " + EditFromDate.DateSelect + " تا " + EditToDate.DateSelect, sorts);
        }
    }
}
