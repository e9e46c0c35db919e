namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public partial class InsertUsers
    {
        protected global::ZENMEFEN.WorkFlows.Web.Admin.UC.InsertUsers InsertUsers1;
    }
}
