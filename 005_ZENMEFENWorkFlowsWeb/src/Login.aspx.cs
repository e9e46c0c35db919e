/*
 * Login page that removes a fixed phrase from its title on first load. On an unhandled error it
 * stores the exception in session and redirects to Err.aspx.
 */
using System;

namespace ZENMEFEN.WorkFlows.Web
{
    public partial class Login : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                this.Page.Title = this.Page.Title.Replace("سازمان نمونه ", "");
            }
        }
        protected override void OnError(EventArgs e)
        {
            Session["LastException"] = Context.Server.GetLastError();
            Response.Redirect("~/Err.aspx");
            base.OnError(e);
        }
    }
}
