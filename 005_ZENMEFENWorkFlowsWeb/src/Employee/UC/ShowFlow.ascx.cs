/*
 * Shows the approval steps of one request in a repeater, with a close button that raises the base
 * control's cancel event.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.WorkFlows.Web.UC;

namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public class ShowFlow : BaseUC
    {
        protected HtmlGenericControl divrequestId;
        protected Repeater FlowRepeater;
        protected Button btnClose;

        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
        /// <summary>
        /// Sets the heading to include the request number, binds the steps from GetFlows, and
        /// returns true on every call.
        /// </summary>
        public bool CreateFlow(int requestId)
        {
            divrequestId.InnerText = "مراحل وضعیت تایید درخواست " + requestId.ToString();
            FlowRepeater.DataSource =WorkFlowsDatabase.Instance.MoveUp.GetFlows(requestId);
            FlowRepeater.DataBind();
            return true;
        }

        protected void btnClose_Click(object sender, EventArgs e)
        {
            On_CancelUserControl(sender,e);
        }
    }
}
