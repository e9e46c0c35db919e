namespace ZENMEFEN.WorkFlows.Web {
    
    
    public partial class MasterPagePW {
        
        protected global::System.Web.UI.WebControls.ContentPlaceHolder head;
        
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Edit_AlertData;
        
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdSubStitute;
        
        protected global::System.Web.UI.WebControls.LinkButton LinkButton1;
        
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdSSubStitute;
        
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdConferment;
        
        protected global::System.Web.UI.WebControls.LinkButton BtnConferment;
        
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdSConferment;
        
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdChangePass;
        
        protected global::System.Web.UI.WebControls.LinkButton BtnChangePass;
        
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdSChangePass;
        
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdExit;
        
        protected global::System.Web.UI.WebControls.LinkButton btnExit;
        
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdSExit;
        
        protected global::System.Web.UI.WebControls.Label lblUserInfo;
        
        protected global::System.Web.UI.WebControls.Label lblDateTime;
        
        protected global::System.Web.UI.WebControls.Image ImgEmployee;
        
        protected global::ZENMEFEN.WorkFlows.Web.UC.NewMenu Menu1;
        
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        
        protected global::System.Web.UI.UpdateProgress UpdateProgress1;
        
        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;
        
        protected global::ZENMEFEN.WorkFlows.Web.UC.BottomLogo bottomlogo1;
    }
}
