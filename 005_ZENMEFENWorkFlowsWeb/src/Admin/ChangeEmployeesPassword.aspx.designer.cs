namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public partial class ChangeEmployeesPassword
    {
        protected global::ZENMEFEN.WorkFlows.Web.Admin.UC.ChangeEmployeesPassword ChangeEmployeesPassword1;
    }
}
