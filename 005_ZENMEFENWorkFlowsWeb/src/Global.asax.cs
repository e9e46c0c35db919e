/*
 * Application lifecycle hooks; Session_Start alone does work, and every other handler is empty.
 */
using System;

namespace ZENMEFEN.WorkFlows.Web
{
    public class Global : System.Web.HttpApplication
    {

        protected void Application_Start(object sender, EventArgs e)
        {

        }

        protected void Session_Start(object sender, EventArgs e)
        {
            // These are static settings on the report helper, so every new session sets both paths
            // to "ReportsContents" for the whole application, not just for that session.
            OBRILIA.ReportHelper.Base.CreateReport.DirectoryReportPath = "ReportsContents";
            OBRILIA.ReportHelper.Base.CreateReport.DirectoryThemesPath = "ReportsContents";
        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {

        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {

        }

        protected void Application_Error(object sender, EventArgs e)
        {
           //رخداد خطای غیرقابل مدیریت در اپلیکیشن
            
        }

        protected void Session_End(object sender, EventArgs e)
        {

        }

        protected void Application_End(object sender, EventArgs e)
        {
            
        }
    }
}
