/*
 * Runs the leave addition and reduction request page. The Requests list raises ShowRequest with
 * the chosen request, and the handler fills the LeaveAdditionRequest editor and shows the popup
 * panel containing it. The editor raises CancelUserControl, and its handler hides the panel and
 * calls SetEnableGrid on the list with true. The popup's visibility is kept only in the panel's
 * inline style.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZENMEFEN.Tools.Component;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.Employee
{
    public class LeaveAdditionRequest : EmployeeBasePage
    {
        protected HtmlGenericControl PnlprogrammaticPopup;
        protected Label LblDesc;
        protected UC.LeaveAdditionRequest LeaveAdditionRequest1;
        protected UC.Requests Requests1;

        /// <summary>
        /// Both subscriptions must be made on every load, postbacks included, because they are not
        /// persisted and the events are raised after Load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The caption and the hidden popup are set up once on the first request and then
            // carried by view state.
            if (!IsPostBack)
            {
                Requests1.CaptionRequest = "لیست مجوزهای افزایش و کاهش مرخصی";
                PnlprogrammaticPopup.Attributes["style"] = "display:none";
            }

            Requests1.ShowRequest += Requests1_ShowRequest;
            LeaveAdditionRequest1.CancelUserControl += LeaveAdditionRequest1_CancelUserControl;
        }

        private void LeaveAdditionRequest1_CancelUserControl(object sender, EventArgs e)
        {
            PnlprogrammaticPopup.Attributes["style"] = "display:none";
            Requests1.SetEnableGrid(sender, true);
        }
        private void Requests1_ShowRequest(object sender, ZENMEFEN.WorkFlows.Web.Employee.ActionEventArgs e)
        {
            LeaveAdditionRequest1.CurrentRequest = e.RequestInfo;
            LeaveAdditionRequest1.RequestID = e.IdRequest;
            PnlprogrammaticPopup.Attributes["style"] = "display:inline";
            // AddNew takes the first heading, and any other mode takes the second.
            LblDesc.Text = e.PgMode == PageModeEnum.AddNew ? "ثبت درخواست جدید مجوز افزایش و کاهش مرخصی" : "ویرایش و حذف درخواست مجوز افزایش و کاهش مرخصی";

            // SettingPage follows the request, id and mode assignments.
            LeaveAdditionRequest1.PageMode = e.PgMode;
            LeaveAdditionRequest1.SettingPage(e.PgMode);
        }
    }
}
