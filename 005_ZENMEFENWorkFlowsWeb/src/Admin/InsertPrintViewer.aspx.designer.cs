namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public partial class InsertPrintViewer
    {
        protected global::ZENMEFEN.WorkFlows.Web.Admin.UC.InsertPrintViewer InsertPrintViewer1;
    }
}
