namespace ZENMEFEN.WorkFlows.Web.Admin.UC
{
    public partial class EmployeePrintViewer
    {
        protected global::System.Web.UI.WebControls.DropDownList EditSupervisor;
        protected global::System.Web.UI.WebControls.TextBox EditEmpNo;
        protected global::System.Web.UI.WebControls.TextBox EditEmFamily;
        protected global::System.Web.UI.WebControls.TextBox EditEmName;
        protected global::System.Web.UI.WebControls.ImageButton BtnSearchUnEmp;
        protected global::System.Web.UI.WebControls.TextBox EditEmpNo1;
        protected global::System.Web.UI.WebControls.TextBox EditEmFamily1;
        protected global::System.Web.UI.WebControls.TextBox EditEmName1;
        protected global::System.Web.UI.WebControls.ImageButton BtnSearchEmp;
        protected global::ZENMEFEN.Tools.Component.GridViewEx GrdEmployees;
        protected global::System.Web.UI.WebControls.ImageButton btnAdd;
        protected global::System.Web.UI.WebControls.ImageButton BtnDel;
        protected global::ZENMEFEN.Tools.Component.GridViewEx GrdSelectedEmployees;
    }
}
