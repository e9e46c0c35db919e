/*
 * Access-denied page that shows the MSG query value, or a default Persian notice when MSG is
 * missing or empty. Unhandled errors go to Err.aspx through the session.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace ZENMEFEN.WorkFlows.Web
{
    public partial class NotAccess : System.Web.UI.Page
    {
        protected override void OnError(EventArgs e)
        {
            Session["LastException"] = Context.Server.GetLastError();
            Response.Redirect("~/Err.aspx");
            base.OnError(e);
        }
        private string Msg
        {
            get
            {
                try
                {
                    return string.IsNullOrEmpty(Request.QueryString["MSG"]) ? "شما به این صفحه دسترسی ندارید":Request.QueryString["MSG"] ;
                }catch{
                    return "شما به این صفحه دسترسی ندارید";
                }
            }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Encoding makes any markup in the query value display as literal text.
                lblMSG.Text = HttpUtility.HtmlEncode(Msg);
            }
        }
    }
}
