/*
 * Employee page whose only content is the Substitute user control; its Page_Load handler does
 * nothing.
 */
using ZENMEFEN.WorkFlows.Web.Employee;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace ZENMEFEN.WorkFlows.Web.Employee
{
    public class Substitute : EmployeeBasePage
    {
        protected UC.Substitute UC_Substitute1;

        protected void Page_Load(object sender, EventArgs e)
        { 
        } 
    }
}
