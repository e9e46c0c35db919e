/*
 * A page shell that only hosts the InsertWarden user control, with an empty Page_Load of its own.
 */
using ZENMEFEN.WorkFlows.Web.Admin.UC;
using System;

namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public class InsertWarden : AdminBasePage
    {
        protected ZENMEFEN.WorkFlows.Web.Admin.UC.InsertWarden InsertWarden1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
