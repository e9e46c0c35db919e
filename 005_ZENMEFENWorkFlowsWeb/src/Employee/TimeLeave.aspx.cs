/*
 * Runs the hourly leave request page. The Requests list control raises ShowRequest, and the
 * handler loads that request into the TimeLeave editor and opens its popup panel. The editor
 * raises CancelUserControl, which closes the panel and calls SetEnableGrid on the list with true.
 * On the first request a tolerance notice is shown when Parmfile.Tolerance is above zero.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.Web.Employee;

namespace ZENMEFEN.WorkFlows.Web.Employee
{
    public class TimeLeave : EmployeeBasePage
    {
        protected HtmlGenericControl PnlprogrammaticPopup;
        protected Label LblDesc;
        protected UC.TimeLeave TimeLeave1;
        protected Label lblTolerance;
        protected UC.Requests Requests1;

        /// <summary>
        /// The two event handlers are attached on every load, since subscriptions are not kept
        /// between requests.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                var mc = new MainCls();
                // The label starts hidden and is made visible only when the tolerance is positive;
                // this choice is made on the first request and then kept by view state.
                lblTolerance.Visible = false;
                if (mc.Parmfile.Tolerance > 0)
                {
                    lblTolerance.Visible = true;
                    // The minutes become a TimeSpan in its default text form, so 20 appears as
                    // 00:20:00 and 75 as 01:15:00.
                    lblTolerance.Text = "شما مجاز هستید " +
                                        TimeSpan.FromMinutes(mc.Parmfile.Tolerance) +
                                        " دقیقه قبل و یا بعد از ساعت درخواست تردد نمایید";

                    // The note is added only when the tolerance notice is shown. Label text is
                    // rendered without HTML encoding, so the br tag starts a new line.
                    lblTolerance.Text += "<br /> ساعت بصورت 24 ساعته (ساعت 14 به جای 2 ب ظ)";
                }

                Requests1.CaptionRequest = "لیست مجوزهای مرخصی ساعتی";
                PnlprogrammaticPopup.Attributes["style"] = "display:none";
            }

            Requests1.ShowRequest += Requests1_ShowRequest;
            TimeLeave1.CancelUserControl += TimeLeave1_CancelUserControl;
        }

        private void TimeLeave1_CancelUserControl(object sender, System.EventArgs e)
        {
            PnlprogrammaticPopup.Attributes["style"] = "display:none";
            Requests1.SetEnableGrid(sender, true);
        }
        private void Requests1_ShowRequest(object sender, ZENMEFEN.WorkFlows.Web.Employee.ActionEventArgs e)
        {
            TimeLeave1.CurrentRequest = e.RequestInfo;
            TimeLeave1.RequestID = e.IdRequest;
            PnlprogrammaticPopup.Attributes["style"] = "display:inline";

            // AddNew selects the new-request heading, and any other mode selects the
            // edit-and-delete heading.
            if (e.PgMode == PageModeEnum.AddNew)
            {
                LblDesc.Text = "ثبت درخواست جدید مجوز مرخصی ساعتی";
            }
            else
            {
                LblDesc.Text = "ویرایش و حذف درخواست مجوز مرخصی ساعتی";
            }

            // The request, its id and the mode are all set before SettingPage runs.
            TimeLeave1.PageMode = e.PgMode;
            TimeLeave1.SettingPage(e.PgMode);
        }
    }
}
