namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public partial class EmployeePrintViewer
    {
        protected global::ZENMEFEN.WorkFlows.Web.Admin.UC.EmployeePrintViewer EmployeePrintViewer1;
    }
}
