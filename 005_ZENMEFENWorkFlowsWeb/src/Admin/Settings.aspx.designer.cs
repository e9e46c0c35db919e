namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public partial class Settings
    {
        protected global::System.Web.UI.WebControls.TextBox EditCompany;
        protected global::System.Web.UI.WebControls.TextBox EditDomain;
        protected global::System.Web.UI.WebControls.TextBox EditCompnayInfo;
        protected global::System.Web.UI.WebControls.TextBox EditDomainFieldEmpNO;
        protected global::System.Web.UI.WebControls.TextBox EditTolerance;
        protected global::AjaxControlToolkit.MaskedEditExtender EditTolerance_MaskedEditExtender;
        protected global::System.Web.UI.WebControls.TextBox EditDomainFieldAdmin;
        protected global::System.Web.UI.WebControls.TextBox EditLimitMonthShowDaily;
        protected global::AjaxControlToolkit.MaskedEditExtender EditLimitMonthShowDaily_MaskedEditExtender;
        protected global::System.Web.UI.WebControls.Image imgLogo;
        protected global::System.Web.UI.WebControls.FileUpload FileUploadControl;
        protected global::System.Web.UI.WebControls.TextBox EditRegisterTolerance;
        protected global::AjaxControlToolkit.MaskedEditExtender EditRegisterTolerance_MaskedEditExtender;
        protected global::System.Web.UI.WebControls.Button btnUploadLogo;
        protected global::System.Web.UI.WebControls.Label lblErrLogo;
        protected global::System.Web.UI.WebControls.RadioButton rbExpireDay;
        protected global::System.Web.UI.WebControls.TextBox EditExpireDay;
        protected global::AjaxControlToolkit.MaskedEditExtender EditExpireDay_MaskedEditExtender;
        protected global::System.Web.UI.WebControls.CheckBox chbParallelApprove;
        protected global::System.Web.UI.WebControls.RadioButton rbMonthDay;
        protected global::System.Web.UI.WebControls.TextBox EditMonthDay;
        protected global::AjaxControlToolkit.MaskedEditExtender EditMonthDay_MaskedEditExtender;
        protected global::System.Web.UI.WebControls.Label lblStartDay;
        protected global::System.Web.UI.WebControls.CheckBox Chb_IsInsertDataFile;
        protected global::System.Web.UI.WebControls.CheckBox Chb_WFIsAttachment;
        protected global::System.Web.UI.WebControls.CheckBox Chb_WFIsChangeUserName;
        protected global::System.Web.UI.WebControls.Label lblNegaMor;
        protected global::System.Web.UI.WebControls.CheckBox Chb_WFRequestMandeControl;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divMaxNegativeDuration;
        protected global::System.Web.UI.WebControls.TextBox Edit_MaxNegativeDuration;
        protected global::AjaxControlToolkit.MaskedEditExtender Edit_MaxNegativeDuration_MaskedEditExtender;
        protected global::System.Web.UI.WebControls.CheckBox Chb_WFDifrenceRequest;
        protected global::System.Web.UI.WebControls.CheckBox Chb_ShowRemainKardex;
        protected global::System.Web.UI.WebControls.Label lblErr;
        protected global::System.Web.UI.WebControls.Button BtnSave;
        protected global::ZENMEFEN.Tools.Component.GridViewEx GrdDailyRequest;
        protected global::ZENMEFEN.Tools.Component.GridViewEx GrdTimeRequest;
        protected global::System.Web.UI.WebControls.Label lblSaveRequest;
        protected global::ZENMEFEN.WorkFlows.Web.UC.DatePicker EditFromDate;
        protected global::System.Web.UI.WebControls.Button btnSaveRequest;
        protected global::System.Web.UI.WebControls.BulletedList BulletedList1;
        protected global::System.Web.UI.WebControls.BulletedList BulletedList2;
    }
}
