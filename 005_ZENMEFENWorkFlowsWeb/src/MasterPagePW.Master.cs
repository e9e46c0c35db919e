/*
 * Master page that guards every content page and builds the shared header. Page_Load first asks
 * CheckUserLogin for a redirect path and leaves for the login page when one is returned. Otherwise
 * it records the request time in view state, checks page access on first load, sets culture and
 * caching, and fills the header for an active session. The header text, the visible links and the
 * hidden alert value all come from a fresh MainCls. The button handlers sign the user out or move
 * to employee pages.
 */
using System;
using System.Configuration;
using System.Threading;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.SqlDal;

namespace ZENMEFEN.WorkFlows.Web
{
    public partial class MasterPagePW : MasterPage
    {
        /// <summary>
        /// Kept in view state, so it survives the postbacks of one page but starts empty on each
        /// new page request.
        /// </summary>
        public DateTime? LastRequest
        {
            get {
                return ViewState["LastRequest"] as DateTime? ;
            }
            set
            {
                ViewState["LastRequest"] = value;
            }
        }
        private MainCls _mc;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.UserAgent != null)
            {
                // Adapters are cleared only when "AppleWebKit" occurs after the first character of
                // the user agent string.
                if (Request.UserAgent.IndexOf("AppleWebKit", StringComparison.Ordinal) > 0)
                {
                    Request.Browser.Adapters.Clear();
                }
            }
            
