/*
 * Builds the accordion side menu for the logged-in user and labels the inbox links with live
 * request counts. On the first load, SetMenu chooses between the admin panes and the employee
 * panes. It uses AdminMenuSetVisible for the role-dependent panes and, for non-admins,
 * SetAccessByAction to show only the request links allowed by the employee's action rows.
 * SetMenuIndex then opens the pane that links to the current page. SetKartableCount runs on every
 * request and reads pane visibility, so it depends on SetMenu having set it, or on the visibility
 * kept in view state on postbacks. Role flags and user data come from the MainCls instance in MC.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.Web;
using ZENMEFEN.WorkFlows.SqlDal;
using AjaxControlToolkit;
using System.Web.UI;

namespace ZENMEFEN.WorkFlows.Web.UC
{
    public partial class NewMenu : System.Web.UI.UserControl
    {
        protected Accordion MyAccordion;
        protected AccordionPane MenuAdmin_System;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_SetPermission;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_InsertUsers;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_ChangeEmployeesPassword;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_SetAccessEmp;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_SetAccessEmpPerCards;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_SetEmpEmgr;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_ApproveParallel;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_ManageSignature;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_BaseInfo;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_PrintSetting;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_Settings;
        protected AccordionPane MenuAdmin_Manager;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_InsertManagers;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_LimitManager;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_Substitute;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_Conferment;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_SetAccessManager;
        protected AccordionPane MenuAdmin_Supervisor;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_InsertSupervisor;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_EmployeeSupervisor;
        protected AccordionPane MenuAdmin_PrintViewer;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_InsertPrintViewer;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_EmployeePrintViewer;
        protected AccordionPane MenuAdmin_Warden;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_InsertWarden;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_SetAccessWarden;
        protected AccordionPane MenuAdmin_Report;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_RPTTurnoverManager;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_RPTChartRequestForSections;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_RPTRequest;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_RPTRequestByEmp;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_RPTLog;
        protected AccordionPane MenuAdmin_Setting;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_AccessTimeGroup;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_UsersAccessTimeGroup;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_ManageNews;
        protected AccordionPane MenuEmployee_MenuManger;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_RequestsList;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_RequestsApprove;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_RequestsReject;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_RequestsExpire;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_RequestsMoveUp;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_RequestsCancel;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_RequestsComments;
        protected AccordionPane MenuEmployee_MenuParallel;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_ParallelApproveList;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_ParallelApprove;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_ParallelReject;
        protected AccordionPane MenuEmployee_MenuParallelSection;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_SectionParallelApproveList;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_SectionParallelApprove;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_SectionParallelReject;
        protected AccordionPane MenuEmployee_ManageRequest;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_RequestsArchive;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_WardenControl;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_DifrenceRequest;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_PrintViewer;
        protected AccordionPane MenuEmployee_DailyRequest;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_DailyRequest;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_DailyDuty;
        protected AccordionPane MenuEmployee_TimeRequest;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_TimeLeave;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_TimeDuty;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_TimeDutyNoReturn;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_LeaveAdditionRequest;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_OvertimeRequest;
        protected AccordionPane MenuEmployee_OtherRequest;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_ShowDateFile;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_ShiftReplaceRequest;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_ForgottenInOutRequest;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_InOutCorrectionRequest;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_InOutTypeCorrectionRequest;
        protected System.Web.UI.HtmlControls.HtmlAnchor Menu_ShowDateFilePerEmp;

        /// <summary>
        /// A new MainCls is made for each control instance, so once per request; every role check
        /// below and the print flags written by SetAccessByAction go through its UserData.
        /// </summary>
        MainCls MC = new MainCls();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Visibility and the open pane are worked out only on the first load; postbacks reuse
            // what view state kept.
            if (!IsPostBack)
            {
                SetMenu();
                SetMenuIndex();
            }

            // Counts are refreshed on every request, postbacks included, so the link labels stay
            // current.
            SetKartableCount();
        }

        /// <summary>
        /// Opens the accordion pane holding a link to the page being shown, matching on a name cut
        /// from the page's type name.
        /// </summary>
        private void SetMenuIndex()
        {
            // ASP.NET names a compiled page type like asp.requests_dailyrequest_aspx; splitting on
            // '_' gives asp.requests, dailyrequest and aspx, and the second-to-last piece,
            // dailyrequest, is kept. A file name that itself has '_' keeps only its last part, so
            // my_page gives page.
            string pageName = this.Page.ToString().ToLower().Split(new char[] { '_' })[this.Page.ToString().ToLower().Split(new char[] { '_' }).Length-2];
            // Hidden panes are left out of the list, so i counts visible panes only.
            List<AccordionPane> paneList = MyAccordion.Panes.Where(c => c.Visible == true).ToList();
            for (int i = 0; i < paneList.Count; i++)
            {
                // Links sit one level below each pane's child controls, so two nested loops are
                // needed to reach them.
                foreach (var divAnchor in paneList[i].Controls)
                {
                    foreach (var anc in ((Control)divAnchor).Controls)
                    {
                        var tagAnchor = anc as System.Web.UI.HtmlControls.HtmlAnchor;
                        if (tagAnchor != null)
                        {
                            // Case-insensitive substring match where the first hit wins: with
                            // dailyrequest, a link to ~/DailyRequest.aspx selects its pane and the
                            // search stops. Links with no href are skipped.
                            if (!string.IsNullOrEmpty(tagAnchor.HRef) && tagAnchor.HRef.ToLower().Contains(pageName))
                            {
                                MyAccordion.SelectedIndex = i;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes request counts into the visible inbox links; the returned string is always empty.
        /// </summary>
        public string SetKartableCount()
        {
            string result = string.Empty;

            // Only runs when the manager pane is shown, which SetMenu decides from the IsManager,
            // IsEmpMngr and IsSubstitute flags.
            if (MenuEmployee_MenuManger.Visible)
            {
                // StartDate is a nullable date; without it no count query runs and the links keep
                // their markup text.
                if (MC.StartDate != null)
                {
                    // The start date is sent as an OLE Automation day number in text, so 1 January
                    // 2000 becomes 36526.
                    RequestCountRow row = WorkFlowsDatabase.Instance.Requests.GetSubmitCount(MC.UserData.EmpNo.ToString(), MC.StartDate.Value.ToOADate().ToString());
                    // Each label is a fixed caption followed by its count in parentheses; the
                    // seven links map one-to-one to the row's seven count columns.
                    Menu_RequestsList.InnerText = " بررسی نشده ( " + row.RequestCount.ToString() + " )";
                    Menu_RequestsApprove.InnerText = " تایید شده ( " + row.ApproveCount.ToString() + " )";
                    Menu_RequestsReject.InnerText = " رد شده ( " + row.RejectCount.ToString() + " )";
                    Menu_RequestsExpire.InnerText = " تاریخ گذشته ( " + row.ExpireCount.ToString() + " )";
                    Menu_RequestsMoveUp.InnerText = " ارجاع شده ( " + row.MoveUpCount.ToString() + " )";
                    Menu_RequestsCancel.InnerText = " درخواست های ابطال ( " + row.CancelCount.ToString() + " )";
                    Menu_RequestsComments.InnerText = " اظهار نظر شده ( " + row.ReviewCount.ToString() + " )";
                }
            }
            // Parallel-approval counts need no start date and are looked up by employee number
            // alone; three of the row's counts are shown.
            if (MenuEmployee_MenuParallel.Visible)
            {
                RequestCountRow row = WorkFlowsDatabase.Instance.ParallelApprove.CountNewRequestByApprovalEmpNo(MC.UserData.EmpNo);
                Menu_ParallelApproveList.InnerText = " بررسی نشده ( " + row.RequestCount.ToString() + " )";
                Menu_ParallelApprove.InnerText = " تایید شده ( " + row.ApproveCount.ToString() + " )";
                Menu_ParallelReject.InnerText = " رد شده ( " + row.RejectCount.ToString() + " )";
            }
            return result;
        }

        /// <summary>
        /// Admins get the admin panes plus the request-management pane and return before any action
        /// check. Users with a positive EmpNo get the employee panes. Every non-admin then goes
        /// through SetAccessByAction.
        /// </summary>
        private void SetMenu()
        {
            if (MC.IsAdmin)
            {
                AdminMenuSetVisible(true);
                // For admins the three request-entry panes and the manager inbox are hidden, and
                // the warden link is the only request-management link left visible.
                MenuEmployee_DailyRequest.Visible = false;
                MenuEmployee_OtherRequest.Visible = false;
                MenuEmployee_TimeRequest.Visible = false;
                MenuEmployee_ManageRequest.Visible = true;
                this.Menu_WardenControl.Visible = true;
                MenuEmployee_MenuManger.Visible = false;
                Menu_DifrenceRequest.Visible = false;
                Menu_RequestsArchive.Visible = false;
                Menu_PrintViewer.Visible = false;
                return;
            }
            else
            {
                // When EmpNo is zero or less, no pane is changed here, but SetAccessByAction still
                // runs with that number.
                if (MC.UserData.EmpNo > 0)
                {
                    AdminMenuSetVisible(false);
                    MenuEmployee_DailyRequest.Visible = true;
                    MenuEmployee_OtherRequest.Visible = true;
                    MenuEmployee_TimeRequest.Visible = true;
                    MenuEmployee_ManageRequest.Visible = true;
                    Menu_PrintViewer.Visible = MC.UserData.IsPrintViewer;
                    Menu_RequestsArchive.Visible = true;

                    // The manager inbox appears for managers, employee managers and substitutes.
                    if (MC.UserData.IsManager || MC.UserData.IsEmpMngr || MC.UserData.IsSubstitute)
                        MenuEmployee_MenuManger.Visible = true;
                    else
                        MenuEmployee_MenuManger.Visible = false;
                    // The per-employee date file and difference-request links follow the manager
                    // pane, and difference request is also switched off unless the parameter file
                    // sets WfDifrenceRequest. A substitute with that flag off sees the pane and
                    // the date file link, but not difference request.
                    Menu_ShowDateFilePerEmp.Visible = MenuEmployee_MenuManger.Visible;
                    Menu_DifrenceRequest.Visible = MenuEmployee_MenuManger.Visible;
                    if (Menu_DifrenceRequest.Visible)
                        Menu_DifrenceRequest.Visible = MC.Parmfile.WfDifrenceRequest;
                    Menu_WardenControl.Visible = MC.UserData.IsWarden;
                }
            }

            // Reached only by non-admins, because the admin branch returns above.
            SetAccessByAction();
        }

        /// <summary>
        /// Shows or hides all seven admin panes together and splits the parallel-approval items so
        /// that admins and employees get different ones.
        /// </summary>
        private void AdminMenuSetVisible(bool visible)
        {
            MenuAdmin_Manager.Visible = visible;
            MenuAdmin_Report.Visible = visible;
            MenuAdmin_Setting.Visible = visible;
            MenuAdmin_Supervisor.Visible = visible;
            MenuAdmin_PrintViewer.Visible = visible;
            MenuAdmin_Warden.Visible = visible;
            MenuAdmin_System.Visible = visible;

            // Even with the admin panes shown, the insert-users link needs the user code to equal
            // admin, compared without case, so Admin and ADMIN both qualify.
            Menu_InsertUsers.Visible = visible && MC.UserCode.ToLower().Equals("ADMIN".ToLower());
            if (visible)
            {
                // Admins get only the parallel-approval link, shown when the parameter file sets
                // WfParallelApprove, and never the parallel inbox panes.
                Menu_ApproveParallel.Visible = MC.Parmfile.WfParallelApprove;
                MenuEmployee_MenuParallel.Visible = false;
                MenuEmployee_MenuParallelSection.Visible = false;
            }
            else
            {
                Menu_ApproveParallel.Visible = false;
                // Employees get the parallel inbox and the section parallel inbox from their own
                // flags; SetKartableCount fills counts for the first of these only.
                MenuEmployee_MenuParallel.Visible = MC.UserData.IsParallelApprove;
                MenuEmployee_MenuParallelSection.Visible = MC.UserData.IsParallelSectionKartabl;
            }
        }

        /// <summary>
        /// Shows each request-entry link only when the employee has a matching action row and
        /// records that row's print permission in UserData.ActionAccessPrint. It then hides any
        /// entry pane left with no visible link.
        /// </summary>
        private void SetAccessByAction()
        {
            // All eleven action links start hidden, so only actions returned for this employee
            // show, whatever the markup default is.
            Menu_LeaveAdditionRequest.Visible = false;
            Menu_OvertimeRequest.Visible = false;
            Menu_ShiftReplaceRequest.Visible = false;
            Menu_TimeDuty.Visible = false;
            Menu_TimeLeave.Visible = false;
            Menu_DailyDuty.Visible = false;
            Menu_DailyRequest.Visible = false;
            Menu_InOutCorrectionRequest.Visible = false;
            Menu_ForgottenInOutRequest.Visible = false;
            Menu_TimeDutyNoReturn.Visible = false;
            Menu_ShowDateFile.Visible = false;

            foreach (System.Data.DataRow row in WorkFlowsDatabase.Instance.EmpRequestActions.GetRequestActionsByEmpNo(MC.UserData.EmpNo).Rows)
            {
                int actionId = Convert.ToInt16(row["ActionId"]);
                bool printAccess;
                // PrintAccess is read as text, and only True or False in any letter case parse; an
                // empty DBNull text or 1 leaves printAccess false.
                bool.TryParse(row["PrintAccess"].ToString(), out printAccess);
                // The print-access holder is created on the first row if absent; with no rows it
                // is left as it was.
                if (MC.UserData.ActionAccessPrint == null)
                    MC.UserData.ActionAccessPrint = new ActionAccessPrint();
                // Each known action sets one print flag and shows one link; an ActionId with no
                // case here is ignored.
                switch ((ActionEnum)actionId)
                {
                    case ActionEnum.LeaveDaily:
                        MC.UserData.ActionAccessPrint.DailyLeave = printAccess;
                        Menu_DailyRequest.Visible = true;
                        break;
                    case ActionEnum.DutyDaily:
                        MC.UserData.ActionAccessPrint.DailyDuty = printAccess;
                        Menu_DailyDuty.Visible = true;
                        break;
                    case ActionEnum.Leave:
                        MC.UserData.ActionAccessPrint.TimeLeave = printAccess;
                        Menu_TimeLeave.Visible = true;
                        break;
                    case ActionEnum.InOutCorrection:
                        MC.UserData.ActionAccessPrint.InOutCorrection = printAccess;
                        Menu_InOutCorrectionRequest.Visible = true;
                        break;
                    case ActionEnum.OverTime:
                        MC.UserData.ActionAccessPrint.OverTime = printAccess;
                        Menu_OvertimeRequest.Visible = true;
                        break;
                    case ActionEnum.ShiftReplace:
                        MC.UserData.ActionAccessPrint.ShiftReplace = printAccess;
                        Menu_ShiftReplaceRequest.Visible = true;
                        break;
                    case ActionEnum.AdditionLeave:
                        MC.UserData.ActionAccessPrint.LeaveAddition = printAccess;
                        Menu_LeaveAdditionRequest.Visible = true;
                        break;
                    case ActionEnum.InOutForgotten:
                        MC.UserData.ActionAccessPrint.ForgottenInOut = printAccess;
                        Menu_ForgottenInOutRequest.Visible = true;
                        break;
                    case ActionEnum.Duty:
                        MC.UserData.ActionAccessPrint.TimeDuty = printAccess;
                        Menu_TimeDuty.Visible = true;
                        break;
                    case ActionEnum.ShowDailyWork:
                        MC.UserData.ActionAccessPrint.ShowDailyWork = printAccess;
                        Menu_ShowDateFile.Visible = true;
                        break;
                    case ActionEnum.DutyNoReturn:
                        MC.UserData.ActionAccessPrint.TimeDutyNoReturn = printAccess;
                        Menu_TimeDutyNoReturn.Visible = true;
                        break;

                }
            }
            // These checks only hide panes, never show them. An employee whose only row is Leave
            // keeps the time pane and loses the daily and other panes.
            if (!Menu_DailyDuty.Visible && !Menu_DailyRequest.Visible)
                MenuEmployee_DailyRequest.Visible = false;
            if (!Menu_TimeDuty.Visible && !Menu_TimeLeave.Visible && !Menu_LeaveAdditionRequest.Visible
                && !Menu_OvertimeRequest.Visible && !Menu_TimeDutyNoReturn.Visible)
                MenuEmployee_TimeRequest.Visible = false;
            if (!Menu_ShowDateFile.Visible && !Menu_ShiftReplaceRequest.Visible
                && !Menu_ForgottenInOutRequest.Visible && !Menu_InOutCorrectionRequest.Visible)
                MenuEmployee_OtherRequest.Visible = false;

            // Users flagged IsUniq never see shift replace, even with a ShiftReplace row; this
            // runs after the pane checks above.
            if (MC.UserData.IsUniq)
                Menu_ShiftReplaceRequest.Visible = false;
        }
    }
}
