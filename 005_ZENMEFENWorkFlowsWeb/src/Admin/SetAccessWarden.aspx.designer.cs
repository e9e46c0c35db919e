namespace ZENMEFEN.WorkFlows.Web.Admin
{
    public partial class SetAccessWarden
    {
        protected global::System.Web.UI.WebControls.DropDownList Cmb_Warden;
        protected global::System.Web.UI.WebControls.CheckBox Chb_JustShift;
        protected global::System.Web.UI.WebControls.CheckBox ChbIsShowRequest;
        protected global::System.Web.UI.WebControls.TextBox Txt_DayCount;
        protected global::AjaxControlToolkit.MaskedEditExtender Txt_DayCount_MaskedEditExtender;
        protected global::System.Web.UI.WebControls.CheckBox ChbIsShowReview;
        protected global::System.Web.UI.WebControls.CheckBoxList CHL_Cards;
        protected global::System.Web.UI.WebControls.Button BtnSelectAll;
        protected global::System.Web.UI.WebControls.CheckBoxList CHL_Sections;
        protected global::System.Web.UI.WebControls.Label lblErr;
        protected global::System.Web.UI.WebControls.Button BtnSave;
    }
}
