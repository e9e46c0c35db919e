/*
 * Loads a Stimulsoft report template from the report directory under the application base
 * directory. It fills the template's variables and data, replaces its styles, then compiles and
 * renders it. It returns null only when the template file is absent. Caller parameters, plus a
 * Persian report date and a time, are copied into dictionary variables of matching names. Data and
 * styles are applied before Compile and Render, so the returned report is ready to export.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using MD.PersianDateTime;
using Stimulsoft.Base.Drawing;
using Stimulsoft.Report;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Dictionary;
using Stimulsoft.Report.Export;

namespace OBRILIA.ReportHelper.Base
{
    public partial class CreateReport
    {
        /// <summary>
        /// تولید گزارش
        /// </summary>
        /// <param name="reportName">نام گزارش</param>
        /// <param name="reportData">داده های گزارش</param>
        /// <param name="parameters">پارامتر های گزارش</param>
        /// <returns></returns>
        public static StiReport GetReportWithMRT(string reportName, DataTable reportData, StiVariablesCollection parameters = null, string[] Sort = null)
        {
            StiReport ret = new StiReport();
            var fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                Path.Combine(CreateReport.DirectoryReportPath, reportName));

            // A missing template yields null rather than an exception, so callers must test the
            // result before exporting it.
            if (!File.Exists(fileName))
            {
                return null;
            }

            ret.Load(fileName);
            if (parameters == null)
            {
                parameters = new StiVariablesCollection();
            }
            // A caller-supplied collection receives these two entries as well; ReportTime uses a
            // 24-hour clock, e.g. 14:05.
            parameters.Add("ReportDate", PersianDateTime.Now.ToShortDateString());
            parameters.Add("ReportTime", DateTime.Now.ToString("HH:mm"));


            List<string> refAssembly = new List<string>();
            refAssembly.AddRange(ret.ReferencedAssemblies);
            // The helper assembly is added to the compile references so expressions in the
            // template can use its types; it must be set before Compile.
            refAssembly.Add("OBRILIA.ReportHelper.dll"); 
            ret.ReferencedAssemblies = refAssembly.ToArray();

            var imgLogo = ret.GetComponents()["imgReportLogo"] as StiImage;
            if (imgLogo != null)
            {
                imgLogo.Image = CreateReport.Logo == null
                    ? DrawText("LOGO", new Font("Tahoma", 25, FontStyle.Bold), Color.Black, Color.White)
                    : Image.FromStream(new MemoryStream(CreateReport.Logo));
            }

            foreach (StiVariable variable in parameters)
            {
                // A parameter with no matching StiExpression variable in the template fails here
                // and is skipped silently, so only names the template defines get values.
                try
                {
                    (ret.Dictionary.Variables[variable.Name] as StiExpression).Value = variable.Value;
                }
                catch
                {

                }
            }

            // The table's DefaultView is registered, so any sort or filter already set on that
            // view shows in the report.
            ret.RegData(reportData.DefaultView);
            ret.Dictionary.Synchronize();
            // The template's own styles are discarded in favour of the shared style file before
            // ApplyStyles runs.
            ret.Styles.Clear();
            ret.Styles.Load(StylePath);
            ret.ApplyStyles();
            ret.Compile();
            ret.Render(false);

            return ret;
        }


    }
}
