namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public partial class BaseInfo
    {
        protected global::System.Web.UI.WebControls.TextBox EditBaseValue;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

        protected global::System.Web.UI.WebControls.TextBox EditBaseCode;

        protected global::AjaxControlToolkit.MaskedEditExtender EditBaseCode_MaskedEditExtender;

        protected global::System.Web.UI.WebControls.Label lblErr;

        protected global::System.Web.UI.WebControls.Button BtnDelete;

        protected global::System.Web.UI.WebControls.Button BtnSave;

        protected global::System.Web.UI.WebControls.Button BtnCancel;

        protected global::ZENMEFEN.Tools.Component.GridViewEx GrdBaseInfo;
    }
}
