namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public partial class LimitManager
    {
        protected global::System.Web.UI.WebControls.DropDownList Edit_ManagerNo;
        protected global::System.Web.UI.WebControls.DropDownList Edit_Section;
        protected global::System.Web.UI.WebControls.TextBox Edit_DailyLeave;
        protected global::System.Web.UI.WebControls.TextBox Edit_DailyLeave0;
        protected global::System.Web.UI.WebControls.TextBox Edit_DailyDuty;
        protected global::System.Web.UI.WebControls.TextBox Edit_DailyDuty0;
        protected global::System.Web.UI.WebControls.TextBox Edit_DailyLeaveOut;
        protected global::System.Web.UI.WebControls.TextBox Edit_DailyLeaveOut0;
        protected global::System.Web.UI.WebControls.TextBox Edit_ShiftReplace;
        protected global::System.Web.UI.WebControls.TextBox Edit_ShiftReplace0;
        protected global::System.Web.UI.WebControls.CheckBox Edit_InOutCorrection;
        protected global::System.Web.UI.WebControls.CheckBox Edit_InOutCorrection0;
        protected global::System.Web.UI.WebControls.CheckBox Edit_ForgottenInOut;
        protected global::System.Web.UI.WebControls.CheckBox Edit_ForgottenInOut0;
        protected global::System.Web.UI.WebControls.CheckBox Edit_TimeDutyNoReturn;
        protected global::System.Web.UI.WebControls.CheckBox Edit_TimeDutyNoReturn0;
        protected global::System.Web.UI.WebControls.TextBox Edit_TimeLeave;
        protected global::AjaxControlToolkit.MaskedEditExtender Edit_TimeLeave_MaskedEditExtender;
        protected global::System.Web.UI.WebControls.TextBox Edit_TimeLeave0;
        protected global::System.Web.UI.WebControls.TextBox Edit_TimeDuty;
        protected global::AjaxControlToolkit.MaskedEditExtender Edit_TimeDuty_MaskedEditExtender;
        protected global::System.Web.UI.WebControls.TextBox Edit_TimeDuty0;
        protected global::System.Web.UI.WebControls.TextBox Edit_Overtime;
        protected global::AjaxControlToolkit.MaskedEditExtender Edit_Overtime_MaskedEditExtender;
        protected global::System.Web.UI.WebControls.TextBox Edit_Overtime0;
        protected global::System.Web.UI.WebControls.TextBox Edit_LeaveAddition;
        protected global::AjaxControlToolkit.MaskedEditExtender Edit_LeaveAddition_MaskedEditExtender;
        protected global::System.Web.UI.WebControls.TextBox Edit_LeaveAddition0;
        protected global::System.Web.UI.WebControls.Button Btn_Save;
        protected global::System.Web.UI.WebControls.Button Btn_SaveAll;
        protected global::System.Web.UI.WebControls.DropDownList Edit_ManagerNo0;
        protected global::System.Web.UI.WebControls.Label lblError;
    }
}
