/*
 * Runs the daily leave request page: a Requests list control opens requests, and a DailyRequest
 * editor inside a popup panel edits them. ShowRequest from the list copies the request into the
 * editor, shows the panel and picks a heading by page mode. CancelUserControl from the editor
 * hides the panel and calls SetEnableGrid on the list with true. The panel's inline display style
 * is the only popup state.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZENMEFEN.Tools.Component;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web.Employee
{
    public class DailyRequest : EmployeeBasePage
    {
        protected HtmlGenericControl PnlprogrammaticPopup;
        protected Label LblDesc;
        protected UC.DailyRequest DailyRequest1;
        protected UC.Requests Requests1;

        /// <summary>
        /// The ShowRequest and CancelUserControl subscriptions are not kept between requests, so
        /// they are attached again on every load, before postback events are raised.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The caption and the hidden popup style are set on the first request only and carried
            // by view state after that.
            if (!IsPostBack)
            {
                Requests1.CaptionRequest = "لیست مجوزهای مرخصی روزانه";
                PnlprogrammaticPopup.Attributes["style"] = "display:none";
            }

            Requests1.ShowRequest += Requests1_ShowRequest;
            DailyRequest1.CancelUserControl += DailyRequest1_CancelUserControl;
        }

        private void DailyRequest1_CancelUserControl(object sender, EventArgs e)
        {
            PnlprogrammaticPopup.Attributes["style"] = "display:none";
            Requests1.SetEnableGrid(sender, true);
        }

        private void Requests1_ShowRequest(object sender, ZENMEFEN.WorkFlows.Web.Employee.ActionEventArgs e)
        {
            DailyRequest1.CurrentRequest = e.RequestInfo;
            DailyRequest1.RequestID = e.IdRequest;
            PnlprogrammaticPopup.Attributes["style"] = "display:inline";

            // AddNew gets the new-request heading, and any other mode gets the edit-and-delete
            // heading.
            if (e.PgMode == PageModeEnum.AddNew)
            {
                LblDesc.Text = "ثبت درخواست جدید مجوز مرخصی روزانه";
            }
            else
            {
                LblDesc.Text = "ویرایش و حذف درخواست مجوز مرخصی روزانه";
            }

            DailyRequest1.PageMode = e.PgMode;
            // The editor's request, id and mode are all assigned before SettingPage(e.PgMode)
            // runs.
            DailyRequest1.SettingPage(e.PgMode);
        }

        protected void btn_fileupload_Click(object sender, EventArgs e)
        {
        }
    }
}
