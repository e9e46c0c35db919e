/*
 * Lists personnel requests for one action type between two dates as a tabular Stimulsoft report.
 * The first request sets the date range, refills the action list and shows the report, and the
 * button redisplays it. ShowReport reads the selected action and loads RequestReport rows for it.
 * It builds the columns from a fixed set plus extras that depend on the action number and on the
 * two check boxes.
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
    public partial class RPTRequest : Page
    {
        protected ImageButton BtnShowReport;
        protected CheckBox chbIsSHowDescription;
        protected CheckBox chbIsShowCardTitle;
        protected DatePicker EditFromDate;
        protected DatePicker EditToDate;
        protected DropDownList Dl_Actions;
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
                // Order matters: ResetEditors clears Dl_Actions, FillDl_Actions binds it again,
                // and only then does ShowReport read its selection.
                ResetEditors();
                FillDl_Actions();
                ShowReport();
            }
        }

        private void FillDl_Actions()
        {
            // After DataBind the first active action is selected by default, and the first
            // ShowReport reports on it.
            Dl_Actions.DataSource = WorkFlowsDatabase.Instance.Action.GetActiveAction();
            Dl_Actions.DataTextField = "Fdesc";
            Dl_Actions.DataValueField = "ActionId";
            Dl_Actions.DataBind();
        }

        private void ResetEditors()
        {
            Dl_Actions.Items.Clear();
            EditToDate.DateSelect = ShDate.CurrentDateStr();
            EditFromDate.DateSelect =
                ShDate.DateToStr(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1), true);
        }

        private void ShowReport()
        {
            // An empty action list gives an empty SelectedValue, which Convert.ToInt32 rejects
            // with a FormatException that ends in OnError.
            int actionId = Convert.ToInt32(Dl_Actions.SelectedValue);
            List<RequestReport> lst = WorkFlowsDatabase.Instance.Report.GetRequest(EditFromDate.Date, EditToDate.Date,
                actionId);
            var cells = new List<ReportCell>
            {
                new ReportCell
                {DataBoundName = "EmpNo", Title = "شماره کارت", Width = 1.5},
                new ReportCell
                {
                    DataBoundName = "FullName",
                    Title = "نام و نام خانوادگی",
                    Width = 3.5
                },
                new ReportCell
                {
                    DataBoundName = "Title",
                    Title = "بخش",
                    Width = 3
                },
                new ReportCell
                {
                    DataBoundName = "ShamsyStartDate",
                    Title = "تاریخ",
                    Width = 2
                },

                new ReportCell
                {
                    DataBoundName = "DurationStr",
                    Title = "مدت",
                    Width = 1.5
                },
                new ReportCell
                {
                    DataBoundName = "Status",
                    Title = "وضعیت",
                    Width = 1.5
                },
            };
            // Action 2 gets Source and Distination columns after the optional CardTitle column.
            // That column is 2.5 wide here and 3.5 wide for every other action.
            if (actionId == 2)
            {
                if (chbIsShowCardTitle.Checked)
                    cells.Add(new ReportCell
                    {
                        DataBoundName = "CardTitle",
                        Title = "نوع مجوز",
                        Width = 2.5
                    });
                cells.Add(new ReportCell
                {
                    DataBoundName = "Source",
                    Title = "مبدا",
                    Width = 2.5
                });
                cells.Add(new ReportCell
                {
                    DataBoundName = "Distination",
                    Title = "مقصد",
                    Width = 2.5
                });
            }
            else
            {
                if (chbIsShowCardTitle.Checked)
                    cells.Add(new ReportCell
                    {
                        DataBoundName = "CardTitle",
                        Title = "نوع مجوز",
                        Width = 3.5
                    });
            }
            // When ticked, the description column is always added last.
            if (chbIsSHowDescription.Checked)
                cells.Add(new ReportCell
                {
                    DataBoundName = "Description",
                    Title = "توضیحات",
                    Width = 3
                });
            DataTable dt = BaseReport.ToDataTable(lst);
            // The title is fixed text, and the subtitle joins the two pickers' DateSelect strings.
            StiWebViewer1.Report = CreateReport.GetReportWithDataTable(dt, cells, "گزارش درخواست های پرسنل",
                "از" + EditFromDate.DateSelect + " تا" + EditToDate.DateSelect);
        }

        protected void BtnShowReport_Click(object sender, ImageClickEventArgs e)
        {
            ShowReport();
        }
    }
}
