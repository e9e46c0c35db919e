/*
 * Employee page that just hosts the WardenControl user control; Page_Load does nothing itself.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZENMEFEN.Tools;
using ZENMEFEN.Tools.Component;

namespace ZENMEFEN.WorkFlows.Web.Employee
{
    public class WardenControl : EmployeeBasePage
    {
        protected UC.WardenControl UC_Control1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
