/*
 * Employee page that only hosts the RequestsArchive user control; Page_Load does nothing itself.
 */
using System;
using ZENMEFEN.WorkFlows.Web.Employee;

namespace ZENMEFEN.WorkFlows.Web.Employee
{
    public class RequestsArchive : EmployeeBasePage
    {
        protected UC.RequestsArchive RequestsArchive1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
