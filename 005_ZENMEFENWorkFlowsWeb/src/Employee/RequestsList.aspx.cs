/*
 * Employee page hosting the RequestsList user control; Page_Load does no work of its own.
 */
using System;
using ZENMEFEN.WorkFlows.Web.Employee;

namespace ZENMEFEN.WorkFlows.Web.Employee
{
    public class RequestsList : EmployeeBasePage
    {
        protected UC.RequestsList RequestsList1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
