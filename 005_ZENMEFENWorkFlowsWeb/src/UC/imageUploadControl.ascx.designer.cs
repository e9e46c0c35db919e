namespace ZENMEFEN.WorkFlows.Web.UC
{
    public partial class imageUploadControl
    {
        protected global::System.Web.UI.HtmlControls.HtmlTableRow trShowPreview;
        protected global::System.Web.UI.WebControls.HyperLink imgUploaded;
        protected global::System.Web.UI.WebControls.ListBox AttList;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow trUpload;
        protected global::System.Web.UI.WebControls.FileUpload EditAttachment;
        protected global::System.Web.UI.WebControls.Button btnUpload;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow trWarning;
        protected global::System.Web.UI.WebControls.Label lblImageName;
        protected global::System.Web.UI.WebControls.Label lblMessage;
    }
}
