/*
 * Appends a plain-text record of an exception to ErrorLog.txt in the site root. Each call writes
 * one block ending in a dashed separator line.
 */
using System;
using System.IO;
using System.Web;

namespace ZENMEFEN.WorkFlows.Web
{
    public class ExceptionLog
    {
        public static void MessageDetails(Exception applicationException)
        {
            // Needs a current HttpContext, both to map the path and to read the client address.
            var filePath = HttpContext.Current.Server.MapPath("~/ErrorLog.txt");
            Exception ex = applicationException;
            // Descends at most three InnerException levels, so a deeper chain logs its third level
            // rather than its innermost one.
            if (ex.InnerException != null)
                ex = ex.InnerException;
            if (ex.InnerException != null)
                ex = ex.InnerException;
            if (ex.InnerException != null)
                ex = ex.InnerException;
            string datePart = DateTime.Now.ToString("yyyy-MM-dd")+" "+ DateTime.Now.ToString("HH:mm");
            // Append mode adds to an existing file and creates it when absent; the using block
            // closes the file.
            using (var streamWriter = new StreamWriter(filePath, true))
            {
                streamWriter.WriteLine("Date       :" + "   " + datePart);
                streamWriter.WriteLine("Message    :" + "   " + ex.Message);
                streamWriter.WriteLine("Machine    :" + "   " + HttpContext.Current.Request.UserHostAddress);
                streamWriter.WriteLine("Source     :" + "   " + ex.Source);
                streamWriter.WriteLine("StackTrace :" + "   " + ex.StackTrace);
                streamWriter.WriteLine("----------------------------------------------------------------------------------------------------------------------");
                streamWriter.Flush();
            }
        }
    }
}
