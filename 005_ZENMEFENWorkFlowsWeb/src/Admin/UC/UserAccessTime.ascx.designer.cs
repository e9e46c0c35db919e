namespace ZENMEFEN.WorkFlows.Web.Admin.UC
{
    public partial class UserAccessTime
    {
        protected global::System.Web.UI.WebControls.GridView gridViewTimes;
    }
}
