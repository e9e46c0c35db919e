/*
 * A page shell that only hosts the InsertManagers user control, with an empty Page_Load of its
 * own.
 */
using ZENMEFEN.WorkFlows.Web.Admin.UC;
using System;

namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public class InsertManagers : AdminBasePage
    {
        protected ZENMEFEN.WorkFlows.Web.Admin.UC.InsertManagers InsertManagers1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
