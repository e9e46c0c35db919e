namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public partial class Accept
    {
        protected global::System.Web.UI.WebControls.Label lblTitle;
        protected global::ZENMEFEN.WorkFlows.Web.UC.DatePicker EditSDate;
        protected global::ZENMEFEN.WorkFlows.Web.UC.DatePicker EditEDate;
        protected global::System.Web.UI.WebControls.TextBox EditDuration;
        protected global::System.Web.UI.WebControls.Button btnAccept;
        protected global::System.Web.UI.WebControls.Label lblerror;
    }
}
