namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public partial class RequestsArchive
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl PnlprogrammaticPopup;

        protected global::System.Web.UI.WebControls.PlaceHolder PH_Container;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow trManager;

        protected global::System.Web.UI.WebControls.Label lblChangeView;

        protected global::System.Web.UI.WebControls.DropDownList EditChangeView;

        protected global::System.Web.UI.WebControls.Label lblManagerList;

        protected global::System.Web.UI.WebControls.DropDownList EditEmpNo;

        protected global::System.Web.UI.WebControls.TextBox EditEmpInfo;

        protected global::System.Web.UI.WebControls.ImageButton BtnSaveExcel;

        protected global::System.Web.UI.WebControls.DropDownList EditStatus;

        protected global::System.Web.UI.WebControls.DropDownList EditOperation;

        protected global::ZENMEFEN.WorkFlows.Web.UC.DatePicker EditFromDate;

        protected global::ZENMEFEN.WorkFlows.Web.UC.DatePicker EditToDate;

        protected global::System.Web.UI.WebControls.ImageButton BtnSearch;

        protected global::System.Web.UI.WebControls.Literal ltlRemoved;

        protected global::System.Web.UI.WebControls.Literal ltlCount;

        protected global::ZENMEFEN.Tools.Component.GridViewEx GrdRequestArchive;
    }
}
