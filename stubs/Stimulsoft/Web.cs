// Stand-in for the report engine's web viewer control: writes the report's title variables and data as an HTML table.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Stimulsoft.Report.Web
{
    public class StiWebViewer : WebControl
    {
        public StiReport Report { get; set; }

        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (Report != null)
                writer.Write(StiHtmlWriter.ToHtml(Report));
        }
    }
}
