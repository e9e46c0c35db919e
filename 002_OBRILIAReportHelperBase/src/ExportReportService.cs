/*
 * Turns an already rendered StiReport into an in-memory document in one of six formats: PDF,
 * HTML5, Excel, JPEG, TIFF or Word 2007. Every method follows the same steps: a new MemoryStream,
 * a format-specific export service with default-constructed settings, and one export call into the
 * stream. The stream is then returned to the caller, who owns and disposes it. Reading code should
 * set Position to 0 first, since the stream is returned as the export leaves it.
 */
using Stimulsoft.Report;
using System.IO;
using Stimulsoft.Report.Export;

namespace OBRILIA.ReportHelper.Base
{
    /// <summary>
    /// کلاس خروجی های مختلف گزارش
    /// </summary>
    public class ExportReportService
    {
        /// <summary>
        /// خروجی گزارش پی دی اف
        /// </summary>
        /// <param name="report">گزارش</param>
        /// <returns></returns>
        public static MemoryStream ExportReportPdf(StiReport report)
        {
            // Callers must pass a non-null report, so a null from GetReportWithMRT has to be
            // handled before it reaches any export method here.
            MemoryStream ret = new MemoryStream();
            StiPdfExportService pdfExport = new StiPdfExportService();
            StiPdfExportSettings pdfSetting = new StiPdfExportSettings();

            // Settings are left at their defaults; any PDF option must be set on pdfSetting before
            // this call to take effect.
            pdfExport.ExportPdf(report, ret, pdfSetting);

            return ret;
        }

        /// <summary>
        /// خروجی گزارش اچ تی ام ال
        /// </summary>
        /// <param name="report">گزارش</param>
        /// <returns></returns>
        public static MemoryStream ExportReportHtml(StiReport report)
        {
            MemoryStream ret = new MemoryStream();
            StiHtml5ExportService htmlExport = new StiHtml5ExportService();
            StiHtml5ExportSettings htmlSetting = new StiHtml5ExportSettings();

            htmlExport.ExportHtml(report, ret, htmlSetting);

            return ret;
        }

        /// <summary>
        /// خروجی گزارش اکسل
        /// </summary>
        /// <param name="report">گزارش</param>
        /// <returns></returns>
        public static MemoryStream ExportReportExcel(StiReport report)
        {
            MemoryStream ret = new MemoryStream();
            StiExcelExportService excelExport = new StiExcelExportService();
            StiExcelExportSettings excelSetting = new StiExcelExportSettings();

            excelExport.ExportExcel(report, ret, excelSetting);

            return ret;
        }

        /// <summary>
        /// خروجی گزارش عکس
        /// </summary>
        /// <param name="report">گزارش</param>
        /// <returns></returns>
        public static MemoryStream ExportReportJpg(StiReport report)
        {
            MemoryStream ret = new MemoryStream();
            StiJpegExportService exportService = new StiJpegExportService();
            StiJpegExportSettings setting = new StiJpegExportSettings();

            // JPEG and TIFF share the ExportImage call and differ only in the service and settings
            // types they construct.
            exportService.ExportImage(report, ret, setting);

            return ret;
        }

        /// <summary>
        /// خروجی گزارش
        /// </summary>
        /// <param name="report">گزارش</param>
        /// <returns></returns>
        public static MemoryStream ExportReportTif(StiReport report)
        {
            MemoryStream ret = new MemoryStream();

            StiTiffExportService exportService = new StiTiffExportService();
            StiTiffExportSettings setting = new StiTiffExportSettings();

            exportService.ExportImage(report, ret, setting);

            return ret;
        }

        /// <summary>
        /// خروجی گزارش وورد
        /// </summary>
        /// <param name="report">گزارش</param>
        /// <returns></returns>
        public static MemoryStream ExportReportWord(StiReport report)
        {
            MemoryStream ret = new MemoryStream();

            StiWord2007ExportService word = new StiWord2007ExportService();
            StiWord2007ExportSettings wordSetting = new StiWord2007ExportSettings();

            // Word 2007 export writes the Office Open XML word-processing format, which is a .docx
            // document.
            word.ExportWord(report, ret, wordSetting);

            return ret;
        }
    }
}
