// Stand-in for the report engine's export services: each writes the report's HTML content (title variables and data table) to the stream.
using System.IO;

namespace Stimulsoft.Report.Export
{
    public abstract class StiExportSettings
    {
    }

    public class StiPdfExportSettings : StiExportSettings
    {
    }

    public class StiHtml5ExportSettings : StiExportSettings
    {
    }

    public class StiExcelExportSettings : StiExportSettings
    {
    }

    public class StiJpegExportSettings : StiExportSettings
    {
    }

    public class StiTiffExportSettings : StiExportSettings
    {
    }

    public class StiWord2007ExportSettings : StiExportSettings
    {
    }

    public abstract class StiExportService
    {
        /// <summary>
        /// In this stub every export service writes the same UTF-8 HTML and ignores its settings,
        /// unlike Stimulsoft, whose services write PDF, HTML, Excel, JPEG, TIFF or Word files.
        /// </summary>
        protected void Export(StiReport report, Stream stream)
        {
            StiHtmlWriter.Write(report, stream);
        }
    }

    public class StiPdfExportService : StiExportService
    {
        public void ExportPdf(StiReport report, Stream stream, StiPdfExportSettings settings)
        {
            Export(report, stream);
        }
    }

    public class StiHtml5ExportService : StiExportService
    {
        public void ExportHtml(StiReport report, Stream stream, StiHtml5ExportSettings settings)
        {
            Export(report, stream);
        }
    }

    public class StiExcelExportService : StiExportService
    {
        public void ExportExcel(StiReport report, Stream stream, StiExcelExportSettings settings)
        {
            Export(report, stream);
        }
    }

    public class StiJpegExportService : StiExportService
    {
        public void ExportImage(StiReport report, Stream stream, StiJpegExportSettings settings)
        {
            Export(report, stream);
        }
    }

    public class StiTiffExportService : StiExportService
    {
        public void ExportImage(StiReport report, Stream stream, StiTiffExportSettings settings)
        {
            Export(report, stream);
        }
    }

    public class StiWord2007ExportService : StiExportService
    {
        public void ExportWord(StiReport report, Stream stream, StiWord2007ExportSettings settings)
        {
            Export(report, stream);
        }
    }
}
