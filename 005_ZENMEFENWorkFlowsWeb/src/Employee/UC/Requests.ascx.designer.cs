namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public partial class Requests
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl PnlprogrammaticPopup;

        protected global::System.Web.UI.WebControls.PlaceHolder PH_Container;

        protected global::System.Web.UI.WebControls.Label LblReqCaption;

        protected global::System.Web.UI.WebControls.Label LblDesc;

        protected global::System.Web.UI.WebControls.Button BtnChangeView;

        protected global::System.Web.UI.WebControls.Label lblCards;

        protected global::System.Web.UI.WebControls.DropDownList EditCards;

        protected global::System.Web.UI.WebControls.DropDownList EditStatus;

        protected global::ZENMEFEN.WorkFlows.Web.UC.DatePicker EditFromDate;

        protected global::ZENMEFEN.WorkFlows.Web.UC.DatePicker EditToDate;

        protected global::System.Web.UI.WebControls.ImageButton BtnSearchEmp;

        protected global::System.Web.UI.WebControls.ImageButton BtnRefresh;

        protected global::System.Web.UI.WebControls.ImageButton BtnAdd;

        protected global::ZENMEFEN.Tools.Component.GridViewEx GrdRequestArchive;
    }
}