            _mc = new MainCls();
            // The extra text carries the client address and host name, and is used only in the log
            // entry CheckUserLogin writes.
            var redirectPath=CheckUserLogin(_mc.IsSessionActive, Page.Request.Url.LocalPath, _mc.UserData.EmpNo,";ip:" + Page.Request.UserHostAddress + ";host=" + Request.UserHostName);
            if (!String.IsNullOrEmpty(redirectPath))
            {
                // Every branch redirects to the same path. The only difference is that a gap
                // longer than Session.Timeout minutes also registers an alert script first.
                // Example: a last request 25 minutes ago with a 20-minute timeout takes the alert
                // branch.
                if (LastRequest.HasValue)
                {
                    var id = DateTime.Now;
                    if (id.Subtract(LastRequest.Value).TotalMinutes > Session.Timeout)
                    {
                        ScriptManager.RegisterClientScriptBlock(this, GetType(), "Key", "alert('ارتباط با سرور قطع شده است');", true);
                        Response.Redirect(redirectPath);
                    }
                    else
                        Response.Redirect(redirectPath);
                }
                else
                    Response.Redirect(redirectPath);
            }
            // A first load stamps the time and runs the page access check; postbacks only refresh
            // the stamp.
            if (!IsPostBack)
            {
                ViewState["LastRequest"]=DateTime.Now;
                _mc.CheckAccessPage(Page);
            }
            else
            {
                LastRequest =DateTime.Now;
            }
            // The fixed phrase in the title is replaced by the company name from MainCls.
            Page.Title = Page.Title.Replace("سازمان نمونه", _mc.Company);
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            // Sets the thread culture to en-US with '/' as the date separator on every request,
            // and ShDate is given the same separator.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US")
            {
                DateTimeFormat =
                {
                    DateSeparator =
                        "/" //(هر موقع اع داد ها از اين کالچر استفاده ميکند جدا کننده آنها مشخص ميشود ( به انگلیسی
                }
            };
            ShDate.DateSeparator = "/";
            if (_mc.IsSessionActive)
            {               
                // Each role flag prepends its own prefix, so the flag tested last ends up
                // leftmost. A user who is both manager and substitute reads manager, then
                // substitute, then the greeting.
                lblUserInfo.Text = _mc.IsAdmin ? "مدیر سیستم - " + _mc.UserData.FullName + "   خوش آمديد." : _mc.UserData.EmpNo + " " + _mc.UserData.FullName + "   خوش آمديد.";
                if (_mc.UserData.IsSubstitute)
                {
                    lblUserInfo.Text = "جانشین - " + lblUserInfo.Text;
                }
                if (_mc.UserData.IsSupervisor)
                {
                    lblUserInfo.Text = "کارمند دفتری - " + lblUserInfo.Text;
                }
                if (_mc.UserData.IsWarden)
                {
                    lblUserInfo.Text =  "بازرس - " + lblUserInfo.Text;
                }
                if (_mc.UserData.IsEmpMngr)
                {
                    lblUserInfo.Text = "کارتابل خاص - " + lblUserInfo.Text;
                }
                if (_mc.UserData.IsManager)
                {
                    lblUserInfo.Text = "مدیر - " + lblUserInfo.Text;
                }
                lblDateTime.Text = ShDate.CurrentCompleteDateName();
                lblDateTime.Attributes["dir"] = "ltr";
                // The exit and change-password links appear only when a full name is known, and
                // admins never get change-password.
                tdExit.Visible = (_mc.UserData.FullName != "");
                tdChangePass.Visible = tdExit.Visible;
                if (_mc.IsAdmin)
                    tdChangePass.Visible = false;
                bool isAssistant;
                if (_mc.UserData.IsManager)
                {
                    // For a manager, the substitute link shows when no returned section row has
                    // SetManager=0. The conferment link shows when no row has SetConferment=0. An
                    // empty table passes both tests.
                    var dt = WorkFlowsDatabase.Instance.Sections.GetSectionByManager(_mc.UserData.EmpNo);
                    bool mng = dt.Select("SetManager=0").Length == 0;
                    isAssistant = dt.Select("SetConferment=0").Length == 0;
                    tdSubStitute.Visible = mng;
                }
                else
                {
                    tdSubStitute.Visible = false;
                    isAssistant = false;
                }

                tdSSubStitute.Visible = tdSubStitute.Visible;
                tdConferment.Visible = isAssistant;
                tdSConferment.Visible = tdConferment.Visible;
                tdSExit.Visible = tdExit.Visible;
                tdSChangePass.Visible = tdChangePass.Visible;
                if (_mc.StartDate != null)
                {
                    // Uses the same '#'-separated shape that the Default page methods split;
                    // employee 12 with a start date whose OA value is 45000.5 gives "12#45000.5".
                    Edit_AlertData.Value = _mc.UserData.EmpNo + "#" + _mc.StartDate.Value.ToOADate();
                }
                // The photo is served by ReadImage.aspx, keyed by EmpNo; with no stored image the
                // control is hidden.
                if (_mc.UserData.EmpImg == null)
                {
                    ImgEmployee.Visible = false;
                    ImgEmployee.ImageUrl = "";
                }
                else
                {
                    ImgEmployee.ImageUrl = "UC/ReadImage.aspx?EmpNo=" + _mc.UserData.EmpNo;
                    ImgEmployee.Visible = true;
                }

            }
        }

        /// <summary>
        /// Returns an empty string when the user may stay, otherwise a login URL. Not being logged
        /// in, or being refused by GetUserAccessTimeGroup, both give "~/Login.aspx". "?PG=" and the
        /// current path are added unless the path already contains "Login.aspx"; for example
        /// "/Employee/Substitute.aspx" gives "~/Login.aspx?PG=/Employee/Substitute.aspx". Every
        /// redirect is also logged.
        /// </summary>
        public static string CheckUserLogin(bool isLogedIn, string localPath, double currentEmpNo, string ipAndhost)
        {
            string result = "";
            {
                if (!isLogedIn)
                {
                    if (localPath.Contains("Login.aspx"))
                    {
                        result = "~/Login.aspx";
                    }
                    else
                    {
                        result = "~/Login.aspx?PG=" + localPath;
                    }
                }
                else
                {
                    if (!WorkFlowsDatabase.Instance.Users.GetUserAccessTimeGroup(currentEmpNo))
                    {
                        if (localPath.Contains("Login.aspx"))
                        {
                            result = "~/Login.aspx";
                        }
                        else
                        {
                            result = "~/Login.aspx?PG=" + localPath;
                        }
                    }
                }
            }
            if (!string.IsNullOrEmpty(result))
                WorkFlowsDatabase.Instance.Log.Insert("تلاش جهت ورود به برنامه", localPath, currentEmpNo, "CheckUserLogin " + isLogedIn + ipAndhost);
            return result;
        }

        /// <summary>
        /// When a start date exists, open requests are first passed to ManageNotExecuteRequest.
        /// RepairRequest runs when the IsRepairRequest setting is true, and a missing setting
        /// converts to false.
        /// </summary>
        protected void btnExit_Click(object sender, EventArgs e)
        {
            if (_mc.StartDate != null)
                WorkFlowsDatabase.Instance.Requests.ManageNotExecuteRequest(_mc.StartDate.Value, _mc.UserData.EmpNo,
                    _mc.Parmfile.RegisterTolerance);
            if (Convert.ToBoolean(ConfigurationManager.AppSettings["IsRepairRequest"]))
            {
                WorkFlowsDatabase.Instance.Requests.RepairRequest();
            }
            // Session data is cleared and the session is abandoned before any redirect.
            Session.Clear();
            Session.RemoveAll();
            Session.Abandon();
            // A non-empty domain, or a true UseCasLogin setting, takes the forms sign-out path and
            // redirects to the configured ExitUrl; otherwise the user goes to Login.aspx.
            if (!string.IsNullOrEmpty(_mc.Parmfile.Domain) && !string.IsNullOrEmpty(_mc.Parmfile.Domain))
            {
                FormsAuthentication.SignOut();
                HttpContext.Current.Session.Clear();
                HttpContext.Current.User = null;
                Thread.CurrentPrincipal = null;
                Response.Cache.SetNoStore();
                FormsAuthentication.RedirectToLoginPage();
                Response.Redirect(ResolveUrl(ConfigurationManager.AppSettings["ExitUrl"]));
            }
            else
                if (Convert.ToBoolean(ConfigurationManager.AppSettings["UseCasLogin"]))
                {
                    FormsAuthentication.SignOut();
                    HttpContext.Current.Session.Clear();
                    HttpContext.Current.User = null;
                    Thread.CurrentPrincipal = null;
                    Response.Cache.SetNoStore();
                    FormsAuthentication.RedirectToLoginPage();
                    Response.Redirect(ResolveUrl(ConfigurationManager.AppSettings["ExitUrl"]));
                }
                else
                    Response.Redirect("~/Login.aspx");
        }

        /// <summary>
        /// This handler and the two below only redirect to their employee pages.
        /// </summary>
        protected void BtnChangePass_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/Employee/ChangeLogin.aspx");
        }

        protected void BtnSubStitute_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/Employee/Substitute.aspx");
        }

        protected void BtnConferment_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/Employee/Conferment.aspx");
        }
    }
}
