/*
 * Runs the overtime request page: a Requests list control selects requests, and an OvertimeRequest
 * editor inside a popup panel shows them. ShowRequest from the list hands the request to the
 * editor, opens the panel and sets the heading by page mode. CancelUserControl from the editor
 * closes the panel and calls SetEnableGrid on the list with true. The panel's inline display style
 * alone tracks whether the popup is open.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZENMEFEN.Tools.Component;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.Employee
{
    public class OvertimeRequest : EmployeeBasePage
    {
        protected HtmlGenericControl PnlprogrammaticPopup;
        protected Label LblDesc;
        protected UC.OvertimeRequest OvertimeRequest1;
        protected UC.Requests Requests1;

        /// <summary>
        /// Handlers are attached on every load because subscriptions are not kept between requests
        /// and these events fire during postback processing after Load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // On the first request only, the list caption is set and the popup starts hidden;
            // later requests rely on view state.
            if (!IsPostBack)
            {
                Requests1.CaptionRequest = "لیست مجوزهای اضافه کاری";
                PnlprogrammaticPopup.Attributes["style"] = "display:none";
            }

            Requests1.ShowRequest += Requests1_ShowRequest;
            OvertimeRequest1.CancelUserControl += OvertimeRequest1_CancelUserControl;
        }

        private void OvertimeRequest1_CancelUserControl(object sender, EventArgs e)
        {
            PnlprogrammaticPopup.Attributes["style"] = "display:none";
            Requests1.SetEnableGrid(sender, true);
        }
        private void Requests1_ShowRequest(object sender, ZENMEFEN.WorkFlows.Web.Employee.ActionEventArgs e)
        {
            OvertimeRequest1.CurrentRequest = e.RequestInfo;
            OvertimeRequest1.RequestID = e.IdRequest;
            PnlprogrammaticPopup.Attributes["style"] = "display:inline";

            // AddNew shows the new-request heading; every other mode shows the edit-and-delete
            // heading.
            if (e.PgMode == PageModeEnum.AddNew)
            {
                LblDesc.Text = "ثبت درخواست جدید مجوز اضافه کاری";
            }
            else
            {
                LblDesc.Text = "ویرایش و حذف درخواست مجوز اضافه کاری";
            }

            // The editor gets its request, id and mode before SettingPage configures it.
            OvertimeRequest1.PageMode = e.PgMode;
            OvertimeRequest1.SettingPage(e.PgMode);
        }
    }
}
