namespace ZENMEFEN.WorkFlows.Web.UC
{
    public partial class DatePicker
    {
        protected global::System.Web.UI.WebControls.Label lblCaption;
        protected global::System.Web.UI.WebControls.TextBox AnotherDate2;
        protected global::System.Web.UI.WebControls.Image img1;
    }
}
