/*
 * Draws a Stimulsoft chart of request counts for one section over either a month range or a week
 * range. The first request fills the section list, the card checklist and the month and year
 * lists, and postbacks rely on view state to keep them. The button builds start and end date
 * strings from the month or week controls and converts them with ShDate.StrToDate. It then asks
 * the report layer for counts filtered by section and by ticked cards. Rb_ShowMonth picks both the
 * query and the period column the chart groups on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.SqlDal;
using Stimulsoft.Report.Web;

namespace ZENMEFEN.WorkFlows.Web.WFReports
{
    public partial class RPTChartRequestForSections : Page
    {
        protected ImageButton BtnShowReport;
        protected CheckBoxList EditCards;
        protected DropDownList EditFromWeek;
        protected DropDownList EditMonthFrom;
        protected DropDownList EditMonthTo;
        protected DropDownList EditMonthWeek;
        protected DropDownList EditSections;
        protected DropDownList EditToWeek;
        protected DropDownList EditYearMonthFrom;
        protected DropDownList EditYearMonthTo;
        protected DropDownList EditYearWeek;
        protected Label lblErr;

        /// <summary>
        /// When checked, month mode is used by both date properties and by ShowReport; any other
        /// state falls through to week mode.
        /// </summary>
        protected RadioButton Rb_ShowMonth;
        protected RadioButton Rb_ShowWeek;
        protected StiWebViewer StiWebViewer1;

        protected override void OnError(EventArgs e)
        {
            // The exception is stored before the redirect, since the redirect ends work on this
            // request.
            Session["LastException"] = Context.Server.GetLastError();
            Response.Redirect("~/Err.aspx");
            base.OnError(e);
        }


        protected void Page_Load(object sender, EventArgs e)
        {
            // Lists are filled only on the first request, so a postback keeps the user's
            // selections.
            if (!IsPostBack)
            {
                lblErr.Text = "";
                FillEditSections();
                FillEditCards();
                FillDate();
            }
        }

        private void FillEditSections()
        {
            EditSections.DataSource = WorkFlowsDatabase.Instance.Sections.GetData();
            EditSections.DataTextField = "TITLE";
            EditSections.DataValueField = "SEC_NO";
            EditSections.DataBind();
            // Inserted after DataBind so it sits first, with value -1, which ShowReport converts
            // and passes to the query as the section number.
            EditSections.Items.Insert(0, new ListItem("همه", "-1"));
        }

        private void FillDate()
        {
            ListItem li;
            //ماه
            for (var month = 1; month < 13; month++)
            {
                // Value is the month number 1 to 12, and the text comes from
                // ShDate.LongMonthNames, which is indexed from zero; the same ListItem object is
                // added to all three month lists.
                li = new ListItem(ShDate.LongMonthNames[month - 1], month.ToString());
                EditMonthFrom.Items.Add(li);
                EditMonthTo.Items.Add(li);
                EditMonthWeek.Items.Add(li);
            }
            // IndexOf matches a ListItem by text and value, so this probe finds the current month
            // only if ShDate.CurrentMonthName agrees with the name in LongMonthNames; otherwise
            // the index is -1.
            li = new ListItem(ShDate.CurrentMonthName(),
                ShDate.CurrentMonth().ToString());
            EditMonthFrom.SelectedIndex = EditMonthFrom.Items.IndexOf(li);
            EditMonthTo.SelectedIndex = EditMonthTo.Items.IndexOf(li);
            EditMonthWeek.SelectedIndex = EditMonthWeek.Items.IndexOf(li);

            // Offsets run from 10 down to -9, so each list holds 20 years, from the current year
            // plus 10 down to the current year minus 9, newest first.
            for (var year = 10; year > -10; year--)
            {
                var y = (ShDate.CurrentYear() + year).ToString();
                li = new ListItem(y, y);
                EditYearMonthFrom.Items.Add(li);
                EditYearMonthTo.Items.Add(li);
                EditYearWeek.Items.Add(li);
            }
            li = new ListItem(ShDate.CurrentYear().ToString(),
                ShDate.CurrentYear().ToString());
            EditYearWeek.SelectedIndex = EditYearWeek.Items.IndexOf(li);
            EditYearMonthFrom.SelectedIndex = EditYearMonthFrom.Items.IndexOf(li);
            EditYearMonthTo.SelectedIndex = EditYearMonthTo.Items.IndexOf(li);
        }

        private void FillEditCards()
        {
            EditCards.DataSource = WorkFlowsDatabase.Instance.Cards.GetCardsUseWf();
            EditCards.DataTextField = "TITLE";
            EditCards.DataValueField = "CARD_NO";
            EditCards.DataBind();
        }

        /// <summary>
        /// Card numbers of the ticked checklist items in list order, empty when none is ticked;
        /// Convert.ToInt32 throws on a value that is not an integer.
        /// </summary>
        public List<int> Cards
        {
            get
            {
                var lst = new List<int>();
                foreach (ListItem l in EditCards.Items)
                {
                    if (l.Selected)
                        lst.Add(Convert.ToInt32(l.Value));
                }
                return lst;
            }
        }


        private string PersianFromDate
        {
            get
            {
                string retVal;
                if (Rb_ShowMonth.Checked)
                {
                    // Month mode starts on day 01 of the chosen start year and month.
                    retVal = string.Format("{0}/{1}/01",
                        UtilitiesTools.ConvertToTowDigitNumber(EditYearMonthFrom.Text),
                        UtilitiesTools.ConvertToTowDigitNumber(EditMonthFrom.Text));
                }
                else
                {
                    // Week n gives day (n-1)*7, and week 1 is moved from 0 to day 1. For example,
                    // week 1 gives day 01 and week 3 gives day 14. Both week bounds use the year
                    // and month of EditYearWeek and EditMonthWeek.
                    var numDay = (Convert.ToInt32(EditFromWeek.SelectedItem.Text) - 1) * 7;
                    if (numDay == 0)
                        numDay = 1;
                    retVal = string.Format("{0}/{1}/{2}",
                        UtilitiesTools.ConvertToTowDigitNumber(EditYearWeek.Text),
                        UtilitiesTools.ConvertToTowDigitNumber(EditMonthWeek.Text),
                        UtilitiesTools.ConvertToTowDigitNumber(numDay.ToString()));
                }
                return retVal;
            }
        }

        /// <summary>
        /// End date. In week mode it is day 01 of the chosen month plus (toWeek - 1) * 7 days, or
        /// plus 7 when that is zero; for example to week 3 gives day 01 plus 14.
        /// </summary>
        private string PersianToDate
        {
            get
            {
                string retVal;
                if (Rb_ShowMonth.Checked)
                {
                    // Month mode ends on day 01 of the chosen end year and month.
                    retVal = string.Format("{0}/{1}/01",
                        UtilitiesTools.ConvertToTowDigitNumber(EditYearMonthTo.Text),
                        UtilitiesTools.ConvertToTowDigitNumber(EditMonthTo.SelectedValue));
                }
                else
                {
                    var numDay = (Convert.ToInt32(EditToWeek.SelectedItem.Text) - 1) * 7;
                    if (numDay == 0)
                        numDay = 7;
                    retVal = ShDate.AddDays(string.Format("{0}/{1}/01",
                        UtilitiesTools.ConvertToTowDigitNumber(EditYearWeek.Text),
                        UtilitiesTools.ConvertToTowDigitNumber(EditMonthWeek.Text)), numDay);
                }
                return retVal;
            }
        }
        private void ShowReport()
        {
            // An empty value means no section item is selected, so the message goes to lblErr and
            // nothing is queried.
            if (EditSections.SelectedValue == "")
            {
                lblErr.Text = "بخشی انتخاب نشده!";
                return;
            }
            lblErr.Text = "";
            var repTitle = "نمودار آمار بخش";
            // Each date property is recomputed on every read from the same control values, so the
            // subtitle and the query dates agree.
            var SubRepTitle = "از " + PersianFromDate + " تا " + PersianToDate;
            var fromDate = ShDate.StrToDate(PersianFromDate);
            var toDate = ShDate.StrToDate(PersianToDate);
            var section = Convert.ToInt32(EditSections.SelectedValue);
            DataTable dt;
            if (Rb_ShowMonth.Checked)
            {
                // Month mode groups on PersianYearMonth. The week branch differs only in its query
                // and in the PersianYearWeek column, with Cnt, Card_No and CardTitle passed the
                // same way.
                dt = WorkFlowsDatabase.Instance.Report.GetCountRequestInMonthForSections(fromDate, toDate, section,
                    Cards);
                
                    StiWebViewer1.Report = OBRILIA.ReportHelper.Base.CreateReport.GetChart(dt, "PersianYearMonth",
                        "Cnt",
                        "Card_No", "CardTitle",
                        repTitle, SubRepTitle);
            }
            else
            {
                dt = WorkFlowsDatabase.Instance.Report.GetCountRequestInWeekForSections(fromDate, toDate, section,
                    Cards);
                StiWebViewer1.Report = OBRILIA.ReportHelper.Base.CreateReport.GetChart(dt, "PersianYearWeek",
                        "Cnt",
                        "Card_No", "CardTitle",
                        repTitle, SubRepTitle);
            }
        }


        protected void BtnShowReport_Click(object sender, ImageClickEventArgs e)
        {
            ShowReport();
        }

    
    }
}
