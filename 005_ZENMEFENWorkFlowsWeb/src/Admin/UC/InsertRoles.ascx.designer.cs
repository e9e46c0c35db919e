namespace ZENMEFEN.WorkFlows.Web.Admin.UC
{
    public partial class InsertUsers
    {
        protected global::System.Web.UI.HtmlControls.HtmlTableRow Tr_Insert;

        protected global::System.Web.UI.WebControls.TextBox Edit_USERS_ID;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow trChangePass;

        protected global::System.Web.UI.WebControls.CheckBox Chb_IsChangePass;

        protected global::System.Web.UI.WebControls.TextBox Edit_USERS_PASSWORD;

        protected global::System.Web.UI.WebControls.TextBox Edit_USERS_PASSWORD0;

        protected global::ZENMEFEN.WorkFlows.Web.UC.DatePicker Edit_USERS_DEACTIV_DATE;

        protected global::System.Web.UI.WebControls.Button BtnDelete;

        protected global::System.Web.UI.WebControls.Button BtnNew;

        protected global::System.Web.UI.WebControls.Button BtnOk;

        protected global::System.Web.UI.WebControls.CompareValidator CompareValidator1;

        protected global::System.Web.UI.WebControls.Label lblConfirm;

        protected global::System.Web.UI.WebControls.TextBox EditUSERS_ID;

        protected global::System.Web.UI.WebControls.ImageButton BtnSearchUsers;

        protected global::ZENMEFEN.Tools.Component.GridViewEx GrdUsers;
    }
}
