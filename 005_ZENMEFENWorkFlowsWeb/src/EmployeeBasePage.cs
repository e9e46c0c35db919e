/*
 * Base page for employee pages: any unhandled page error is saved in session as "LastException",
 * then the user is redirected to Err.aspx and the response ends.
 */
using System;
using System.Globalization;
using System.Web.UI;

namespace ZENMEFEN.WorkFlows.Web
{
    public class EmployeeBasePage : Page
    {
        public CultureInfo CEN = new CultureInfo("en-US");


        #region خطایابی
        /// <summary>
        /// رخداد خطا
        /// </summary>
        /// <param name="e"></param>
        protected override void OnError(EventArgs e)
        {
            // SQLExceptionها را نیز می گیرد
            Session["LastException"] = Context.Server.GetLastError();
            Response.Redirect("~/Err.aspx", true);

            base.OnError(e);
        }
        #endregion

    }
}
