/*
 * A page shell that only hosts the EmployeeSupervisor user control; its own Page_Load does
 * nothing.
 */
using ZENMEFEN.WorkFlows.Web.Admin.UC;
using System;

namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public class EmployeeSupervisor : AdminBasePage
    {
        protected ZENMEFEN.WorkFlows.Web.Admin.UC.EmployeeSupervisor EmployeeSupervisor1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
