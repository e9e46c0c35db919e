namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public partial class SetActionSection
    {
        protected global::System.Web.UI.WebControls.DropDownList EditActions;
        protected global::System.Web.UI.WebControls.TextBox EditEmNo;
        protected global::System.Web.UI.WebControls.TextBox EditEmFamily;
        protected global::System.Web.UI.WebControls.TextBox EditEmName;
        protected global::System.Web.UI.WebControls.TextBox EditSection;
        protected global::System.Web.UI.WebControls.ImageButton BtnSearchEmp;
        protected global::System.Web.UI.WebControls.TextBox EditEmNo0;
        protected global::System.Web.UI.WebControls.TextBox EditEmFamily0;
        protected global::System.Web.UI.WebControls.TextBox EditEmName0;
        protected global::System.Web.UI.WebControls.TextBox EditSection0;
        protected global::System.Web.UI.WebControls.ImageButton BtnSearchEmp0;
        protected global::ZENMEFEN.Tools.Component.GridViewEx GrdFreeEmployees;
        protected global::System.Web.UI.WebControls.ImageButton btnAdd;
        protected global::System.Web.UI.WebControls.ImageButton btnAddAll;
        protected global::System.Web.UI.WebControls.ImageButton BtnDel;
        protected global::System.Web.UI.WebControls.ImageButton BtnDelAll;
        protected global::ZENMEFEN.Tools.Component.GridViewEx GrdUnFreeEmployees;
    }
}
