namespace ZENMEFEN.WorkFlows.Web.Employee
{
    public partial class TimeDutyNoReturn
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl PnlprogrammaticPopup;
        protected System.Web.UI.WebControls.Label LblDesc;
        protected ZENMEFEN.WorkFlows.Web.Employee.UC.TimeDutyNoReturn TimeDutyNoReturn1;
        protected System.Web.UI.WebControls.Label lblTolerance;
        protected ZENMEFEN.WorkFlows.Web.Employee.UC.Requests Requests1;
    }
}
