using System;
using System.Diagnostics;
using System.IO;
using System.Web;
using System.Web.SessionState;
using Microsoft.ApplicationBlocks.Data;
using Xunit;

namespace ZENMEFEN.WorkFlows.SqlDal.Tests
{
    /// <summary>
    /// A scratch database for the DAL tests that need the SQL Server stand-in: created once per
    /// test run with `stubs/SqlServer/db.sh create NAME` (host schema, seed data, workflow script)
    /// and set as SqlHelper.ConStr, which every WorkFlowsDatabase uses. Tests that take it join
    /// the "db" collection.
    /// </summary>
    public class DbFixture
    {
        public string DatabaseName { get; private set; }
        public string ConnectionString { get; private set; }

        public DbFixture()
        {
            DatabaseName = "zmtest_" + Process.GetCurrentProcess().Id;
            string root = FindRepoRoot();
            var psi = new ProcessStartInfo("bash", "stubs/SqlServer/db.sh create " + DatabaseName)
            {
                WorkingDirectory = root,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (var p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0)
                    throw new InvalidOperationException("db.sh create " + DatabaseName + " failed:\n" + output);
            }
            ConnectionString = "Data Source=127.0.0.1,1433;Initial Catalog=" + DatabaseName + ";User ID=sa;Password=sa;Pooling=false";
            SqlHelper.ConStr.ConnectionString = ConnectionString;
        }

        /// <summary>
        /// The DAL reads Condition.ExperesionSection from the session on most queries; this gives
        /// the calling thread an HttpContext with an empty session.
        /// </summary>
        public static void UseSession()
        {
            var context = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            var session = new HttpSessionStateContainer("test", new SessionStateItemCollection(), new HttpStaticObjectsCollection(),
                20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
            SessionStateUtility.AddHttpSessionStateToContext(context, session);
            HttpContext.Current = context;
        }

        private static string FindRepoRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "ZENMEFEN.WorkFlows.slnx")))
                dir = dir.Parent;
            if (dir == null)
                throw new DirectoryNotFoundException("Repository root not found above " + AppDomain.CurrentDomain.BaseDirectory);
            return dir.FullName;
        }
    }

    [CollectionDefinition("db")]
    public class DbCollection : ICollectionFixture<DbFixture>
    {
    }
}
