/*
 * Page hosting a request list and an editor control shown as a popup panel. The list's ShowRequest
 * event passes the request, its id and the page mode to the editor, sets the popup caption by mode
 * and shows the panel; the editor's cancel event hides the panel and re-enables the list's grid.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace ZENMEFEN.WorkFlows.Web.Employee
{
	public class InOutTypeCorrectionRequest : EmployeeBasePage
	{
		protected HtmlGenericControl PnlprogrammaticPopup;
		protected Label LblDesc;
		protected UC.InOutTypeCorrectionRequest InOutTypeCorrectionRequest1;
		protected UC.Requests Requests1;
		protected void Page_Load(object sender, EventArgs e)
		{
			if (!IsPostBack)
			{
				Requests1.CaptionRequest = @"لیست مجوزهای اضافه کاری تردد";
				PnlprogrammaticPopup.Attributes["style"] = "display:none";
			}
			// Handlers are attached on every load, postbacks included, because event subscriptions
			// are not kept between requests.
			Requests1.ShowRequest += Requests1_ShowRequest;
			InOutTypeCorrectionRequest1.CancelUserControl += InOutCorrectionRequest1_CancelUserControl;
		}
		private void InOutCorrectionRequest1_CancelUserControl(Object sender, EventArgs e)
		{
			PnlprogrammaticPopup.Attributes["style"] = "display:none";
			Requests1.SetEnableGrid(sender, true);
		}
		private void Requests1_ShowRequest(Object sender, ActionEventArgs e)
		{
			InOutTypeCorrectionRequest1.CurrentRequest = e.RequestInfo;
			InOutTypeCorrectionRequest1.RequestID = e.IdRequest;
			PnlprogrammaticPopup.Attributes["style"] = "display:inline";
			LblDesc.Text = e.PgMode == Model.PageModeEnum.New ? "ثبت درخواست جدید مجوز اضافه کاری تردد" : "ویرایش و حذف درخواست مجوز اضافه کاری تردد";
			InOutTypeCorrectionRequest1.PageMode = e.PgMode;
			InOutTypeCorrectionRequest1.SettingPage(e.PgMode);
		}
	}
}
