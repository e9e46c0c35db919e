/*
 * Page code-behind holding a ChangePass control; its load handler does nothing.
 */
using ZENMEFEN.WorkFlows.Web.UC;

namespace ZENMEFEN.WorkFlows.Web.Employee
{
	public class ChangeLogin : EmployeeBasePage
	{
		protected ChangePass ChangePass1;
		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
