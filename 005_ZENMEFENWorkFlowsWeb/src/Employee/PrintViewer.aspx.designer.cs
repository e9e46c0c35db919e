namespace ZENMEFEN.WorkFlows.Web.Employee
{
    public partial class PrintViewer
    {
        protected System.Web.UI.WebControls.DropDownList EditOperation;
        protected System.Web.UI.WebControls.TextBox EditEmpInfo;
        protected System.Web.UI.WebControls.ImageButton BtnSearchEmp;
        protected System.Web.UI.WebControls.DropDownList EditCardNo;
        protected System.Web.UI.WebControls.DropDownList EditSections;
        protected ZENMEFEN.WorkFlows.Web.UC.DatePicker EditFromDate;
        protected ZENMEFEN.WorkFlows.Web.UC.DatePicker EditToDate;
        protected ZENMEFEN.Tools.Component.GridViewEx GrdList;
    }
}
