/*
 * Runs the shift swap request page. The Requests list control raises ShowRequest, and the handler
 * passes that request into the ShiftReplaceRequest editor and opens its popup panel. When the
 * editor raises CancelUserControl, the panel closes and SetEnableGrid is called on the list with
 * true. The panel's inline display style is the only state that records whether the popup is
 * showing.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZENMEFEN.Tools.Component;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.WorkFlows.Web.Employee;

namespace ZENMEFEN.WorkFlows.Web.Employee
{
    public class ShiftReplaceRequest : EmployeeBasePage
    {
        protected HtmlGenericControl PnlprogrammaticPopup;
        protected Label LblDesc;
        protected UC.ShiftReplaceRequest UC_ShiftReplaceRequest1;
        protected UC.Requests Requests1;

        /// <summary>
        /// The subscriptions are made on every request, postbacks included, because ASP.NET does
        /// not keep event handlers between requests and the events are raised after Load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The caption and the hidden initial style are applied once, on the first request;
            // view state carries them forward.
            if (!IsPostBack)
            {
                Requests1.CaptionRequest = "لیست مجوزهای جابجایی در شیفت";
                PnlprogrammaticPopup.Attributes["style"] = "display:none";
            }

            Requests1.ShowRequest += Requests1_ShowRequest;
            UC_ShiftReplaceRequest1.CancelUserControl += UC_ShiftReplaceRequest1_CancelUserControl;
        }

        private void UC_ShiftReplaceRequest1_CancelUserControl(object sender, EventArgs e)
        {
            PnlprogrammaticPopup.Attributes["style"] = "display:none";
            Requests1.SetEnableGrid(sender, true);
        }

        private void Requests1_ShowRequest(object sender, ZENMEFEN.WorkFlows.Web.Employee.ActionEventArgs e)
        {
            UC_ShiftReplaceRequest1.CurrentRequest = e.RequestInfo;
            UC_ShiftReplaceRequest1.RequestID = e.IdRequest;
            PnlprogrammaticPopup.Attributes["style"] = "display:inline";
            // AddNew selects the new-request heading, and any other mode selects the
            // edit-and-delete heading.
            if (e.PgMode == PageModeEnum.AddNew)
            {
                LblDesc.Text = "ثبت درخواست جدید مجوز جابجایی در شیفت";
            }
            else
            {
                LblDesc.Text = "ویرایش و حذف درخواست مجوز جابجایی در شیفت";
            }

            // PageMode and SettingPage come after CurrentRequest and RequestID, so the editor has
            // its request data when SettingPage runs.
            UC_ShiftReplaceRequest1.PageMode = e.PgMode;
            UC_ShiftReplaceRequest1.SettingPage(e.PgMode);
        }
    }
}
