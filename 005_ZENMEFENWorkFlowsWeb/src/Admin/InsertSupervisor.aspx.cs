/*
 * A page shell that only hosts the InsertSupervisor user control; its own Page_Load does nothing.
 */
using ZENMEFEN.WorkFlows.Web.Admin.UC;
using System;

namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public class InsertSupervisor : AdminBasePage
    {
        protected ZENMEFEN.WorkFlows.Web.Admin.UC.InsertSupervisor InsertSupervisor1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
