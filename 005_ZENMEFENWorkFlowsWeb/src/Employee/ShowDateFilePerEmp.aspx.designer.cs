namespace ZENMEFEN.WorkFlows.Web.Employee
{
    public partial class ShowDateFilePerEmp
    {
        protected System.Web.UI.WebControls.Label LblReqCaption;
        protected System.Web.UI.WebControls.DropDownList EditSections;
        protected ZENMEFEN.WorkFlows.Web.UC.DatePicker Edit_Date;
        protected System.Web.UI.WebControls.Button BtnShow;
        protected System.Web.UI.HtmlControls.HtmlInputHidden HdnValues;
        protected System.Web.UI.WebControls.Button btnExportToExcel;
        protected ZENMEFEN.Tools.Component.GridViewEx GrdShowDataFile;
    }
}
