/*
 * Builds SQL Server connection strings and runs scripts of several batches over one connection.
 * Scripts are split on GO lines, because GO is a client-side separator and the server does not
 * accept it.
 */
using System.Data.SqlClient;
using System.Text;

namespace ZENMEFEN.WebSetup
{
    public static class sqlHelper
    {
        public static string CreateSqlConnection(string server, string user, string password, string dataBase)
        {
            // The builder quotes values that hold separators, so a password containing ';' stays
            // one value.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = server;
            builder.InitialCatalog = dataBase;
            builder.UserID = user;
            builder.Password = password;
            return builder.ConnectionString;
        }

        /// <summary>
        /// Runs the script batch by batch, batches split on lines holding only GO
        /// </summary>
        public static void RunSqlScript(string script, string connectionString)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                StringBuilder batch = new StringBuilder();
                // Line endings are made the same first, so CRLF and LF scripts split alike. The
                // match ignores case and spaces, so " go " ends a batch but "GO 5" does not.
                foreach (string line in script.Replace("\r\n", "\n").Split('\n'))
                {
                    if (line.Trim().ToUpper() == "GO")
                    {
                        Execute(connection, batch.ToString());
                        batch.Length = 0;
                    }
                    else
                        batch.AppendLine(line);
                }
                Execute(connection, batch.ToString());
            }
        }

        static void Execute(SqlConnection connection, string batch)
        {
            // Empty batches, such as two GO lines in a row, are skipped. The connection opens on
            // the first real batch and stays open.
            if (batch.Trim().Length == 0) return;
            if (connection.State != System.Data.ConnectionState.Open) connection.Open();
            using (SqlCommand command = new SqlCommand(batch, connection))
            {
                // Zero removes the time limit, so long scripts are not cut off.
                command.CommandTimeout = 0;
                command.ExecuteNonQuery();
            }
        }
    }
}
