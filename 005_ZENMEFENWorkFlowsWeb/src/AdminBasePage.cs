using System;
using System.Web.UI;

namespace ZENMEFEN.WorkFlows.Web
{
    /// <summary>
    /// صفحات مدیریتی سیستم اجرا برای BasePage کلاس پایه
    /// </summary>
    public class AdminBasePage : Page
    {
        #region خطایابی
        /// <summary>
        /// رخداد خطا
        /// </summary>
        /// <param name="e"></param>
        protected override void OnError(EventArgs e)
        {
            // SQLExceptionها را نیز می گیرد
            Session["LastException"] = Context.Server.GetLastError();
            // Redirect with endResponse true aborts the thread, so base.OnError below is not
            // reached.
            Response.Redirect("~/Err.aspx", true);

            base.OnError(e);
        }
        #endregion

        public void ShowMessage(string Msg)
        {
            // Message is JavaScript-encoded before being placed in the jAlert string literal.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "Key", "jAlert('" + System.Web.HttpUtility.JavaScriptStringEncode(Msg) + "', 'گردش کار');", true);
        }
    }
}
