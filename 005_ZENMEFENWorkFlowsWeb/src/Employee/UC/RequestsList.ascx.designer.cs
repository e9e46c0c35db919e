namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public partial class RequestsList
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Pnl_Container;

        protected global::System.Web.UI.WebControls.PlaceHolder PH_Container;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl PnlprogrammaticPopup;

        protected global::System.Web.UI.WebControls.Panel Pan_Err;

        protected global::System.Web.UI.WebControls.BulletedList BL_Err;

        protected global::System.Web.UI.WebControls.Button ButtonOk;

        protected global::System.Web.UI.WebControls.Label lblStatus;

        protected global::System.Web.UI.WebControls.Literal ltlCount;

        protected global::System.Web.UI.WebControls.Literal ltlRemoved;

        protected global::System.Web.UI.WebControls.DropDownList EditOperation;

        protected global::System.Web.UI.WebControls.DropDownList EditSections;

        protected global::System.Web.UI.WebControls.CheckBox chbShowRemoveByPwkara;

        protected global::System.Web.UI.WebControls.TextBox EditEmpInfo;

        protected global::System.Web.UI.WebControls.ImageButton BtnSearchEmp;

        protected global::ZENMEFEN.WorkFlows.Web.UC.DatePicker EditFromDate;

        protected global::ZENMEFEN.WorkFlows.Web.UC.DatePicker EditToDate;

        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdAction;

        protected global::System.Web.UI.WebControls.ImageButton BtnAcceptGrp;

        protected global::System.Web.UI.WebControls.ImageButton BtnRejectGrp;

        protected global::System.Web.UI.WebControls.ImageButton BtnMoveUpGrp;

        protected global::System.Web.UI.WebControls.CheckBox chbShowToday;

        protected global::System.Web.UI.HtmlControls.HtmlTable tblStatistic;

        protected global::System.Web.UI.HtmlControls.HtmlTable tblLimiOverTime;

        protected global::System.Web.UI.WebControls.ImageButton BtnPreviousMonth;

        protected global::System.Web.UI.WebControls.Label lblMonth;

        protected global::System.Web.UI.WebControls.ImageButton BtnNextMonth;

        protected global::System.Web.UI.WebControls.Label lblLimitOverTimePerSection;

        protected global::ZENMEFEN.Tools.Component.GridViewEx GrdList;
    }
}
