namespace ZENMEFEN.WorkFlows.Web.Admin.UC
{
    public partial class ChangeEmployeesPassword
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Div_ChangePass;
        protected global::ZENMEFEN.WorkFlows.Web.UC.ChangePass ChangePass1;
        protected global::System.Web.UI.WebControls.TextBox EditEmpNo;
        protected global::System.Web.UI.WebControls.TextBox EditEmpFamily;
        protected global::System.Web.UI.WebControls.TextBox EditEmpName;
        protected global::System.Web.UI.WebControls.TextBox EditSection;
        protected global::System.Web.UI.WebControls.ImageButton BtnSearchEmp;
        protected global::ZENMEFEN.Tools.Component.GridViewEx GrdEmployee;
        protected global::System.Web.UI.WebControls.Label lblMsg;
        protected global::System.Web.UI.WebControls.Button btnSetPassword;
        protected global::System.Web.UI.WebControls.CheckBox chbSetOnlyNull;
        protected global::System.Web.UI.WebControls.Button btnSetPasswordByPersNo;
        protected global::System.Web.UI.WebControls.Button btnRemoveAllUsername;
    }
}
