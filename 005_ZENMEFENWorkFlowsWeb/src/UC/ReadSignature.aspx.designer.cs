namespace ZENMEFEN.WorkFlows.Web.UC
{
    public partial class ReadSignature
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
