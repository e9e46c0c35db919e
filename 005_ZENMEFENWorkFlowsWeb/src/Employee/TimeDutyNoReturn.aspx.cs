/*
 * Hosts a request list and an editing control inside a popup panel. Choosing a request in
 * Requests1 opens the panel and sets up TimeDutyNoReturn1 for insert or edit. The control's cancel
 * hides the panel and re-enables the list grid.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.Web.Employee.UC;

namespace ZENMEFEN.WorkFlows.Web.Employee
{
    /// <summary>
    ///  صفحه تردد
    /// </summary>
    /// <remarks>
    ///    شناسه المان: Code_1_It_11<br />
    /// </remarks>
    public partial class TimeDutyNoReturn : EmployeeBasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                MainCls mc = new MainCls();
                // The tolerance label shows only for a positive Parmfile.Tolerance, read as
                // minutes; a value of 15 appears as 00:15:00 in the message.
                lblTolerance.Visible = false;
                //بدست آوردن میزان تحمل در پارامتر
                if (mc.Parmfile.Tolerance > 0)
                {
                    lblTolerance.Visible = true;
                    lblTolerance.Text = "شما مجاز هستید " + TimeSpan.FromMinutes(mc.Parmfile.Tolerance).ToString() + " دقیقه قبل و یا بعد از ساعت درخواست تردد نمایید";
                }

                Requests1.CaptionRequest = "لیست مجوزهای ماموریت ساعتی بدون بازگشت";
                // The popup starts hidden, and its visibility is switched through the style
                // attribute.
                this.PnlprogrammaticPopup.Attributes["style"] = "display:none";
            }
            // Handlers are attached on every request, postbacks included, because event
            // subscriptions made in code are not kept between requests and these control events
            // fire on postback.
            Requests1.ShowRequest += new ActionEventHandler(Requests1_ShowRequest);
            TimeDutyNoReturn1.CancelUserControl += new EventHandler(TimeDuty1_CancelUserControl);
        }
        private void TimeDuty1_CancelUserControl(object sender, EventArgs e)
        {
            PnlprogrammaticPopup.Attributes["style"] = "display:none";
            Requests1.SetEnableGrid(sender, true);
            
        }
        private void Requests1_ShowRequest(object sender, ActionEventArgs e)
        {
            // The request data and id reach the control before the mode is applied, and
            // SettingPage receives the same mode that is stored in PageMode.
            TimeDutyNoReturn1.CurrentRequest = e.RequestInfo;
            TimeDutyNoReturn1.RequestID = e.IdRequest;
            PnlprogrammaticPopup.Attributes["style"] = "display:inline";
            if (e.PgMode == PageModeEnum.Insert)
            {
                LblDesc.Text = "ثبت درخواست جدید مجوز ماموریت ساعتی بدون بازگشت";
            }
            else
            {
                LblDesc.Text = "ویرایش و حذف درخواست مجوز ماموریت ساعتی بدون بازگشت";
            }
            this.TimeDutyNoReturn1.PageMode = e.PgMode;
            this.TimeDutyNoReturn1.SettingPage(e.PgMode);
        }
    }
}
