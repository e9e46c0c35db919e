namespace ZENMEFEN.WorkFlows.Web.UC {
    
    
    public partial class ChangePass {
        
        protected global::System.Web.UI.WebControls.Panel Pan;
        
        protected global::System.Web.UI.WebControls.Label lblEmpNo;
        
        protected global::System.Web.UI.WebControls.Label lblUserName;
        
        protected global::System.Web.UI.WebControls.TextBox RTxt_UserName;
        
        protected global::System.Web.UI.WebControls.TextBox RTxt_Pass;
        
        protected global::System.Web.UI.WebControls.TextBox RTxt_Pass0;
        
        protected global::System.Web.UI.WebControls.Label lblErr;
        
        protected global::System.Web.UI.WebControls.LinkButton Btn_Login;
        
        protected global::System.Web.UI.WebControls.LinkButton BtnCancel;
    }
}
