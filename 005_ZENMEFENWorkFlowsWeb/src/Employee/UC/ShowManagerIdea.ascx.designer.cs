namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public partial class ShowManagerIdea
    {
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdGrdEmployees;
        protected global::ZENMEFEN.Tools.Component.GridViewEx GrdEmployees;
        protected global::System.Web.UI.WebControls.Label lblDate;
        protected global::System.Web.UI.WebControls.Panel PanOpinion;
        protected global::System.Web.UI.WebControls.RadioButton RbNoAnswer;
        protected global::System.Web.UI.WebControls.RadioButton RbAccept;
        protected global::System.Web.UI.WebControls.RadioButton RbReject;
        protected global::System.Web.UI.WebControls.TextBox EditDesc;
        protected global::System.Web.UI.WebControls.Button btnClose;
    }
}
