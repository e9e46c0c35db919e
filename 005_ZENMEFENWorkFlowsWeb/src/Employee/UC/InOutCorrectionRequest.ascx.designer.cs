namespace ZENMEFEN.WorkFlows.Web.Employee.UC
{
    public partial class InOutCorrectionRequest
    {
        protected global::System.Web.UI.HtmlControls.HtmlTable TBL_ShowHours;
        protected global::System.Web.UI.WebControls.ImageButton BtnOkHours;
        protected global::System.Web.UI.WebControls.PlaceHolder PHShowHours;
        protected global::System.Web.UI.HtmlControls.HtmlTable TBL_MSG;
        protected global::System.Web.UI.WebControls.Image Image1;
        protected global::System.Web.UI.WebControls.Label lblConfirm;
        protected global::System.Web.UI.WebControls.Button btn_okMSG;
        protected global::System.Web.UI.WebControls.Label lblParallelApprove;
        protected global::ZENMEFEN.WorkFlows.Web.UC.DatePicker EditRequestDate;
        protected global::System.Web.UI.WebControls.Label lbl_SubmittedDate;
        protected global::System.Web.UI.WebControls.TextBox EditOldTime;
        protected global::AjaxControlToolkit.MaskedEditExtender EditOldTime_MaskedEditExtender;
        protected global::AjaxControlToolkit.MaskedEditValidator MaskedEditValidator6;
        protected global::System.Web.UI.WebControls.Button BtnSowHours;
        protected global::System.Web.UI.WebControls.TextBox EditNewTime;
        protected global::AjaxControlToolkit.MaskedEditExtender EditNewTime_MaskedEditExtender;
        protected global::AjaxControlToolkit.MaskedEditValidator MaskedEditValidator7;
        protected global::System.Web.UI.WebControls.DropDownList EditCards;
        protected global::System.Web.UI.WebControls.TextBox Edit_Description;
        protected global::System.Web.UI.WebControls.Label lblEmpNo;
        protected global::System.Web.UI.WebControls.DropDownList EditEmpNo;
        protected global::System.Web.UI.WebControls.Button BtnDelete;
        protected global::System.Web.UI.WebControls.Button BtnOk;
        protected global::System.Web.UI.WebControls.Button BtnCancel;
        protected global::System.Web.UI.WebControls.Label lblErr;
    }
}
