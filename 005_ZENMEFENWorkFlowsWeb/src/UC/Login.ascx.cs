/*
 * Drives sign-in for the workflow site. On a first, non-postback load it checks a serial number
 * against the configured code place and clears the session except for the failed-attempt counter.
 * It may then sign the user in at once, either from the Windows identity through Active Directory
 * or from a CAS ticket. On a button click it checks the captcha, then looks up the typed
 * credentials among admin users, then employees, then optionally a further user source. Each
 * successful path stores the user on the MainCls instance built in Page_Load, and ends in
 * EnterToSystem or EntertoSystem. Those methods set the archive start date, run request upkeep for
 * non-admins, log the entry and redirect to a checked return URL.
 */
using System;
using System.DirectoryServices;
using System.Reflection;
using System.Resources;
using System.Web;
using System.Web.Security;
using System.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.WorkFlows.Model;
namespace ZENMEFEN.WorkFlows.Web.UC
{
    public partial class Login : System.Web.UI.UserControl
    {
        /// <summary>
        /// A new instance is created on every request in Page_Load, so any member that runs before
        /// Page_Load would find it null.
        /// </summary>
        private MainCls _mc;
        /// <summary>
        /// Fills in the company, the application version and the two serials on _mc, and returns
        /// true only when codePlace equals the serial stored in PwkaraSerial. It reads
        /// fixed-position fields from the embedded string first. If any parse there throws, it
        /// falls back to the assembly trademark attribute. If that also throws, the result is
        /// false.
        /// </summary>
        public bool HaveAccess(long codePlace)
        {
            string strCompanyName = "owner@company.example";
            _mc.Company = strCompanyName;
            Assembly asemblyInfo = Assembly.GetExecutingAssembly();
            _mc.appVersion = _mc.GetFileVer(asemblyInfo);
            const string str = "XXXXXXXXXXXXXXXXXX------------------------------------------------------------------------------------------------------------------------";
            try
            {
                // The two-digit fields at offsets 18, 20 and 22 give the lengths of three fields
                // that follow from offset 24. For example, "05", "03" and "04" mean the company is
                // characters 24–28, WorFlowSerial is 29–31 and PwkaraSerial is 32–35.
                var iora = Convert.ToInt32(str.Substring(18, 2));
                var iorg = Convert.ToInt32(str.Substring(20, 2));
                var iors = Convert.ToInt32(str.Substring(22, 2));
                _mc.Company = str.Substring(24, iora);
                _mc.WorFlowSerial = Convert.ToInt32(str.Substring(24 + iora, iorg));
                _mc.PwkaraSerial = Convert.ToInt32(str.Substring(24 + iora + iorg, iors));
                return codePlace == _mc.PwkaraSerial;
            }
            catch
            {
                try
                {
                    object[] atcs = asemblyInfo.GetCustomAttributes(typeof(AssemblyTrademarkAttribute), false);
                    string strTradeMark = ((AssemblyTrademarkAttribute)atcs[0]).Trademark;
                    // The company is the text between the first and the last '#' of the trademark.
                    _mc.Company = strTradeMark.Substring(strTradeMark.IndexOf("#") + 1, strTradeMark.LastIndexOf("#") - strTradeMark.IndexOf("#") - 1);
                    // PwkaraSerial is the ten digits just before the last '@', and WorFlowSerial
                    // is the ten digits just after the last '#'. Each is XORed with 128128128
                    // before it is stored.
                    _mc.PwkaraSerial = (long.Parse(strTradeMark.Substring(strTradeMark.LastIndexOf("@") - 10, 10)) ^ 128128128);
                    _mc.WorFlowSerial = (long.Parse(strTradeMark.Substring(strTradeMark.LastIndexOf("#") + 1, 10)) ^ 128128128);
                    return codePlace == _mc.PwkaraSerial;
                }
                catch
                {
                    return false;
                }
            } 
        }

