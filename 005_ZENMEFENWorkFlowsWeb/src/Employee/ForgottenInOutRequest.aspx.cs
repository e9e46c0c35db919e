/*
 * Runs the forgotten in/out request page. The Requests list control raises ShowRequest, and the
 * handler loads that request into the ForgottenInOutRequest editor and opens the popup panel that
 * holds it. The editor raises CancelUserControl, which closes the panel and calls SetEnableGrid on
 * the list with true. The popup's open or closed state is stored only as the panel's inline
 * display style.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZENMEFEN.Tools.Component;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.Employee
{
    public class ForgottenInOutRequest : EmployeeBasePage
    {
        protected HtmlGenericControl PnlprogrammaticPopup;
        protected Label LblDesc;
        protected UC.ForgottenInOutRequest ForgottenInOutRequest1;
        protected UC.Requests Requests1;

        /// <summary>
        /// Event subscriptions do not survive between requests, so both handlers are attached on
        /// every load, postbacks included, ahead of the postback events that use them.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The caption and the initial hidden style are set once, on the first request, and
            // view state keeps them on later requests.
            if (!IsPostBack)
            {
                Requests1.CaptionRequest = "لیست مجوزهای ورود و خروج فراموش شده";
                PnlprogrammaticPopup.Attributes["style"] = "display:none";
            }
            
            Requests1.ShowRequest += Requests1_ShowRequest;
            ForgottenInOutRequest1.CancelUserControl += ForgottenInOutRequest1_CancelUserControl;
        }

        private void ForgottenInOutRequest1_CancelUserControl(object sender, EventArgs e)
        {
            PnlprogrammaticPopup.Attributes["style"] = "display:none";
            Requests1.SetEnableGrid(sender, true);
        }
        private void Requests1_ShowRequest(object sender, ActionEventArgs e)
        {
            ForgottenInOutRequest1.CurrentRequest = e.RequestInfo;
            ForgottenInOutRequest1.RequestID = e.IdRequest;
            PnlprogrammaticPopup.Attributes["style"] = "display:inline";

            // PageModeEnum.AddNew selects the new-request heading, and every other mode selects
            // the edit-and-delete heading.
            if (e.PgMode == PageModeEnum.AddNew)
            {
                LblDesc.Text = "ثبت درخواست جدید مجوز ورود و خروج فراموش شده";
            }
            else
            {
                LblDesc.Text = "ویرایش و حذف درخواست مجوز ورود و خروج فراموش شده";
            }

            // PageMode is set before SettingPage is called, so the editor already holds the
            // request, its id and its mode when SettingPage runs.
            ForgottenInOutRequest1.PageMode = e.PgMode;
            ForgottenInOutRequest1.SettingPage(e.PgMode);
        }
    }
}
