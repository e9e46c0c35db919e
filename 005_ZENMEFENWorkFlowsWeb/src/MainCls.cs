/*
 * Holds per-user session state for the workflow site and enforces page access. Most properties
 * wrap one session key each and return a default when the key is missing or its value prints as an
 * empty string. Parmfile and ValidActions instead load from WorkFlowsDatabase on first read and
 * cache the result in session. CheckAccessPage derives a short name from a page's compiled type
 * and either lets it through or redirects to NotAccess.aspx, based on IsAdmin, flags on UserData,
 * or action permissions from ValidActions. RequestInsert writes a request through the data layer
 * and, when that succeeds, pushes kartableCount over SignalR to two employees' connections.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.Web.Helpers.SignalR;
using Microsoft.AspNet.SignalR;


public class MainCls : Page
{



    public int GetFileVer(Assembly currentApplication)
    {
        try
        {
            // A null argument means the assembly that contains MainCls.
            if (currentApplication == null)
                currentApplication = Assembly.GetExecutingAssembly();

            // Takes the first AssemblyFileVersionAttribute; an assembly without one throws here,
            // and the catch turns that into 0.
            var ver = ((AssemblyFileVersionAttribute)currentApplication.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false)[0]).Version;
            return ver == "" ? 0 : Convert.ToInt32(ver.Replace(".", ""));
        }
        catch
        {
            return 0;
        }
    }
    public UserActiveRow UserData
    {
        get
        {
            // A missing key yields a new, empty UserActiveRow rather than null, so callers can
            // read EmpNo directly; only a stored object of another type makes this null.
            if (Session["UserData"] != null && Session["UserData"].ToString() != "")
            {
                return Session["UserData"] as UserActiveRow;
            }
            else
            {
                return new UserActiveRow();
            }
        }
        set
        {
            Session["UserData"] = value;
        }
    }

    public bool IsSessionActive
    {
        get
        {
            try
            {
                // Admins count as active with no user data; everyone else needs a stored user with
                // EmpNo above zero. Any exception, such as a non-boolean IsAdmin value, gives
                // false.
                if (IsAdmin)
                    return true;
                else
                    return UserData != null && UserData.EmpNo > 0;
            }
            catch
            {
                return false;
            }
        }          
    }

    public ParmfileRow Parmfile
    {
        get
        {
            // The first read in a session loads the parameter row from the database and caches it
            // under "Parmfile"; if the load returns null nothing is cached, and the next read
            // queries again.
            if (Session["Parmfile"] != null && Session["Parmfile"].ToString() != "")
            {
                return Session["Parmfile"] as ParmfileRow;
            }
            else
            {
                //بارگذاری اطلاعات فایل پارامترها
                Session["Parmfile"] = WorkFlowsDatabase.Instance.Parmfile.GetDataRow();
                return (ParmfileRow)Session["Parmfile"];
            }
        }
        set
        {
            Session["Parmfile"] = value;
        }
    }

    public List<ActionRow> ValidActions
    {
        get
        {
            if (Session["ValidActions"] != null && Session["ValidActions"].ToString() != "")
            {
                return Session["ValidActions"] as List<ActionRow>;
            }
            else
            {
                // Loaded for UserData.EmpNo as it stands at first read and kept even if UserData
                // changes later, until the setter replaces it. An empty list is cached too,
                // because a List prints its type name, not an empty string.
                Session["ValidActions"] = WorkFlowsDatabase.Instance.Action.GetValid(UserData.EmpNo);
                return Session["ValidActions"] as List<ActionRow>;
            }
        }
        set
        {
            Session["ValidActions"] = value;
        }
    }

    public int appVersion
    {
        get
        {
            if (Session["appVersion"] != null && Session["appVersion"].ToString() != "")
            {
                return Convert.ToInt32(Session["appVersion"]);
            }
            else
            {

                // A missing key reads as 1, as do PwkaraSerial and WorFlowSerial below.
                return 1;
            }
        }
        set
        {
            Session["appVersion"] = value;
        }
    }


    public long PwkaraSerial
    {
        get
        {
            if (Session["PwkaraSerial"] != null && Session["PwkaraSerial"].ToString() != "")
            {
                return Convert.ToInt64(Session["PwkaraSerial"]);
            }
            else
            {

                return 1;
            }
        }
        set
        {
            Session["PwkaraSerial"] = value;
        }
    }

    public long WorFlowSerial
    {
        get
        {
            if (Session["WorFlowSerial"] != null && Session["WorFlowSerial"].ToString() != "")
            {
                return Convert.ToInt64(Session["WorFlowSerial"]);
            }
            else
            {

                return 1;
            }
        }
        set
        {
            Session["WorFlowSerial"] = value;
        }
    }


    public bool IsAdmin
    {
        get
        {
            // Missing or empty reads as false; a stored bool or a string such as "True" converts,
            // while other text makes Convert.ToBoolean throw FormatException.
            return Session["IsAdmin"] != null && Session["IsAdmin"].ToString() != "" && Convert.ToBoolean(Session["IsAdmin"]);
        }
        set
        {
            Session["IsAdmin"] = value;
        }
    }

    public string UserPassword
    {
        get
        {
            // A missing value reads as an empty string, never null; UserCode, CodePlace and
            // Company follow the same rule.
            return Session["UserPassword"] != null && Session["UserPassword"].ToString() != "" ? Session["UserPassword"].ToString() : "";
        }
        set
        {
            Session["UserPassword"] = value;
        }
    }

    public string UserCode
    {
        get
        {
            return Session["UserCode"] != null && Session["UserCode"].ToString() != "" ? Session["UserCode"].ToString() : "";
        }
        set
        {
            Session["UserCode"] = value;
        }
    }
    public string CodePlace
    {
        get
        {
            return Session["CodePlace"] != null && Session["CodePlace"].ToString() != "" ? Session["CodePlace"].ToString() : "";
        }
        set
        {
            Session["CodePlace"] = value;
        }
    }
    public string Company
    {
        get
        {
            return Session["Company"] != null && Session["Company"].ToString() != "" ? Session["Company"].ToString() : "";
        }
        set
        {
            Session["Company"] = value;
        }
    }

    public DateTime? StartDate
    {
        get
        {
            // Absent gives null; a stored DateTime comes back as is, while a string is parsed with
            // the current culture.
            return Session["StartDate"] != null && Session["StartDate"].ToString() != "" ? Convert.ToDateTime(Session["StartDate"]) : (DateTime?)null;
        }
        set
        {
            Session["StartDate"] = value;
        }
    }
    public ListItemCollection SelectEmp
    {
        get
        {
            // Null when the key is absent or holds something other than a ListItemCollection.
            return Session["SelectEmp"] != null && Session["SelectEmp"].ToString() != "" ? Session["SelectEmp"] as ListItemCollection : null;
        }
        set
        {
            Session["SelectEmp"] = value;
        }
    }
    public void CheckAccessPage(Page BasePage)
    {
        // The checks run only for an admin or a user with EmpNo above zero; for anyone else the
        // method returns without redirecting, so by itself it does not turn away anonymous users.
        if (UserData.EmpNo > 0 || IsAdmin)
        {
            // Compiled page classes are named from the lowercased path, with underscores in place
            // of slashes and the dot, so ~/Admin/Settings.aspx becomes "admin_settings_aspx" and
            // the segment before last is "settings". A file name containing an underscore
            // contributes only its last part, and a name with no underscore gives index -1 and
            // throws.
            String[] UrlPaths = BasePage.GetType().Name.Split('_');

            // The names fall into groups: pages open to all, admin-only pages, pages gated by
            // UserData role flags, and request pages gated by GetIsPermission; any name not listed
            // reaches the default case.
            switch (UrlPaths[UrlPaths.Length-2])
            {
                //صفحات عمومی
                case "requestsarchive":
                case "changelogin":
                case "employeesupervisor":
                case "notaccess":
                case "default":
                    break;

                //صفحات مدیر سیستم
                case "usersections":
                    // Admins pass and everyone else goes to NotAccess.aspx; each case that tests
                    // IsAdmin alone follows this pattern.
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }
                case "changeemployeespassword":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }
                case "baseinfo":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }
                case "printsetting":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }

                //صفحات باز شدن برای مدیران
                case "requestslist":
                    // Open to managers, IsEmpMngr users or substitutes; IsAdmin is not consulted,
                    // so an admin without these flags is redirected.
                    if (UserData.IsManager || UserData.IsEmpMngr || UserData.IsSubstitute)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }

                case "printviewer":
                    if (UserData.IsPrintViewer)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }
                //صفحات باز شدن برای مدیران && ارجاع کنندگان
                case "difrencerequest":
                    // Managers or users with IsConferment; as with the other role-flag cases,
                    // admin status alone does not pass.
                    if (UserData.IsManager || UserData.IsConferment)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }

                case "showdatefileperemp":
                    if (UserData.IsManager || UserData.IsSubstitute)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }

                //صفحات باز شدن برای همکاران
                case "parallelapprovelist":
                    if (UserData.IsParallelApprove || UserData.IsParallelSectionKartabl)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }

                //صفحات باز شدن برای مدیر سیستم
                case "setaccessmanager":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }
                case "setpermission":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }
                case "setaccessemp":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }
                case "setempemgr":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }
                case "substitute":
                    // Admins or managers may open this page; "conferment" below uses the same
                    // rule.
                    if (IsAdmin || UserData.IsManager)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }
                case "insertmanagers":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }
                case "insertsupervisor":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }
                case "manageparallelapprove":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }
                case "insertwarden":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }

                case "control":
                    // The rule is inverted here: wardens are sent away, and every other user,
                    // admins included, may open the page.
                    if (UserData.IsWarden)
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }
                    else
                        break;

                case "dailyduty":
                    // Request pages depend on the ActionRow for the matching ActionEnum in
                    // ValidActions; an action missing from the list or with IsPermission false
                    // redirects, and admins are not exempt.
                    if (GetIsPermission(ActionEnum.TimeAssignment))
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }

                case "dailyrequest":
                    if (GetIsPermission(ActionEnum.DailyLeave))
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }

                case "forgotteninoutrequest":
                    if (GetIsPermission(ActionEnum.WithoutDocument))
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }

                case "inoutcorrectionrequest":
                    if (GetIsPermission(ActionEnum.InOutCorrection))
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }

                case "leaveadditionrequest":
                    if (GetIsPermission(ActionEnum.LeaveAdditional))
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }

                case "overtimerequest":
                    if (GetIsPermission(ActionEnum.Overtime))
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }

                case "timeduty":
                    if (GetIsPermission(ActionEnum.TimeOutIn))
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }

                case "timeleave":
                    if (GetIsPermission(ActionEnum.HourlyLeave))
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }

                case "shiftreplacerequest":
                    if (GetIsPermission(ActionEnum.ShiftReplacement))
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }

                case "timedutynoreturn":
                    if (GetIsPermission(ActionEnum.NoReturnOut))
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }

                case "showdatefile":
                    if (GetIsPermission(ActionEnum.ShowFile))
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }

                case "inouttypecorrectionrequest":
                    if (GetIsPermission(ActionEnum.DelayEarlyLeftCorrection))
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }

                //صفحاتی که برای مدیر سیستم بازمی شوند
                case "rptchartrequestforsections":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }
                case "rptrequestbyemp":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }
                case "rptturnovermanager":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }
                case "rptrequest":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }
                case "rptlog":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }
                case "rptchartturnoverrequest":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }
                case "settings":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }

                case "setaccesswarden":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }
                case "managesignature":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }
                case "insertusers":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }
                case "setaccessemppercards":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }
                case "conferment":
                    if (IsAdmin || UserData.IsManager)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }

                case "insertprintviewer":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }
                case "employeeprintviewer":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }

                case "limitmanager":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }

                case "accesstimegroup":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }

                case "usersaccesstimegroup":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }

                case "managenews":
                    if (IsAdmin)
                        break;
                    else
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }

                case "wardencontrol":
                    // Only admins and wardens get in; a warden may also be limited to shift hours
                    // below.
                    if (!IsAdmin && !UserData.IsWarden)
                    {
                        BasePage.Response.Redirect("~/NotAccess.aspx");
                        break;
                    }
                    else
                    {
                        // The time window applies to any warden with WardenJustInShift set, even
                        // one who is also an admin; an admin who is not a warden skips it.
                        if (UserData.IsWarden && UserData.WardenJustInShift)
                        {
                            //زمان شروع و پایان بازرسی بازرس- اگر در بازه زمانی شیفت کاری بود
                            TimeSpan[] tsResult = WorkFlowsDatabase.Instance.Users.GetStartTimeAndEndTimeByEmp(UserData.EmpNo);
                            // A null result means no window is known, and access is allowed.
                            if (tsResult != null)
                            {
                                var shiftStart = (TimeSpan)tsResult.GetValue(0);
                                // Index 0 is the start and index 1 the end. With 08:00–16:00, a
                                // visit at 17:00 redirects; with 22:00–06:00, 03:00 passes but
                                // 12:00 redirects.
                                var shiftEnd = (TimeSpan)tsResult.GetValue(1);

                                // Both bounds are inclusive; a window crossing midnight (start
                                // later than end) runs from start through midnight to end.
                                if (shiftStart <= shiftEnd ? (DateTime.Now.TimeOfDay < shiftStart || DateTime.Now.TimeOfDay > shiftEnd) : (DateTime.Now.TimeOfDay < shiftStart && DateTime.Now.TimeOfDay > shiftEnd))
                                {
                                    // The denial text with the current time goes to NotAccess.aspx
                                    // in the MSG query-string value.
                                    BasePage.Response.Redirect(
                                        "~/NotAccess.aspx?MSG=شما مجاز به استفاده از سیستم در ساعت  " +
                                        DateTime.Now.ToShortTimeString() + " نمی باشید.بازرس");
                                }
                                break;
                                
                            }
                        }
                        break;
                    }
                default:
                    // A page whose name matches no case, including any new page, is denied, so a
                    // new page needs its name added here.
                    BasePage.Response.Redirect("~/NotAccess.aspx");
                    break;
            }
        }
    }

    private bool GetIsPermission(ActionEnum ae)
    {
        // Finds the first ActionRow whose ActionId equals the enum's integer value; a null or
        // empty list, or no match, gives false. Reading ValidActions may load it from the database
        // on first use.
        if (ValidActions != null && ValidActions.Count > 0)
        {
            ActionRow acr = ValidActions.FirstOrDefault(c => c.ActionId == (int)ae);
            if (acr != null) return acr.IsPermission;
            else return false;
        }
        return false;
    }

    public bool GetNeedDesc(ActionEnum ae)
    {
        // Same lookup as GetIsPermission, but returns NeedDesc; false when the action is absent.
        if (ValidActions != null && ValidActions.Count > 0)
        {
            ActionRow acr = ValidActions.FirstOrDefault(c => c.ActionId == (int)ae);
            if (acr != null) return acr.NeedDesc;
            else return false;
        }
        return false;
    }
    /// <summary>
    /// اصلی انتظاری RequestRow درج در
    /// </summary>
    /// <param name="startDate">تاریخ شروع درخواست به میلادی</param>
    public int RequestInsert(double empNo, short card_No, ActionEnum actionE, DateTime startDate, double submittedByEmployeeId, int operationId,
        string duration = null, DateTime? endDate = null, string description = null, int? startHour = null, int? endHour = null,
        StatusEnum status = StatusEnum.Default, IoStatusEnum ioStatus = IoStatusEnum.Default, string source = null, string distination = null,
        short? deviceWent = null, short? deviceBack = null, bool? locationStatus = null, double? transferCost = null, bool isFirstTimeShift = false)
    {
        // Both values are passed by ref so Insert can set them; empno_for_signalR picks the other
        // employee to notify. res is returned unchanged, and only a positive value triggers
        // notifications.
        int reqID = 0;
        double empno_for_signalR = 0;
        int res = WorkFlowsDatabase.Instance.Requests.Insert(ref reqID, ref empno_for_signalR, empNo, card_No, actionE, startDate, submittedByEmployeeId, operationId, duration, endDate, description, startHour, endHour, status, ioStatus, source, distination, deviceWent, deviceBack, locationStatus, transferCost, isFirstTimeShift);

        #region SignalR

        if (res > 0)
        {
            // The hub context lets server code call client methods outside a hub invocation.
            var context = GlobalHost.ConnectionManager.GetHubContext<BaseHub>();

            string connectionId;

            // EmpNoAndConnectionId maps an employee number to one connection ID; when the number
            // has no entry, TryGetValue leaves connectionId null and that notification is skipped.
            BaseHub.EmpNoAndConnectionId.TryGetValue(empno_for_signalR, out connectionId);

            if (connectionId != null)
            {
                context.Clients.Client(connectionId).kartableCount();
            }

            // The same variable is reused for the current user's lookup; if both numbers map to
            // the same connection, that client gets kartableCount twice.
            BaseHub.EmpNoAndConnectionId.TryGetValue(UserData.EmpNo, out connectionId); 

            if (connectionId != null)
            {
                context.Clients.Client(connectionId).kartableCount();
            }
        }
        #endregion


        return res;
    }
}