        /// <summary>
        /// A missing session entry converts to 0, so a new session starts with no failures counted.
        /// </summary>
        public int LoginTryCount
        {
            get
            {
                return Convert.ToInt32(Session["ltc"]);
            }
            set
            {
                Session["ltc"] = value;
            }
        }
        /// <summary>
        /// Falls back to "~/Default.aspx" when PG is missing, contains "NotAccess", or fails
        /// IsLocalUrl. As a result, a redirect after login never leaves this site's host.
        /// </summary>
        private string PageOlderUrl
        {
            get
            {
                if (string.IsNullOrEmpty((Request.QueryString["PG"])) || (Request.QueryString["PG"].Contains("NotAccess")))
                    return "~/Default.aspx";
                if (!IsLocalUrl(Request.QueryString["PG"]))
                    return "~/Default.aspx";
                return Request.QueryString["PG"];
            }
        }

        /// <summary>
        /// Accepts "~/" paths and anything the Uri class parses as relative. It accepts an absolute
        /// URL only when the scheme is http or https and the host equals the current request's
        /// host, ignoring case. For example, "/Forms/List.aspx" passes as relative, and an https
        /// URL naming a different host fails.
        /// </summary>
        private bool IsLocalUrl(string url)
        {
            string trimmed = url.Trim();
            if (trimmed.StartsWith("~/"))
                return true;
            // This must run before the relative test, because "//host/path" also parses as a
            // relative Uri, and browsers treat it as a link to another host.
            if (trimmed.StartsWith("//") || trimmed.StartsWith("/\\") || trimmed.StartsWith("\\"))
                return false;
            Uri relative;
            if (Uri.TryCreate(trimmed, UriKind.Relative, out relative))
                return true;
            Uri absolute;
            return Uri.TryCreate(trimmed, UriKind.Absolute, out absolute)
                   && (absolute.Scheme == Uri.UriSchemeHttp || absolute.Scheme == Uri.UriSchemeHttps)
                   && string.Equals(absolute.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// _mc is rebuilt on every request, postbacks included, because the button handler depends
        /// on it.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            BtnLogin.Focus();
            _mc = new MainCls();
            if (!IsPostBack)
            {
                // This ViewState entry is never read here; the captcha decisions use the
                // session-backed LoginTryCount.
                ViewState.Add("ltc", 0);
                // The captcha rows appear from the start once more than two attempts have failed,
                // that is, from the fourth try on.
                trcaptcha.Visible = LoginTryCount > 2;
                trcaptchaValue.Visible = LoginTryCount > 2;
                // Session.Clear drops whatever an earlier user left in the session. The counter is
                // saved and restored around it so that reloading the page does not reset the
                // failure count.
                var ltc = Session["ltc"];
                Session.Clear();
                Session["ltc"] = ltc;
                // The same XORed code place is stored for display and passed to the serial check
                // below.
                _mc.CodePlace = ((_mc.Parmfile.CodePlace ^ 19937).ToString(System.Globalization.CultureInfo.InvariantCulture));
                if (HaveAccess(_mc.Parmfile.CodePlace ^ 19937))
                {
                    BtnLogin.Visible = true;
                    // The form shows only when no employee is already held in _mc.UserData. If a
                    // domain is configured and the request carries an authenticated Windows
                    // identity, Active Directory sign-in is tried straight away.
                    if (_mc.UserData == null || _mc.UserData.EmpNo < 1)
                    {
                        Pan_Login.Visible = true;
                        if (!string.IsNullOrEmpty(_mc.Parmfile.Domain) && !string.IsNullOrEmpty(_mc.Parmfile.Domain) && Page.User.Identity.IsAuthenticated)
                            EntertoSystem();
                    }
                    else
                        Pan_Login.Visible = false;
                    // When UseCasLogin is true, the CAS client validates the request and returns
                    // the validation XML. Setting XmlResolver to null keeps the parser from
                    // resolving external entities.
                    if (Convert.ToBoolean(System.Web.Configuration.WebConfigurationManager.AppSettings["UseCasLogin"]) == true)
                    {

                        var Client = new DotNetCASClient.DotNetCASClientServiceValidate();
                        string xml = Client.Authenticate(Request, Response, true);

                        XmlDocument documentXML = new XmlDocument();
                        documentXML.XmlResolver = null;
                        documentXML.LoadXml(xml);

                        // Only attribute blocks with a cas:utNationalCode child count. The code
                        // equal to the AdminNationalID setting signs in as a built-in admin row
                        // with EmpNo 0, without any database lookup. Any other code goes through
                        // the employee lookup and UserDataIsValid, which stores the row on _mc
                        // when it passes.
                        XmlNodeList nodes = documentXML.GetElementsByTagName("cas:attributes");

                        foreach (XmlNode node in nodes)
                        {
                            if (node != null)
                                if (node["cas:utNationalCode"] != null)
                                {
                                    bool IsUserValid = false;
                                    string strNationalCode = node["cas:utNationalCode"].InnerText;
                                    if (strNationalCode == System.Web.Configuration.WebConfigurationManager.AppSettings["AdminNationalID"])
                                    {
                                        UserActiveRow userActive = new UserActiveRow
                                        {
                                            EmpNo = 0, Section = "", IsSupervisor = false, IsManager = false, IsSubstitute = false, IsEmpMngr = false, Name = "", Family = "", GrpNo = 0, EndDate = DateTime.Now, IsUniq = false, IsWarden = true, WardenDayCount = 9999, WardenJustInShift = false, WardenIsShowRequest = true, WardenIsShowReview = true, IsParallelApprove = false
                                        };
                                        _mc.IsAdmin = true;
                                        _mc.UserPassword = "cas";
                                        _mc.UserCode = strNationalCode;
                                        _mc.UserData = userActive;
                                        IsUserValid = true;
                                    }
                                    else
                                    {
                                        UserActiveRow userActive = WorkFlowsDatabase.Instance.Employee.GetByNationalId(strNationalCode);
                                        IsUserValid = UserDataIsValid(userActive);
                                    }
                                    // EnterToSystem ends with Response.Redirect, which by default
                                    // ends the response, so the loop stops at the first valid
                                    // user.
                                    if (IsUserValid)
                                    {
                                        EnterToSystem();
                                    }
                                }
                        }
                    }
                }
                else
                {
                    // When the serial check fails, the login button is hidden and the serial that
                    // the code expected is shown.
                    BtnLogin.Visible = false;
                    lblErr.Text = "شما مجاز به استفاده از سیستم نمیباشید<br />لطفا شماره سریال را چک کنید<br />سریال سازگار :" + _mc.PwkaraSerial.ToString();
                }
            }
        }
        /// <summary>
        /// Signs in from the Windows identity. GetEmpNoInActiveDirectory returns 0 when the lookup
        /// fails or finds nothing, which is reported as a domain setting error. It returns -10 for
        /// the admin marker, which loads the "Admin" user row. Any other value is treated as an
        /// employee number. After that the steps match EnterToSystem, except that the log text
        /// marks the entry as an Active Directory login.
        /// </summary>
        private void EntertoSystem()
        {
            var empNo = GetEmpNoInActiveDirectory(_mc.Parmfile.Domain);
            if (empNo == 0)
            {
                lblErr.Text = "تنظیمات Domain صحیح نمی باشد." + this.Page.User.Identity.Name + "-" + _mc.Parmfile.Domain;
                return;
            }
            UserActiveRow userActive;
            // The number is written into the user-name box because UserDataIsValid and the admin
            // branch copy UserCode from that box.
            RTxt_UserName.Text = empNo.ToString();
            var isValid = false;
            if (empNo == -10)
            {
                userActive = WorkFlowsDatabase.Instance.Users.GetById("Admin");
                if (userActive != null)
                {
                    _mc.IsAdmin = true;
                    _mc.UserPassword = RTxt_Pass.Text;
                    _mc.UserCode = RTxt_UserName.Text;
                    isValid = true;
                    _mc.UserData = userActive;
                }
            }
            else
            {
                userActive = WorkFlowsDatabase.Instance.Employee.GetDataByEmpNoForLogin(empNo);
                isValid = UserDataIsValid(userActive);
            }
            if (isValid)
            {
                SetStartDate();
                if (!_mc.IsAdmin)
                {
                    if (_mc.StartDate.HasValue)
                        WorkFlowsDatabase.Instance.Requests.ManageNotExecuteRequest(_mc.StartDate.Value, _mc.UserData.EmpNo, _mc.Parmfile.RegisterTolerance);
                    if (System.Convert.ToBoolean(ConfigurationManager.AppSettings["IsRepairRequest"]))
                        WorkFlowsDatabase.Instance.Requests.RepairRequest();
                }
                WorkFlowsDatabase.Instance.Log.Insert("ورود به برنامه از طریق active directory", Page.Request.Url.LocalPath, _mc.UserData.EmpNo, "LoginUser : " + _mc.UserCode + ";ip:" + Request.UserHostAddress + ";host=" + Request.UserHostName);
                Response.Redirect(PageOlderUrl);
                return;
            }
            lblErr.Text = "رمز عبور یا نام کاربری اشتباه می باشد";
        }
        protected override void OnInit(EventArgs e)
        {
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }

        /// <summary>
        /// Checks run in this order: the captcha (when its rows are visible or after more than two
        /// failures), then non-empty fields, then the admin Users table, then employee credentials,
        /// and finally the UsePwkaraUser source when that setting is true. A user found in that
        /// last source is dropped when ExistUserNameAndPassword is true for its EmpNo. That leaves
        /// null, so UserDataIsValid reports a wrong user name or password.
        /// </summary>
        protected void Btn_Login_Click(object sender, EventArgs e)
        {
            if (trcaptcha.Visible || LoginTryCount > 2)
            {
                trcaptcha.Visible = true;
                trcaptchaValue.Visible = true;
                // The captcha text is compared with the session value, ignoring case. The box is
                // emptied once the text matches.
                if (!string.Equals(txtimgcode.Text, Session["CaptchaImageText"].ToString(),
                                      StringComparison.CurrentCultureIgnoreCase))
                {
                    lblErr.Text = "عبارت امنیتی را صحیح وارد نمایید";
                    return;
                }
                txtimgcode.Text = "";
            }
            if (string.IsNullOrEmpty(RTxt_Pass.Text) || string.IsNullOrEmpty(RTxt_UserName.Text))
            {
                lblErr.Text = "رمز عبور و نام کاربری را وارد نمایید";
                return;
            }
            bool isValid;
            UserActiveRow ua = WorkFlowsDatabase.Instance.Users.GetByIdAndPassword(RTxt_UserName.Text, RTxt_Pass.Text);
            if (ua != null)
            {
                _mc.IsAdmin = true;
                _mc.UserPassword = RTxt_Pass.Text;
                _mc.UserCode = RTxt_UserName.Text;
                isValid = true;
                _mc.UserData = ua;
            }
            else
            {
                ua = WorkFlowsDatabase.Instance.Employee.GetByIdAndPassword(RTxt_UserName.Text, RTxt_Pass.Text);

                if (ua == null && Convert.ToBoolean(ConfigurationManager.AppSettings["UsePwkaraUser"]))
                {
                    ua = WorkFlowsDatabase.Instance.Employee.GetPwkaraUsers(RTxt_UserName.Text, RTxt_Pass.Text);
                    if (ua!=null && WorkFlowsDatabase.Instance.Employee.ExistUserNameAndPassword(ua.EmpNo))
                    {
                        ua = null;
                    }
                }
                isValid = UserDataIsValid(ua);
            }
            // Each failure adds one to the session counter. When it reaches 3, the captcha rows
            // appear and stay required on later clicks through the LoginTryCount > 2 test above.
            if (!isValid)
            {
                LoginTryCount += 1;
                if (LoginTryCount > 2)
                {
                    trcaptcha.Visible = true;
                    trcaptchaValue.Visible = true;
                }
                return;
            }
            EnterToSystem();
        }

        /// <summary>
        /// Requires _mc.UserData to be set beforehand. For non-admins, it passes the start date,
        /// EmpNo and RegisterTolerance to ManageNotExecuteRequest, and calls RepairRequest when
        /// IsRepairRequest is true. It then logs the user code, client IP and host, and redirects
        /// to PageOlderUrl.
        /// </summary>
        private void EnterToSystem()
        {
            SetStartDate();
            if (!_mc.IsAdmin)
            {
                if (_mc.StartDate.HasValue)
                    WorkFlowsDatabase.Instance.Requests.ManageNotExecuteRequest(_mc.StartDate.Value, _mc.UserData.EmpNo, _mc.Parmfile.RegisterTolerance);
                if (System.Convert.ToBoolean(ConfigurationManager.AppSettings["IsRepairRequest"]))
                    WorkFlowsDatabase.Instance.Requests.RepairRequest();
            }
            WorkFlowsDatabase.Instance.Log.Insert("ورود به برنامه", Page.Request.Url.LocalPath, _mc.UserData.EmpNo, "LoginUser : " + _mc.UserCode + ";ip:" + Request.UserHostAddress + ";host=" + Request.UserHostName);
            Response.Redirect(PageOlderUrl);
        }
        /// <summary>
        /// The checks run in order: a null row, then the access-time group for the current hour,
        /// then IsCut, then SysActive, then EndDate against now. The first one that fails writes
        /// its message to lblErr and the result is false. Only when all pass are the typed user
        /// name, the password, IsAdmin = false and the row stored on _mc.
        /// </summary>
        private bool UserDataIsValid(UserActiveRow ud)
        {
            bool isValid = false;
            if (ud != null)
            {
                if (!WorkFlowsDatabase.Instance.Users.GetUserAccessTimeGroup(ud.EmpNo))
                {
                    lblErr.Text = "شما مجاز به استفاده از سیستم در ساعت  " + System.DateTime.Now.ToShortTimeString() + " نمی باشید.";
                }
                else
                {
                    if (ud.IsCut)
                    {
                        lblErr.Text = "شما قطع کار شده اید";
                        return false;
                    }
                    else if (!ud.SysActive)
                    {
                        lblErr.Text = "نام کاربری شما غیر فعال شده است";
                        return false;
                    }
                    else if (ud.EndDate < DateTime.Now)
                    {
                        lblErr.Text = "تاریخ استخدام شما به اتمام رسیده";
                    }
                    else
                    {
                        _mc.UserCode = RTxt_UserName.Text;
                        _mc.IsAdmin = false;
                        _mc.UserPassword = RTxt_Pass.Text;
                        isValid = true;
                        _mc.UserData = ud;
                    }
                }
            }
            else
                lblErr.Text = "رمز عبور یا نام کاربری اشتباه می باشد";
            return isValid;
        }
        /// <summary>
        /// Runs only while _mc.StartDate is null, so an existing value is kept. With DayArchiveKind
        /// set, the start is day DayArchive of the current ShDate month when today's day has
        /// reached it, or of the previous month otherwise. For example, with DayArchive 20 on day
        /// 10 of month 1, the month becomes 0, which wraps to month 12 of the previous year, giving
        /// year-1/12/20. Without DayArchiveKind, the start is DayArchive days before now.
        /// </summary>
        private void SetStartDate()
        {
            if (_mc.StartDate == null)
            {
                if (_mc.Parmfile.DayArchiveKind)
                {
                    try
                    {
                        if (ShDate.CurrentDay() >= _mc.Parmfile.DayArchive)
                        {
                            _mc.StartDate = ShDate.StrToDate(ShDate.CurrentYear().ToString() + "/" +
                                                        UtilitiesTools.ConvertToTowDigitNumber(ShDate.CurrentMonth().ToString(System.Globalization.CultureInfo.InvariantCulture)) + "/" +
                                                        UtilitiesTools.ConvertToTowDigitNumber(_mc.Parmfile.DayArchive.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                        }
                        else
                        {
                            var year = ShDate.CurrentYear();
                            var month = ShDate.CurrentMonth() - 1;
                            if (month < 1)
                            {
                                month = 12;
                                year -= 1;
                            }
                            _mc.StartDate = ShDate.StrToDate(year.ToString() + "/" +
                                                        UtilitiesTools.ConvertToTowDigitNumber(month.ToString(System.Globalization.CultureInfo.InvariantCulture)) + "/" +
                                                        UtilitiesTools.ConvertToTowDigitNumber(_mc.Parmfile.DayArchive.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                        }
                    }
                    catch (Exception ex)
                    {
                        // The original error is kept as the inner exception, and the new message
                        // points at the machine's region and language settings.
                        throw new Exception("تنظیمات زبان سیستم شما دارای اشکال می باشد(Region And Language)", ex);
                    }
                }
                else
                {
                    int dc;
                    try { dc = -1 * _mc.Parmfile.DayArchive; }
                    catch { dc = -60; }
                    _mc.StartDate = DateTime.Now.AddDays(dc);
                }
            }
        }

        private string GetFilterString(string domain)
        {
            string filterString = "";

            string strUserName = this.Page.User.Identity.Name.ToLower().Replace(domain.ToLower().Split(new char[] { '.' })[0] + "\\", string.Empty);

            if (!string.IsNullOrEmpty(strUserName))
                filterString += string.Format("(&(sAMAccountName={0}))", strUserName);
            return "(|" + filterString + ")";
        }
        /// <summary>
        /// Each search result's entry goes through FindDescription, so when several entries match,
        /// the last one wins. Any exception, including a bad domain or filter, returns 0.
        /// </summary>
        private double GetEmpNoInActiveDirectory(string domain)
        {
            try
            {
                double empNo = 0;
                DirectorySearcher ds = new DirectorySearcher();
                ds.SearchRoot = new DirectoryEntry("LDAP://" + domain);
                ds.Filter = GetFilterString(domain);
                ds.PropertyNamesOnly = true;
                ds.PropertiesToLoad.Add("name");
                ds.CacheResults = true;
                ds.ReferralChasing = ReferralChasingOption.None;
                SearchResultCollection adenThumbnailries = ds.FindAll();
                foreach (SearchResult adenThumbnailry in adenThumbnailries)
                {
                    empNo = FindDescription(adenThumbnailry.GetDirectoryEntry());
                }
                adenThumbnailries.Dispose();
                ds.Dispose();
                return empNo;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Reads only entries whose schema class is "User". The property names set by
        /// DomainFieldEmpNo and DomainFieldAdmin are matched ignoring case, and the last value
        /// wins. The employee number parses to 0 when it is absent. Returns -10 when the admin
        /// value is positive and its XOR with 1818 equals the positive employee number. For
        /// example, an admin value of 1819 gives 1819 ^ 1818 = 1, which matches employee number 1.
        /// </summary>
        public double FindDescription(DirectoryEntry de)
        {
            string value = "";
            string adminNo ="";
            double empNo;
            long adminNoInt;
            if (string.Compare(de.SchemaClassName, "User", StringComparison.OrdinalIgnoreCase) == 0)
            {
                foreach (string prop in de.Properties.PropertyNames)
                {
                    foreach (object val in de.Properties[prop])
                    {
                        if (prop.Equals(_mc.Parmfile.DomainFieldEmpNo, StringComparison.CurrentCultureIgnoreCase))
                            value = val.ToString();
                        if (prop.Equals(_mc.Parmfile.DomainFieldAdmin, StringComparison.CurrentCultureIgnoreCase))
                            adminNo = val.ToString();
                    }
                }
            }
            double.TryParse(value, out empNo);
            if (string.IsNullOrEmpty(adminNo)) return empNo;
            if (long.TryParse(adminNo, out adminNoInt) && double.TryParse(value, out empNo))
            {
                if (adminNoInt > 0 && empNo > 0 && (adminNoInt ^ 1818) == empNo)
                    return -10;
            }
            return empNo;
        }
    }
}
