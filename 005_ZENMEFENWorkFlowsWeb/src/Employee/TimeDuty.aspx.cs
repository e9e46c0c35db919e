/*
 * Runs the hourly duty request page. A Requests list control and a TimeDuty editor in a popup
 * panel work together. The list's ShowRequest event loads the request into the editor, shows the
 * panel and sets the heading by page mode. The editor's CancelUserControl event hides the panel
 * and calls SetEnableGrid on the list with true. On the first request the page also shows a
 * tolerance notice, but only when Parmfile.Tolerance is positive.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZENMEFEN.Tools;
using ZENMEFEN.Tools.Component;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.WorkFlows.Web.Employee;

namespace ZENMEFEN.WorkFlows.Web.Employee
{
    public class TimeDuty : EmployeeBasePage
    {
        protected HtmlGenericControl PnlprogrammaticPopup;
        protected Label LblDesc;
        protected UC.TimeDuty TimeDuty1;
        protected Label lblTolerance;
        protected UC.Requests Requests1;

        /// <summary>
        /// Event handlers are reattached on every load because subscriptions are not kept across
        /// requests.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                var mc = new MainCls();
                // The label starts hidden and is shown only when the tolerance is positive; view
                // state keeps that choice on postbacks.
                lblTolerance.Visible = false;
                if (mc.Parmfile.Tolerance > 0)
                {
                    lblTolerance.Visible = true;
                    // The tolerance in minutes is turned into a TimeSpan and concatenated with its
                    // default text form, so 15 appears as 00:15:00 and 90 as 01:30:00.
                    lblTolerance.Text = "شما مجاز هستید " + TimeSpan.FromMinutes(mc.Parmfile.Tolerance) + " دقیقه قبل و یا بعد از ساعت درخواست تردد نمایید";
                }
                
                Requests1.CaptionRequest = "لیست مجوزهای ماموریت ساعتی";
                PnlprogrammaticPopup.Attributes["style"] = "display:none";
            }

            Requests1.ShowRequest += Requests1_ShowRequest;
            TimeDuty1.CancelUserControl += TimeDuty1_CancelUserControl;
        }

        private void TimeDuty1_CancelUserControl(object sender, System.EventArgs e)
        {
            PnlprogrammaticPopup.Attributes["style"] = "display:none";
            Requests1.SetEnableGrid(sender, true);
        }
        private void Requests1_ShowRequest(object sender, ZENMEFEN.WorkFlows.Web.Employee.ActionEventArgs e)
        {
            TimeDuty1.CurrentRequest = e.RequestInfo;
            TimeDuty1.RequestID = e.IdRequest;
            PnlprogrammaticPopup.Attributes["style"] = "display:inline";

            // AddNew gets the new-request heading, and all other modes get the edit-and-delete
            // heading.
            if (e.PgMode == PageModeEnum.AddNew)
            {
                LblDesc.Text = "ثبت درخواست جدید مجوز ماموریت ساعتی";
            }
            else
            {
                LblDesc.Text = "ویرایش و حذف درخواست مجوز ماموریت ساعتی";
            }

            // SettingPage is called after the request, id and mode are set on the editor.
            TimeDuty1.PageMode = e.PgMode;
            TimeDuty1.SettingPage(e.PgMode);
        }
    }
}
