/*
 * Hosts the EmployeePrintViewer user control; the page does nothing on load.
 */
using System;

namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public partial class EmployeePrintViewer : AdminBasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
