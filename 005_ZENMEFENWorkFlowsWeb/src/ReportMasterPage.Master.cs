/*
 * Guards and decorates report pages: each load runs a login check that may redirect, checks page
 * access on the first load, turns off caching, sets a Persian culture with "/" dates, and fills
 * the header greeting, date and link cells. Exit clears and abandons the session, then goes to the
 * login page.
 */
using System;
using System.Web;
using System.Threading;
using System.Globalization;
using ZENMEFEN.Tools;

namespace ZENMEFEN.WorkFlows.Web
{
    public partial class ReportMasterPagePW : System.Web.UI.MasterPage
    {
        MainCls MC = null;
        protected void  Page_Load(object sender, EventArgs e)
        {
            MC = new MainCls();
            // The client part reads ";ip:<address>;host=<name>"; any non-empty returned string is
            // used as the redirect URL.
            string s = MasterPagePW.CheckUserLogin((bool)MC.IsSessionActive, this.Page.Request.Url.LocalPath, MC.UserData.EmpNo, ";ip:" + this.Page.Request.UserHostAddress + ";host=" + Request.UserHostName);
            if (!string.IsNullOrEmpty(s))
            {
                Response.Redirect(s);
            }
            if (!IsPostBack)
            {
                MC.CheckAccessPage(Page);
            }
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fa-IR") { DateTimeFormat = { DateSeparator = "/" } };
            ShDate.DateSeparator = "/";

            if ((bool)MC.IsSessionActive)
            {
                lblUserInfo.Text = MC.IsAdmin ? MC.UserData.FullName + "   خوش آمديد." : MC.UserData.EmpNo + " " + MC.UserData.FullName + "   خوش آمديد.";
                lblDateTime.Text = ShDate.CurrentCompleteDateName();
                lblDateTime.Attributes["dir"] = "ltr";
                // Exit and change-password cells show only for a non-empty full name, admins never
                // see change-password, and each separator cell mirrors its link's cell.
                tdExit.Visible = MC.UserData.FullName != "";
                tdChangePass.Visible = tdExit.Visible;
                if (MC.IsAdmin)
                {
                    tdChangePass.Visible = false;
                }
                tdSExit.Visible = tdExit.Visible;
                tdSChangePass.Visible = tdChangePass.Visible;
            }
        }

        protected void btnExit_Click(object sender, EventArgs e)
        {
            Session.Clear();
            Session.Abandon();
            Response.Redirect("~/Login.aspx");
        }

        protected void BtnChangePass_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/Employee/ChangeLogin.aspx");
        }
    }
}
