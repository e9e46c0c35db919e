namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public partial class Substitute
    {
        protected global::System.Web.UI.HtmlControls.HtmlTable TBL_MSG;

        protected global::System.Web.UI.WebControls.Image Image1;

        protected global::System.Web.UI.WebControls.Label lblConfirm;

        protected global::System.Web.UI.WebControls.Button btn_okMSG;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow trManager;

        protected global::System.Web.UI.WebControls.DropDownList Edit_Managers;

        protected global::System.Web.UI.WebControls.TextBox txtSearch;

        protected global::System.Web.UI.WebControls.DropDownList Edit_SEmp_No;

        protected global::ZENMEFEN.WorkFlows.Web.UC.DatePicker Edit_S_FDate;

        protected global::ZENMEFEN.WorkFlows.Web.UC.DatePicker Edit_S_TDate;

        protected global::System.Web.UI.WebControls.CheckBox chbAvtive;

        protected global::System.Web.UI.WebControls.Button BtnAdd;

        protected global::System.Web.UI.WebControls.Button BtnOk;

        protected global::System.Web.UI.WebControls.Label lblErr;

        protected global::System.Web.UI.WebControls.TextBox EditEmpNo;

        protected global::System.Web.UI.WebControls.TextBox EditEmFamily;

        protected global::System.Web.UI.WebControls.TextBox EditEmName;

        protected global::System.Web.UI.WebControls.ImageButton BtnSearchUnEmp;

        protected global::ZENMEFEN.Tools.Component.GridViewEx GrdSubstitute;
    }
}
