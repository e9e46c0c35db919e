namespace ZENMEFEN.WorkFlows.Web.Employee
{
    public partial class ShowDateFile
    {
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden HdnCards;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden HdnEmpNO;
        protected global::System.Web.UI.WebControls.Label LblReqCaption;
        protected global::System.Web.UI.HtmlControls.HtmlTable trManager;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow trAccessManagers;
        protected global::System.Web.UI.WebControls.DropDownList EditManagers;
        protected global::System.Web.UI.WebControls.DropDownList EditSections;
        protected global::System.Web.UI.WebControls.TextBox txtSearch;
        protected global::System.Web.UI.WebControls.DropDownList EditEmpNo;
        protected global::System.Web.UI.WebControls.ImageButton btnShowData;
        protected global::System.Web.UI.WebControls.ImageButton BtnPreviousMonth;
        protected global::System.Web.UI.WebControls.Label lblMonth;
        protected global::System.Web.UI.WebControls.ImageButton BtnNextMonth;
        protected global::System.Web.UI.HtmlControls.HtmlTable trSupervisor;
        protected global::System.Web.UI.WebControls.DropDownList EditSectionsSupervisor;
        protected global::System.Web.UI.WebControls.DropDownList EditEmpNoSupervisor;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell tdGrd;
        protected global::ZENMEFEN.Tools.Component.GridViewEx GrdShowDataFile;
        protected global::System.Web.UI.HtmlControls.HtmlTable tblExternalFunction;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell SaveRequestFromShowDataFileHeader;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell IsExportDataFileActiveHeader;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell SaveRequestFromShowDataFileItem;
        protected global::System.Web.UI.WebControls.ImageButton BtnSave;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden HdnValues;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell IsExportDataFileActiveItem1;
        protected global::System.Web.UI.WebControls.ImageButton btnExportToExcel;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell IsExportDataFileActiveItem2;
        protected global::System.Web.UI.WebControls.ImageButton btnExportToPDF;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell IsExportDataFileActiveItem3;
        protected global::System.Web.UI.WebControls.ImageButton btnExportToWord;
    }
}
