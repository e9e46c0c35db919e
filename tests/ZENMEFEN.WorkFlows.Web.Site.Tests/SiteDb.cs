/*
 * Runs single SQL statements against the fixture's scratch database. Each call uses a new unpooled
 * connection that is opened and disposed inside it. Arguments are bound as parameters named by
 * their position.
 */
using System;
using System.Data.SqlClient;

namespace ZENMEFEN.WorkFlows.Web.Site.Tests
{
    /// <summary>Direct reads and writes on the site's database; the args bind as @p0, @p1 ...</summary>
    internal static class SiteDb
    {
        public static object Scalar(SiteFixture site, string sql, params object[] args)
        {
            using (var connection = new SqlConnection(ConnectionString(site)))
            using (var command = Command(sql, connection, args))
            {
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        public static int Execute(SiteFixture site, string sql, params object[] args)
        {
            using (var connection = new SqlConnection(ConnectionString(site)))
            using (var command = Command(sql, connection, args))
            {
                connection.Open();
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>The last day up to today on which the seed gives the employee punches (Fridays and rest days have none).</summary>
        public static DateTime LastPunchDay(SiteFixture site, double empNo)
        {
            return DateTime.FromOADate(Convert.ToDouble(Scalar(site, "SELECT MAX(DATE_) FROM DataFile WHERE EMP_NO = @p0 AND DATE_ <= @p1", empNo, DateTime.Today.ToOADate())));
        }

        private static SqlCommand Command(string sql, SqlConnection connection, object[] args)
        {
            var command = new SqlCommand(sql, connection);
            // AddWithValue infers each parameter's SQL type from the argument's runtime type.
            for (int i = 0; i < args.Length; i++)
                command.Parameters.AddWithValue("@p" + i, args[i]);
            return command;
        }

        private static string ConnectionString(SiteFixture site)
        {
            // Same server, port and database as the Web.config the fixture writes.
            return "Data Source=127.0.0.1," + (Environment.GetEnvironmentVariable("ZENMEFEN_TDSPORT") ?? "1433")
                + ";Initial Catalog=" + site.DatabaseName + ";User ID=sa;Password=sa;Pooling=false";
        }
    }
}
