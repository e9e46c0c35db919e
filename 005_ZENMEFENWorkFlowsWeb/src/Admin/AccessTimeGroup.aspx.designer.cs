namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public partial class AccessTimeGroup
    {
        protected global::System.Web.UI.WebControls.ImageButton ImageButton1;
        protected global::System.Web.UI.WebControls.ImageButton BtnAddGroup;
        protected global::System.Web.UI.HtmlControls.HtmlTable tblInsertData;
        protected global::System.Web.UI.WebControls.TextBox EditGroupName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.DropDownList EditGroupStatus;
        protected global::System.Web.UI.HtmlControls.HtmlTable TblShiftTolerance;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdDecTolerance;
        protected global::System.Web.UI.WebControls.TextBox EditDecTolerance;
        protected global::AjaxControlToolkit.MaskedEditExtender EditDecTolerance_MaskedEditExtender;
        protected global::AjaxControlToolkit.MaskedEditValidator MaskedEditDecTolerance;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdIncTolerance;
        protected global::System.Web.UI.WebControls.TextBox EditIncTolerance;
        protected global::AjaxControlToolkit.MaskedEditExtender EditIncTolerance_MaskedEditExtender;
        protected global::AjaxControlToolkit.MaskedEditValidator MaskedEditIncTolerance;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DivUserAccessTime;
        protected global::ZENMEFEN.WorkFlows.Web.Admin.UC.UserAccessTime UserAccessTime1;
        protected global::System.Web.UI.WebControls.Label lblErr;
        protected global::System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected global::System.Web.UI.WebControls.Button BtnSave;
        protected global::System.Web.UI.WebControls.Button BtnDelete;
        protected global::System.Web.UI.WebControls.Button BtnCancel;
        protected global::ZENMEFEN.Tools.Component.GridViewEx GrdAccessTimeGroup;
    }
}
