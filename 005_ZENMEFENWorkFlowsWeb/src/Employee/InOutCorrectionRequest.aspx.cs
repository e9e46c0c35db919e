/*
 * Runs the in/out correction request page. A Requests list control and an InOutCorrectionRequest
 * editor in a popup panel work together. The list's ShowRequest event passes the selected request
 * into the editor, makes the panel visible and sets the heading by page mode. The editor's
 * CancelUserControl event hides the panel and calls SetEnableGrid on the list with true. The
 * panel's inline style attribute is the only record of whether the popup is showing.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZENMEFEN.Tools.Component;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.Employee
{
    public class InOutCorrectionRequest : EmployeeBasePage
    {
        protected HtmlGenericControl PnlprogrammaticPopup;
        protected Label LblDesc;
        protected UC.InOutCorrectionRequest InOutCorrectionRequest1;
        protected UC.Requests Requests1;

        /// <summary>
        /// The handlers are attached again on each load because event subscriptions are not kept
        /// across requests, and postback events fire after Load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // On the first request the caption is set and the popup hidden; view state preserves
            // both on postbacks.
            if (!IsPostBack)
            {
                Requests1.CaptionRequest = "لیست مجوزهای اصلاح ورود و خروج";
                PnlprogrammaticPopup.Attributes["style"] = "display:none";
            }

            Requests1.ShowRequest += Requests1_ShowRequest;
            InOutCorrectionRequest1.CancelUserControl += InOutCorrectionRequest1_CancelUserControl;
        }

        private void InOutCorrectionRequest1_CancelUserControl(object sender, EventArgs e)
        {
            PnlprogrammaticPopup.Attributes["style"] = "display:none";
            Requests1.SetEnableGrid(sender, true);
        }
        private void Requests1_ShowRequest(object sender, ZENMEFEN.WorkFlows.Web.Employee.ActionEventArgs e)
        {
            InOutCorrectionRequest1.CurrentRequest = e.RequestInfo;
            InOutCorrectionRequest1.RequestID = e.IdRequest;
            PnlprogrammaticPopup.Attributes["style"] = "display:inline";

            // AddNew shows the new-request heading, and all other modes show the edit-and-delete
            // heading.
            if (e.PgMode == PageModeEnum.AddNew)
            {
                LblDesc.Text = "ثبت درخواست جدید مجوز اصلاح ورود و خروج";
            }
            else
            {
                LblDesc.Text = "ویرایش و حذف درخواست مجوز اصلاح ورود و خروج";
            }

            // SettingPage is called last, after the request, id and mode are set on the editor.
            InOutCorrectionRequest1.PageMode = e.PgMode;
            InOutCorrectionRequest1.SettingPage(e.PgMode);
        }
    }
}
