namespace ZENMEFEN.WorkFlows.Web
{
    public partial class ReportMasterPagePW
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder head;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdChangePass;
        protected global::System.Web.UI.WebControls.LinkButton BtnChangePass;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdSChangePass;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdExit;
        protected global::System.Web.UI.WebControls.LinkButton btnExit;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdSExit;
        protected global::System.Web.UI.WebControls.Label lblUserInfo;
        protected global::System.Web.UI.WebControls.Label lblDateTime;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;
        protected global::ZENMEFEN.WorkFlows.Web.UC.BottomLogo bottomlogo1;
    }
}
