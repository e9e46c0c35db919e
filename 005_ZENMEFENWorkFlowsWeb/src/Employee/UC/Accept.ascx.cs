/*
 * Collects a start and end date, keeps an inclusive day count in step with them, and hands the
 * checked range to the base control's cancel/close event as an AcceptFields object. Both date
 * pickers and the accept path go through SetDuration, which also clears or sets the error label
 * that AcceptRequest reads as its pass/fail signal. SetEnable switches the control to read-only
 * and fills it from the stored record when a parallel-approval row exists for the current request
 * and user. AcceptFields recomputes its own duration from the two dates.
 */
using System;
using System.Globalization;
using System.Web.UI;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public partial class Accept : BaseUC
    {
        public string FDate
        {
            get { return EditSDate.DateSelect; }
            set { EditSDate.DateSelect = value; }
        }

        public string ToDate
        {
            get { return EditEDate.DateSelect; }
            set { EditEDate.DateSelect = value; }
        }

        public string Duration
        {
            get { return EditDuration.Text; }
            set { EditDuration.Text = value; }
        }

        public string Title
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                lblerror.Text = "";
            }
            // Event subscriptions are not kept between requests in Web Forms, so both handlers are
            // attached on every load, postbacks included, outside the IsPostBack check.
            EditSDate.DateChanging += EditSDate_DateChanging;
            EditEDate.DateChanging += EditEDate_DateChanging;
        }

        private void EditEDate_DateChanging(object sender, EventArgs e)
        {
            SetDuration();
        }

        /// <summary>
        /// Clears the error label first, so a non-empty label afterwards means this run rejected
        /// the range. The count is inclusive: start on the 1st and end on the 3rd gives a
        /// difference of 2 days, plus 1, which is 3.
        /// </summary>
        private void SetDuration()
        {
            lblerror.Text = "";
            if (EditSDate.Date <= EditEDate.Date)
            {
                EditDuration.Text = (EditEDate.Date.Subtract(EditSDate.Date).Days + 1).ToString(CultureInfo.InvariantCulture);
            }
            else
                if (EditEDate.IsValid)
                {
                    EditEDate.DateSelect = EditSDate.DateSelect;
                    lblerror.Text = "زمان پایان نمیتواند کوچکتر از زمان شروع میباشد ";
                    EditDuration.Text = "1";
                }
                else
                    EditDuration.Text = "0";
        }

        private void EditSDate_DateChanging(object sender, EventArgs e)
        {
            SetDuration();
        }

        public void SetEnable()
        {
            // A row for this request and the logged-in employee number locks the inputs and hides
            // the accept button. With no row, everything is re-enabled.
            var r = WorkFlowsDatabase.Instance.RequestParallelApproval.Get(CurrentRequest.RequestsId, Mc.UserData.EmpNo);
            if (r != null)
            {
                EditDuration.Enabled = false;
                EditSDate.Enabled = false;
                EditEDate.Enabled = false;
                btnAccept.Visible = false;
                if (!(r["RequestDuration"] is DBNull) && r["RequestDuration"] != null)
                    EditDuration.Text = r["RequestDuration"].ToString();

                if (!(r["FromDate"] is DBNull) && r["FromDate"] != null)
                {
                    EditSDate.DateSelect = ShDate.DateToStr(Convert.ToDateTime(r["FromDate"]), true);
                    // Rebuilds the end date as FromDate plus RequestDuration minus 1, the inverse
                    // of the inclusive count: from the 10th with a duration of 3 gives the 12th.
                    EditEDate.DateSelect = ShDate.DateToStr(Convert.ToDateTime(r["FromDate"]).AddDays(Convert.ToInt32(r["RequestDuration"]) - 1), true);
                }
            }
            else
            {
                EditDuration.Enabled = true;
                EditSDate.Enabled = true;
                EditEDate.Enabled = true;
                btnAccept.Visible = true;
            }
        }

        protected void btnAccept_Click(object sender, EventArgs e)
        {
            AcceptRequest(e);
        }

        /// <summary>
        /// Recomputes and validates the duration first, then checks the range against the current
        /// request, and only then raises the event.
        /// </summary>
        public void AcceptRequest(EventArgs e)
        {
            SetDuration();
            if (!String.IsNullOrEmpty(lblerror.Text)) return;

            // A request without an end date stops here silently, with no message and no event.
            if (CurrentRequest.EndDate == null)
                return;
            // The chosen range must lie inside the request's own start and end dates. Otherwise
            // the allowed range is written to the error label.
            if (CurrentRequest.StartDate > EditSDate.Date || CurrentRequest.EndDate.Value < EditEDate.Date)
            {
                lblerror.Text = "بازه انتخابی باید از " + ShDate.DateToStr(CurrentRequest.StartDate) + " تا " + ShDate.DateToStr(CurrentRequest.EndDate.Value) + " باشد.";
                return;
            }

            lblerror.Text = "";
            // The dates are parsed back from the pickers' strings. Duration is not copied, because
            // AcceptFields derives it.
            var af = new AcceptFields
                {
                    FDate = ShDate.StrToDate(FDate),
                    ToDate = ShDate.StrToDate(ToDate),
                    Title = this.Title
                };
            On_CancelUserControl(af, e);
        }

    }

    public class AcceptFields
    {
        public DateTime FDate { get; set; }
        public DateTime ToDate { get; set; }
        public int Duration
        {
            get
            {
                // Inclusive like SetDuration: equal dates give 1. If ToDate is earlier than FDate,
                // the result is zero or negative.
                return (ToDate - FDate).Days + 1;
            }
        }
        public string Title { get; set; }
    }
}
