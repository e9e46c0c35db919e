/*
 * Shows a tabular Stimulsoft report of log entries between two dates. The first request sets the
 * range from the first day of last month to today and shows the report at once. The button then
 * redisplays it for the edited range. Rows come from the report layer as LogReport objects, are
 * turned into a DataTable, and are laid out with a fixed column list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using OBRILIA.ReportHelper;
using OBRILIA.ReportHelper.Base;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.WorkFlows.Web.UC;
using Stimulsoft.Report.Web;

namespace ZENMEFEN.WorkFlows.Web.WFReports
{
    public partial class RPTLog : Page
    {
        protected ImageButton BtnShowReport;
        protected DatePicker EditFromDate;
        protected DatePicker EditToDate;

        protected StiWebViewer StiWebViewer1;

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
                ResetEditors();
                ShowReport();
            }
        }

        private void ResetEditors()
        {
            // The end is today. The start is day 1 of the month before the current one, worked out
            // on DateTime.Now before ShDate.DateToStr formats it; in January, AddMonths(-1) steps
            // back to December of the previous year.
            EditToDate.DateSelect = ShDate.CurrentDateStr();
            EditFromDate.DateSelect =
                ShDate.DateToStr(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1), true);
        }

        private void ShowReport()
        {
            List<LogReport> lst = WorkFlowsDatabase.Instance.Report.GetLog(EditFromDate.Date, EditToDate.Date);
            // Each DataBoundName must name a column that BaseReport.ToDataTable produces from
            // LogReport.
            var cells = new List<ReportCell>
            {
                new ReportCell
                {DataBoundName = "Line", Title = "ردیف", Width = 1.5},

                new ReportCell
                {
                    DataBoundName = "LogDateStr",
                    Title = "تاریخ",
                    Width = 1.5
                },
                new ReportCell
                {
                    DataBoundName = "EMP_NO",
                    Title = "شماره کارت",
                    Width = 2
                },
                new ReportCell
                {
                    DataBoundName = "CurrentPage",
                    Title = "Page",
                    Width = 3
                },
                new ReportCell
                {
                    DataBoundName = "LogMsg",
                    Title = "توضیحات",
                    Width = 4.5
                },
   
                new ReportCell
                {
                    DataBoundName = "LogID",
                    Title = "شماره",
                    Width = 1.5
                },
                new ReportCell
                {
                    DataBoundName = "FullName",
                    Title = "مشخصات کاربر",
                    Width = 6
                }
            };
            DataTable dt = BaseReport.ToDataTable(lst);
            // The query uses the pickers' Date values, while the subtitle shows their DateSelect
            // strings.
            StiWebViewer1.Report = CreateReport.GetReportWithDataTable(dt, cells, "گزارش اتفاقات",
                "از" + EditFromDate.DateSelect + " تا" + EditToDate.DateSelect);
        }


        protected void BtnShowReport_Click(object sender, ImageClickEventArgs e)
        {
            ShowReport();
        }
    }
}
