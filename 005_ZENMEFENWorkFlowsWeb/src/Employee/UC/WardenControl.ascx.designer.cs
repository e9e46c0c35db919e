namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public partial class WardenControl
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Pan_Container;

        protected global::System.Web.UI.WebControls.PlaceHolder PH_Container;

        protected global::System.Web.UI.WebControls.DropDownList EditOperation;

        protected global::System.Web.UI.WebControls.Literal ltlCount;

        protected global::System.Web.UI.WebControls.DropDownList EditCardNo;

        protected global::System.Web.UI.WebControls.DropDownList EditSection;

        protected global::System.Web.UI.WebControls.Literal ltlRemoved;

        protected global::System.Web.UI.WebControls.DropDownList EditStatus;

        protected global::System.Web.UI.WebControls.DropDownList EditIsWardenCheck;

        protected global::System.Web.UI.WebControls.TextBox EditEmpNo;

        protected global::System.Web.UI.WebControls.TextBox EditEmpName;

        protected global::System.Web.UI.WebControls.ImageButton BtnSearch;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow DivSearch;

        protected global::ZENMEFEN.WorkFlows.Web.UC.DatePicker EditFromDate;

        protected global::ZENMEFEN.WorkFlows.Web.UC.DatePicker EditToDate;

        protected global::System.Web.UI.WebControls.ImageButton BtnSaveExcel;

        protected global::ZENMEFEN.Tools.Component.GridViewEx GrdRequestArchive;

        protected global::ZENMEFEN.WorkFlows.Web.UC.Pager custPager;
    }
}
