namespace ZENMEFEN.WorkFlows.Web {
    
    
    public partial class Login {
        
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        
        protected global::ZENMEFEN.WorkFlows.Web.UC.Login login1;
        
        protected global::ZENMEFEN.WorkFlows.Web.UC.BottomLogo bottomlogo1;
    }
}
