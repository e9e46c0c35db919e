/*
 * Runs the daily duty request page, which pairs a Requests list control with a DailyDuty editor
 * shown in a popup panel. When the list raises ShowRequest, the handler passes the chosen request
 * to the editor and reveals the panel. When the editor raises CancelUserControl, the panel is
 * hidden again and the list's SetEnableGrid is called with true. Whether the popup shows is held
 * only in the panel's inline style attribute.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZENMEFEN.Tools.Component;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.Employee
{
    public class DailyDuty : EmployeeBasePage
    {
        protected HtmlGenericControl PnlprogrammaticPopup;
        protected Label LblDesc;
        protected UC.DailyDuty DailyDuty1;
        protected UC.Requests Requests1;

        /// <summary>
        /// Both handlers are attached on every request, postbacks included, because event
        /// subscriptions are not kept between requests and these controls raise their events after
        /// Load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // On the first request only, the list caption is set and the popup starts hidden; view
            // state keeps these on postbacks.
            if (!IsPostBack)
            {
                Requests1.CaptionRequest = "لیست مجوزهای ماموریت روزانه";
                PnlprogrammaticPopup.Attributes["style"] = "display:none";
            }

            Requests1.ShowRequest += Requests1_ShowRequest;
            DailyDuty1.CancelUserControl += DailyDuty1_CancelUserControl;
        }

        private void DailyDuty1_CancelUserControl(object sender, EventArgs e)
        {
            PnlprogrammaticPopup.Attributes["style"] = "display:none";
            Requests1.SetEnableGrid(sender, true);
        }

        private void Requests1_ShowRequest(object sender, ZENMEFEN.WorkFlows.Web.Employee.ActionEventArgs e)
        {
            DailyDuty1.CurrentRequest = e.RequestInfo;
            DailyDuty1.RequestID = e.IdRequest;
            PnlprogrammaticPopup.Attributes["style"] = "display:inline";

            if (e.PgMode == PageModeEnum.AddNew)
            {
                LblDesc.Text = "ثبت درخواست جدید مجوز ماموریت روزانه";
            }
            else
            {
                LblDesc.Text = "ویرایش و حذف درخواست مجوز ماموریت روزانه";
            }

            // SettingPage is called only after CurrentRequest, RequestID and PageMode are set on
            // the editor.
            DailyDuty1.PageMode = e.PgMode;
            DailyDuty1.SettingPage(e.PgMode);
        }
    }
}
