namespace ZENMEFEN.WorkFlows.Web.Admin.UC
{
    public partial class InsertManagers
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl PnlprogrammaticPopup;
        protected global::System.Web.UI.WebControls.Panel Panel6;
        protected global::System.Web.UI.WebControls.Panel Panel7;
        protected global::System.Web.UI.WebControls.ImageButton BtnExit;
        protected global::System.Web.UI.WebControls.Panel panSearchEmployee;
        protected global::ZENMEFEN.WorkFlows.Web.UC.SearchEmp UC_SearchEmp1;
        protected global::System.Web.UI.HtmlControls.HtmlTable TBL_MSG;
        protected global::System.Web.UI.WebControls.Image Image1;
        protected global::System.Web.UI.WebControls.Label lblConfirm;
        protected global::System.Web.UI.WebControls.Button btn_okMSG;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow Tr_Insert;
        protected global::System.Web.UI.WebControls.Label lblSec;
        protected global::System.Web.UI.WebControls.DropDownList Edit_EmpManager;
        protected global::System.Web.UI.WebControls.Button showModalPopup;
        protected global::System.Web.UI.WebControls.RadioButton rbtnTransferNewManager;
        protected global::System.Web.UI.WebControls.RadioButton rbtnTransferOtherManager;
        protected global::System.Web.UI.WebControls.DropDownList Edit_OtherManager;
        protected global::System.Web.UI.WebControls.Button btnShowManager;
        protected global::System.Web.UI.WebControls.CheckBox chbRevokeConferment;
        protected global::System.Web.UI.WebControls.CheckBox chbRevokeSubstitute;
        protected global::System.Web.UI.WebControls.CheckBox chbSetManager;
        protected global::System.Web.UI.WebControls.CheckBox chbSetConferment;
        protected global::System.Web.UI.WebControls.TextBox Edit_LimitOvertime;
        protected global::AjaxControlToolkit.MaskedEditExtender Edit_Overtime0_MaskedEditExtender;
        protected global::System.Web.UI.WebControls.Button BtnOk;
        protected global::System.Web.UI.WebControls.TextBox EditSectionName;
        protected global::System.Web.UI.WebControls.TextBox EditManagerNo;
        protected global::System.Web.UI.WebControls.TextBox EditManagerFamily;
        protected global::System.Web.UI.WebControls.ImageButton BtnSearchManager;
        protected global::ZENMEFEN.Tools.Component.GridViewEx GrdManager;
        protected global::System.Web.UI.WebControls.Button Btn_SetManagerKartabl;
    }
}
