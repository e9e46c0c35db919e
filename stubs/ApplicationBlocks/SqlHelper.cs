// A small working replacement of the Microsoft Application Blocks SqlHelper: only the members the workflow DAL calls.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace Microsoft.ApplicationBlocks.Data
{
    /// <summary>
    /// Runs stored procedures (values given by position) and command text on SQL Server, by connection
    /// string or inside a SqlTransaction. A procedure's parameters are learnt once per connection string
    /// from INFORMATION_SCHEMA.PARAMETERS and cached.
    /// </summary>
    public sealed class SqlHelper
    {
        /// <summary>Name of the entry under connectionStrings in the application's config file.</summary>
        public const string ConnectionStringName = "ZENMEFENWorkFlows";

        /// <summary>The shared connection; set up from the config file's connection string.</summary>
        public static SqlConnection ConStr = CreateConStr();

        private static readonly Dictionary<string, SqlParameter[]> ParameterCache = new Dictionary<string, SqlParameter[]>();

        private SqlHelper() { }

        private static SqlConnection CreateConStr()
        {
            var setting = ConfigurationManager.ConnectionStrings[ConnectionStringName];
            return new SqlConnection(setting != null ? setting.ConnectionString : string.Empty);
        }

        #region ExecuteNonQuery
        public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText)
        {
            return ExecuteNonQuery(connectionString, commandType, commandText, null);
        }
        public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            using (var cn = Open(connectionString))
            using (var cmd = CreateCommand(cn, null, commandType, commandText, commandParameters))
                return cmd.ExecuteNonQuery();
        }
        public static int ExecuteNonQuery(string connectionString, string spName, params object[] parameterValues)
        {
            using (var cn = Open(connectionString))
            using (var cmd = CreateProcedureCommand(cn, null, spName, parameterValues))
                return cmd.ExecuteNonQuery();
        }
        public static int ExecuteNonQuery(SqlTransaction transaction, CommandType commandType, string commandText)
        {
            return ExecuteNonQuery(transaction, commandType, commandText, null);
        }
        public static int ExecuteNonQuery(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            using (var cmd = CreateCommand(TransactionConnection(transaction), transaction, commandType, commandText, commandParameters))
                return cmd.ExecuteNonQuery();
        }
        public static int ExecuteNonQuery(SqlTransaction transaction, string spName, params object[] parameterValues)
        {
            using (var cmd = CreateProcedureCommand(TransactionConnection(transaction), transaction, spName, parameterValues))
                return cmd.ExecuteNonQuery();
        }
        #endregion

        #region ExecuteDataset
        public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText)
        {
            return ExecuteDataset(connectionString, commandType, commandText, null);
        }
        public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            using (var cn = Open(connectionString))
            using (var cmd = CreateCommand(cn, null, commandType, commandText, commandParameters))
                return Fill(cmd);
        }
        public static DataSet ExecuteDataset(string connectionString, string spName, params object[] parameterValues)
        {
            using (var cn = Open(connectionString))
            using (var cmd = CreateProcedureCommand(cn, null, spName, parameterValues))
                return Fill(cmd);
        }
        public static DataSet ExecuteDataset(SqlTransaction transaction, CommandType commandType, string commandText)
        {
            return ExecuteDataset(transaction, commandType, commandText, null);
        }
        public static DataSet ExecuteDataset(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            using (var cmd = CreateCommand(TransactionConnection(transaction), transaction, commandType, commandText, commandParameters))
                return Fill(cmd);
        }
        public static DataSet ExecuteDataset(SqlTransaction transaction, string spName, params object[] parameterValues)
        {
            using (var cmd = CreateProcedureCommand(TransactionConnection(transaction), transaction, spName, parameterValues))
                return Fill(cmd);
        }
        #endregion

        #region ExecuteReader
        public static SqlDataReader ExecuteReader(string connectionString, CommandType commandType, string commandText)
        {
            return ExecuteReader(connectionString, commandType, commandText, null);
        }
        public static SqlDataReader ExecuteReader(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            var cn = Open(connectionString);
            try
            {
                using (var cmd = CreateCommand(cn, null, commandType, commandText, commandParameters))
                    return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                cn.Close();
                throw;
            }
        }
        public static SqlDataReader ExecuteReader(string connectionString, string spName, params object[] parameterValues)
        {
            var cn = Open(connectionString);
            try
            {
                using (var cmd = CreateProcedureCommand(cn, null, spName, parameterValues))
                    return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                cn.Close();
                throw;
            }
        }
        public static SqlDataReader ExecuteReader(SqlTransaction transaction, CommandType commandType, string commandText)
        {
            return ExecuteReader(transaction, commandType, commandText, null);
        }
        public static SqlDataReader ExecuteReader(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            using (var cmd = CreateCommand(TransactionConnection(transaction), transaction, commandType, commandText, commandParameters))
                return cmd.ExecuteReader();
        }
        public static SqlDataReader ExecuteReader(SqlTransaction transaction, string spName, params object[] parameterValues)
        {
            using (var cmd = CreateProcedureCommand(TransactionConnection(transaction), transaction, spName, parameterValues))
                return cmd.ExecuteReader();
        }
        #endregion

        #region ExecuteScalar
        public static object ExecuteScalar(string connectionString, CommandType commandType, string commandText)
        {
            return ExecuteScalar(connectionString, commandType, commandText, null);
        }
        public static object ExecuteScalar(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            using (var cn = Open(connectionString))
            using (var cmd = CreateCommand(cn, null, commandType, commandText, commandParameters))
                return cmd.ExecuteScalar();
        }
        public static object ExecuteScalar(string connectionString, string spName, params object[] parameterValues)
        {
            using (var cn = Open(connectionString))
            using (var cmd = CreateProcedureCommand(cn, null, spName, parameterValues))
                return cmd.ExecuteScalar();
        }
        public static object ExecuteScalar(SqlTransaction transaction, CommandType commandType, string commandText)
        {
            return ExecuteScalar(transaction, commandType, commandText, null);
        }
        public static object ExecuteScalar(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            using (var cmd = CreateCommand(TransactionConnection(transaction), transaction, commandType, commandText, commandParameters))
                return cmd.ExecuteScalar();
        }
        public static object ExecuteScalar(SqlTransaction transaction, string spName, params object[] parameterValues)
        {
            using (var cmd = CreateProcedureCommand(TransactionConnection(transaction), transaction, spName, parameterValues))
                return cmd.ExecuteScalar();
        }
        #endregion

        #region Commands and parameters
        private static SqlConnection Open(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString)) throw new ArgumentNullException("connectionString");
            var cn = new SqlConnection(connectionString);
            cn.Open();
            return cn;
        }

        private static SqlConnection TransactionConnection(SqlTransaction transaction)
        {
            if (transaction == null) throw new ArgumentNullException("transaction");
            if (transaction.Connection == null)
                throw new ArgumentException("The transaction was rolled back or committed, please provide an open transaction.", "transaction");
            return transaction.Connection;
        }

        private static SqlCommand CreateCommand(SqlConnection cn, SqlTransaction transaction, CommandType commandType, string commandText, SqlParameter[] commandParameters)
        {
            if (string.IsNullOrEmpty(commandText)) throw new ArgumentNullException("commandText");
            var cmd = new SqlCommand(commandText, cn) { CommandType = commandType, Transaction = transaction };
            if (commandParameters != null)
                foreach (var p in commandParameters)
                {
                    if (p == null) continue;
                    if ((p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput) && p.Value == null)
                        p.Value = DBNull.Value;
                    // The parameters stay attached to this command after it runs. The Application
                    // Blocks SqlHelper clears them, so there the same SqlParameter objects can be
                    // passed to a later call; here another command's collection rejects them.
                    cmd.Parameters.Add(p);
                }
            return cmd;
        }

        /// <summary>
        /// A stored procedure command: with values, the procedure's parameters are learnt (cached) and the
        /// values assigned by position; their count must equal the parameter count. Without values the
        /// procedure runs with none.
        /// </summary>
        private static SqlCommand CreateProcedureCommand(SqlConnection cn, SqlTransaction transaction, string spName, object[] parameterValues)
        {
            if (string.IsNullOrEmpty(spName)) throw new ArgumentNullException("spName");
            if (parameterValues == null || parameterValues.Length == 0)
                return CreateCommand(cn, transaction, CommandType.StoredProcedure, spName, null);
            var parameters = GetParameters(cn, transaction, spName);
            if (parameters.Length != parameterValues.Length)
                throw new ArgumentException("Parameter count does not match Parameter Value count.");
            for (var i = 0; i < parameters.Length; i++)
            {
                var value = parameterValues[i] is IDbDataParameter ? ((IDbDataParameter)parameterValues[i]).Value : parameterValues[i];
                parameters[i].Value = value ?? DBNull.Value;
            }
            return CreateCommand(cn, transaction, CommandType.StoredProcedure, spName, parameters);
        }

        private static SqlParameter[] GetParameters(SqlConnection cn, SqlTransaction transaction, string spName)
        {
            var key = cn.ConnectionString + ":" + spName;
            SqlParameter[] cached;
            lock (ParameterCache)
                if (!ParameterCache.TryGetValue(key, out cached))
                {
                    // Discovery runs on the caller's connection and inside its transaction. The
                    // library instead opens a separate copy of the connection for it.
                    cached = DiscoverParameters(cn, transaction, spName);
                    ParameterCache[key] = cached;
                }
            var copy = new SqlParameter[cached.Length];
            for (var i = 0; i < cached.Length; i++)
                copy[i] = (SqlParameter)((ICloneable)cached[i]).Clone();
            return copy;
        }

        private static SqlParameter[] DiscoverParameters(SqlConnection cn, SqlTransaction transaction, string spName)
        {
            // Only the name after the last dot is looked up and the schema is ignored, so a
            // procedure of the same name in another schema can supply or mix in parameters. The
            // library's discovery goes by the full name.
            var name = spName.Substring(spName.LastIndexOf('.') + 1).Trim('[', ']');
            const string sql = "SELECT PARAMETER_NAME, DATA_TYPE, PARAMETER_MODE, CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION, NUMERIC_SCALE " +
                               "FROM INFORMATION_SCHEMA.PARAMETERS WHERE SPECIFIC_NAME = @name ORDER BY ORDINAL_POSITION";
            var list = new List<SqlParameter>();
            using (var cmd = new SqlCommand(sql, cn) { Transaction = transaction })
            {
                cmd.Parameters.Add("@name", SqlDbType.NVarChar, 128).Value = name;
                using (var rd = cmd.ExecuteReader())
                    while (rd.Read())
                    {
                        var paramName = rd.IsDBNull(0) ? "" : rd.GetString(0);
                        if (paramName.Length == 0) continue; // a function's return value
                        var p = new SqlParameter { ParameterName = paramName, SqlDbType = ToSqlDbType(rd.GetString(1)) };
                        var mode = rd.IsDBNull(2) ? "IN" : rd.GetString(2).ToUpperInvariant();
                        p.Direction = mode == "IN" ? ParameterDirection.Input : ParameterDirection.InputOutput;
                        if (!rd.IsDBNull(3)) p.Size = Convert.ToInt32(rd.GetValue(3));
                        if (!rd.IsDBNull(4) && (p.SqlDbType == SqlDbType.Decimal)) p.Precision = Convert.ToByte(rd.GetValue(4));
                        if (!rd.IsDBNull(5) && (p.SqlDbType == SqlDbType.Decimal)) p.Scale = Convert.ToByte(rd.GetValue(5));
                        list.Add(p);
                    }
            }
            return list.ToArray();
        }

        private static SqlDbType ToSqlDbType(string dataType)
        {
            switch (dataType.ToLowerInvariant())
            {
                case "numeric": return SqlDbType.Decimal;
                case "sql_variant": return SqlDbType.Variant;
                case "rowversion": return SqlDbType.Timestamp;
            }
            SqlDbType type;
            if (Enum.TryParse(dataType, true, out type)) return type;
            throw new NotSupportedException("SQL type " + dataType + " is not supported.");
        }

        private static DataSet Fill(SqlCommand cmd)
        {
            var ds = new DataSet();
            using (var da = new SqlDataAdapter(cmd))
                da.Fill(ds);
            return ds;
        }
        #endregion
    }
}
