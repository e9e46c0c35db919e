namespace ZENMEFEN.WorkFlows.Web.UC
{
    public partial class Login
    {
        protected global::System.Web.UI.WebControls.Panel Pan_Login;
        protected global::System.Web.UI.WebControls.TextBox RTxt_UserName;
        protected global::System.Web.UI.WebControls.TextBox RTxt_Pass;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow trcaptcha;
        protected global::System.Web.UI.WebControls.Image Image1;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow trcaptchaValue;
        protected global::System.Web.UI.WebControls.TextBox txtimgcode;
        protected global::System.Web.UI.WebControls.Button BtnLogin;
        protected global::System.Web.UI.WebControls.Label lblErr;
    }
}
