/*
 * Runs stored procedures and text commands for the workflow data classes through SqlHelper,
 * against the owning WorkFlowsDatabase. Every Execute* overload first reads the owner's
 * Transaction: when one is set the call joins it, otherwise SqlHelper works from the owner's
 * connection string. DataTable results from the procedure and parameterless text overloads, and
 * GetPagingData, are narrowed by the static Condition.ExperesionSection expression when it is set.
 * GetDuration rewrites duration, requested-time and title strings of workflow cards for display.
 * Private helpers attach and fill SqlCommand parameters and prepare commands on a connection.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using Microsoft.ApplicationBlocks.Data;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    /// <summary>
    /// Holds no connection of its own, only a reference to the owner database, whose Transaction
    /// and ConnectionString are read again on every call.
    /// </summary>
    public class BaseDAL
    {
        /// <summary>
        /// Set once in the constructor; every Execute* call dereferences it through Transaction and
        /// ConnectionString.
        /// </summary>
        private readonly WorkFlowsDatabase _parentDatabase;

        /// <summary>
        /// Reads the "IsLoegd" app setting under that exact key. A missing key gives null, which
        /// Convert.ToBoolean turns into false, and any text other than "True" or "False" throws
        /// FormatException, which the catch also turns into false.
        /// </summary>
        public static bool IsLoged
        {
            get
            {
                try
                {
                    return Convert.ToBoolean(ConfigurationManager.AppSettings["IsLoegd"]);
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Rewrites the three ref strings in place, based on operationsId cast to CardTypeEnum and,
        /// for Vacation cards, on typeNo. Card types without a case leave all three unchanged.
        /// </summary>
        public void GetDuration(int operationsId, int typeNo, bool isDay, bool? isFinalApproved, string startHour, string endHour, ref string duration, ref string requestedTime, ref string cardTitle)
        {
            // A null or empty duration returns at once, so even branches that only change
            // cardTitle (Perission, Vacation type 5) are skipped.
            if (string.IsNullOrEmpty(duration)) return;
            // The cast does not check the value, so an int with no matching member falls through
            // the switch with nothing changed.
            switch ((CardTypeEnum) operationsId)
            {
                case CardTypeEnum.InOut:
                    {
                        duration = UtilitiesTools.ConvertToTimeFormat(duration);
                        requestedTime = UtilitiesTools.ConvertToTimeFormat(requestedTime);
                        break;
                    }
                case CardTypeEnum.AdditionalCost:
                    {
                        if (isDay)
                        {
                            duration = duration + "روز";
                            requestedTime = requestedTime + "روز";

                        }
                        else
                        {
                            if (Convert.ToDouble(duration) > 1)
                            {
                                duration = UtilitiesTools.ConvertToTimeFormat(duration);
                                requestedTime =
                                    UtilitiesTools.ConvertToTimeFormat(requestedTime);
                            }
                        }
                        break;
                    }
                case CardTypeEnum.RemoteCost:
                    {
                        // requestedTime is converted before the isDay check, so in day mode the
                        // suffix is appended to the already converted value.
                        requestedTime = UtilitiesTools.ConvertToTimeFormat(requestedTime);
                        if (isDay)
                        {
                            duration = duration + "روز";
                            requestedTime = requestedTime + "روز";
                        }
                        else
                        {
                            // Duration goes through MakeTimeFormat here rather than
                            // ConvertToTimeFormat.
                            duration = UtilitiesTools.MakeTimeFormat(duration);
                            requestedTime = UtilitiesTools.ConvertToTimeFormat(requestedTime);
                        }

                    }
                    break;
                case CardTypeEnum.Vacation:
                {
                    // Any typeNo other than 100, 101, 5, 102 and 104 leaves the values unchanged.
                    switch (typeNo)
                    {
                        // Duration is cleared. requestedTime becomes startHour only when
                        // isFinalApproved is true; when it is null or false, the incoming
                        // requestedTime is kept.
                        case 100:
                        {
                            duration = String.Empty;
                            if (isFinalApproved != null && isFinalApproved.Value)
                                requestedTime = startHour;
                            break;
                        }
                        case 101:
                        {
                            // Must run before duration is overwritten below, because requestedTime
                            // takes the raw incoming duration when final approval is true and is
                            // emptied otherwise.
                            requestedTime = (isFinalApproved != null && isFinalApproved.Value) ? duration : String.Empty;
                            // An endHour that is empty, "0" or "00:00" counts as having no new
                            // value, so only startHour is shown with the first label. Otherwise
                            // the old startHour and the converted new endHour are shown together.
                            if (String.IsNullOrEmpty(endHour) || endHour == "0" || endHour == "00:00")
                                duration = "حذف " + startHour;
                            else

                                duration = "قدیم:" + startHour + " جدید:" +
                                           UtilitiesTools.ConvertToTimeFormat(endHour);
                            break;
                        }
                        case 5:
                        {
                            // The title is replaced outright. The extra suffix is chosen by
                            // testing the incoming duration against "5" before duration is
                            // overwritten from endHour.
                            cardTitle = "اصلاح نوع ورودوخروج";
                            if (duration == "5")
                                cardTitle += "-اضافه کار نامجاز";
                            duration = UtilitiesTools.ConvertToTimeFormat(endHour);
                            if (isFinalApproved != null && isFinalApproved.Value)
                                requestedTime = duration;
                            break;
                        }
                        case 102:
                        {
                            // requestedTime copies the suffixed value, not the raw number.
                            duration = duration + "روز";
                            if (isFinalApproved != null && isFinalApproved.Value)
                                requestedTime = duration;
                            break;
                        }
                        case 104:
                        {
                            // Inserts a colon before the last two characters: "0830" becomes
                            // "08:30", "930" becomes "9:30", "30" becomes ":30". A one-character
                            // duration gives index -1, and Insert throws
                            // ArgumentOutOfRangeException.
                            duration = duration.Insert(duration.Length - 2, ":");
                            if (isFinalApproved != null && isFinalApproved.Value)
                                requestedTime = duration;
                            break;
                        }
                    }
                break;
                }
                case CardTypeEnum.Perission:
                    {
                        // The title suffix is appended on every call, whatever the approval state,
                        // so formatting the same title twice appends it twice.
                        duration = UtilitiesTools.MakeTimeFormat(duration);
                        if (isFinalApproved != null && isFinalApproved.Value)
                        {
                            requestedTime = duration;
                        }
                        cardTitle = cardTitle + " بدون بازگشت";
                        break;
                    }

            }
        }

        public CultureInfo ciEN = new CultureInfo("en-US");
        /// <summary>
        /// The owner is stored without a null check; a null owner fails on the first Execute* call.
        /// </summary>
        public BaseDAL(WorkFlowsDatabase owner)
        {
            _parentDatabase = owner;
        }
        public WorkFlowsDatabase Database
        {
            get { return _parentDatabase; }
        }
        /// <summary>
        /// Adds each non-null parameter to the command. Input and InputOutput parameters whose
        /// Value is null get DBNull.Value, because ADO.NET treats a null Value as not supplied
        /// rather than as SQL NULL. Output and ReturnValue parameters are added untouched. A null
        /// list adds nothing, and a null command throws ArgumentNullException.
        /// </summary>
        private static void AttachParameters(SqlCommand command, IEnumerable<SqlParameter> commandParameters)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (commandParameters != null)
            {
                foreach (var p in commandParameters)
                {
                    if (p == null) continue;
                    if ((p.Direction == ParameterDirection.InputOutput || p.Direction == ParameterDirection.Input) &&
                        (p.Value == null))
                        p.Value = DBNull.Value;
                    command.Parameters.Add(p);
                }
            }
        }
        private static void AssignParameterValues(IEnumerable<SqlParameter> commandParameters, DataRow dataRow)
        {
            if ((commandParameters == null) || (dataRow == null)) return;
            var i = 0;
            foreach (var commandParameter in commandParameters)
            {
                if (commandParameter.ParameterName == null ||
                    commandParameter.ParameterName.Length <= 1)
                    throw new Exception(string.Format(
                        "Please provide a valid parameter name on the parameter #{0}, the ParameterName property has the following value: '{1}'.",
                        i, commandParameter.ParameterName));
                if (dataRow.Table.Columns.IndexOf(commandParameter.ParameterName.Substring(1)) != -1)
                    commandParameter.Value = dataRow[commandParameter.ParameterName.Substring(1)];
                i++;
            }
        }
        /// <summary>
        /// Fills parameters by position, so values[i] goes to parameters[i], and the two counts
        /// must be equal or ArgumentException is thrown. A value that is itself an IDbDataParameter
        /// passes on its Value. Nulls become DBNull: values {5, null} set parameters[0] to 5 and
        /// parameters[1] to DBNull.Value.
        /// </summary>
        private static void AssignParameterValues(IList<SqlParameter> commandParameters, object[] parameterValues)
        {
            if ((commandParameters == null) || (parameterValues == null)) return;
            if (commandParameters.Count != parameterValues.Length)
                throw new ArgumentException("Parameter count does not match Parameter Value count.");
            for (int i = 0, j = commandParameters.Count; i < j; i++)
            {
                if (parameterValues[i] is IDbDataParameter)
                {
                    var paramInstance = (IDbDataParameter)parameterValues[i];
                    if (paramInstance.Value == null)
                        commandParameters[i].Value = DBNull.Value;
                    else
                        commandParameters[i].Value = paramInstance.Value;
                }
                else if (parameterValues[i] == null)
                    commandParameters[i].Value = DBNull.Value;
                else
                    commandParameters[i].Value = parameterValues[i];
            }
        }
        /// <summary>
        /// Opens the connection only if it is not already open, and reports this through
        /// mustCloseConnection so the caller closes only a connection it opened. A transaction
        /// whose Connection is null has already been committed or rolled back, and
        /// ArgumentException is thrown for it. Parameters are attached last, through
        /// AttachParameters.
        /// </summary>
        private static void PrepareCommand(SqlCommand command, SqlConnection connection, SqlTransaction transaction, CommandType commandType, string commandText, SqlParameter[] commandParameters, out bool mustCloseConnection)
        {
            if (command == null) throw new ArgumentNullException("command");
            if ((commandText == null) || (commandText.Length == 0)) throw new ArgumentNullException("commandText");
            if (connection.State != ConnectionState.Open)
            {
                mustCloseConnection = true;
                connection.Open();
            }
            else
            {
                mustCloseConnection = false;
            }
            command.Connection = connection;
            command.CommandText = commandText;
            if (transaction != null)
            {
                if (transaction.Connection == null)
                    throw new ArgumentException(
                        "The transaction was rollbacked or commited, please provide an open transaction.",
                        "transaction");
                command.Transaction = transaction;
            }
            command.CommandType = commandType;
            if (commandParameters != null)
            {
                AttachParameters(command, commandParameters);
            }
        }
        private enum SqlConnectionOwnership
        {
            Internal,
            External
        }

        #region Properties
        /// <summary>
        /// Read on each call, so a transaction the owner starts after this object was created is
        /// used by every later call, until the owner clears it.
        /// </summary>
        private SqlTransaction Transaction
        {
            get { return _parentDatabase.Transaction; }
        }
        private string ConnectionString
        {
            get { return _parentDatabase.ConnectionString; }
        }
        #endregion

        #region ExecuteNonQuery
        /// <summary>
        /// SqlHelper discovers the procedure's parameters and assigns parameterValues to them by
        /// position, so the values must follow the procedure's declared parameter order.
        /// </summary>
        public int ExecuteNonQuery(string spName, params object[] parameterValues)
        {
            // With a transaction, the command runs on that transaction's connection. Without one,
            // SqlHelper opens and closes a connection for this single call.
            return Transaction != null ? SqlHelper.ExecuteNonQuery(Transaction, spName, parameterValues) : SqlHelper.ExecuteNonQuery(ConnectionString, spName, parameterValues);
        }
        public int ExecuteNonQuery(CommandType commandType, string commandText)
        {
            return Transaction != null
                ? SqlHelper.ExecuteNonQuery(Transaction, commandType, commandText)
                : SqlHelper.ExecuteNonQuery(ConnectionString, commandType, commandText);
        }
        public int ExecuteNonQuery(CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return Transaction != null
                ? SqlHelper.ExecuteNonQuery(Transaction, commandType, commandText, commandParameters)
                : SqlHelper.ExecuteNonQuery(ConnectionString, commandType, commandText, commandParameters);
        }
        #endregion ExecuteNonQuery

        #region ExecuteReader
        /// <summary>
        /// On the connection-string path, SqlHelper's reader owns its connection and closes it when
        /// the reader is closed, so callers must close or dispose the reader.
        /// </summary>
        public SqlDataReader ExecuteReader(string spName, params object[] parameterValues)
        {
            return Transaction != null
                ? SqlHelper.ExecuteReader(Transaction, spName, parameterValues)
                : SqlHelper.ExecuteReader(ConnectionString, spName, parameterValues);
        }
        public SqlDataReader ExecuteReader(CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return Transaction != null
                ? SqlHelper.ExecuteReader(Transaction, commandType, commandText, commandParameters)
                : SqlHelper.ExecuteReader(ConnectionString, commandType, commandText, commandParameters);
        }
        public SqlDataReader ExecuteReader(CommandType commandType, string commandText)
        {
            return Transaction != null
                ? SqlHelper.ExecuteReader(Transaction, commandType, commandText)
                : SqlHelper.ExecuteReader(ConnectionString, commandType, commandText);
        }
        #endregion ExecuteReader

        #region ExecuteDataTable
        /// <summary>
        /// Only the first result table is returned. When ExperesionSection is set, the table has
        /// rows and it has a SEC_NO column, rows are filtered with DataTable.Select using that
        /// expression. If nothing matches, a new DataTable with no columns is returned. A null or
        /// table-less result also gives an empty DataTable, never null.
        /// </summary>
        public DataTable ExecuteDataTable(string spName, params object[] parameterValues)
        {
            var ds = Transaction != null
                ? SqlHelper.ExecuteDataset(Transaction, spName, parameterValues)
                : SqlHelper.ExecuteDataset(ConnectionString, spName, parameterValues);

            if (ds == null || ds.Tables.Count <= 0) return new DataTable();
            if (!string.IsNullOrEmpty(Condition.ExperesionSection) && ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Columns.IndexOf("SEC_NO") >= 0)
            {
                var dr = ds.Tables[0].Select(Condition.ExperesionSection);
                // The length check is needed because CopyToDataTable throws
                // InvalidOperationException on an empty row set.
                return dr.Length > 0 ? dr.CopyToDataTable() : new DataTable();
            }
            return ds.Tables[0];
        }
        /// <summary>
        /// Unlike the other two overloads, this one returns null when there is no table and applies
        /// no section filter.
        /// </summary>
        public DataTable ExecuteDataTable(CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            var ds = Transaction != null
                ? SqlHelper.ExecuteDataset(Transaction, commandType, commandText, commandParameters)
                : SqlHelper.ExecuteDataset(ConnectionString, commandType, commandText, commandParameters);
            return ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : null;
        }
        /// <summary>
        /// Uses the same section filter and empty-table rules as the stored-procedure overload.
        /// </summary>
        public DataTable ExecuteDataTable(CommandType commandType, string commandText)
        {
            var ds = Transaction != null
                ? SqlHelper.ExecuteDataset(Transaction, commandType, commandText)
                : SqlHelper.ExecuteDataset(ConnectionString, commandType, commandText);

            if (ds == null || ds.Tables.Count <= 0) return new DataTable();

            if (!string.IsNullOrEmpty(Condition.ExperesionSection) && ds.Tables[0].Rows.Count > 0 &&
                ds.Tables[0].Columns.IndexOf("SEC_NO") >= 0)
            {
                var dr = ds.Tables[0].Select(Condition.ExperesionSection);
                return dr.Length > 0 ? dr.CopyToDataTable() : new DataTable();
            }
            return ds.Tables[0];
        }
        #endregion ExecuteDataTable

        #region ExecuteDataRow
        /// <summary>
        /// Returns only the first row of the first table, or null when there is no table or no row.
        /// No section filter is applied.
        /// </summary>
        public DataRow ExecuteDataRow(string spName, params object[] parameterValues)
        {
            DataSet ds;
            if (Transaction != null)
                ds = SqlHelper.ExecuteDataset(Transaction, spName, parameterValues);
            else
            {
                ds = SqlHelper.ExecuteDataset(ConnectionString, spName, parameterValues);
            }
            return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0] : null;
        }
        public DataRow ExecuteDataRow(CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            DataSet ds;
            if (Transaction != null)
                ds = SqlHelper.ExecuteDataset(Transaction, commandType, commandText, commandParameters);
            else
            {
                ds = SqlHelper.ExecuteDataset(ConnectionString, commandType, commandText, commandParameters);
            }
            return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0] : null;
        }
        public DataRow ExecuteDataRow(CommandType commandType, string commandText)
        {
            DataSet ds;
            if (Transaction != null)
                ds = SqlHelper.ExecuteDataset(Transaction, commandType, commandText);
            else
            {
                ds = SqlHelper.ExecuteDataset(ConnectionString, commandType, commandText);
            }
            return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0] : null;

        }
        #endregion ExecuteDataRow

        #region ExecuteDataSet
        /// <summary>
        /// Returns every table unfiltered; the section filter applies only to ExecuteDataTable and
        /// GetPagingData.
        /// </summary>
        public DataSet ExecuteDataset(string spName, params object[] parameterValues)
        {
            return Transaction != null
                ? SqlHelper.ExecuteDataset(Transaction, spName, parameterValues)
                : SqlHelper.ExecuteDataset(ConnectionString, spName, parameterValues);
        }
        public DataSet ExecuteDataset(CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return Transaction != null
                ? SqlHelper.ExecuteDataset(Transaction, commandType, commandText, commandParameters)
                : SqlHelper.ExecuteDataset(ConnectionString, commandType, commandText, commandParameters);
        }
        public DataSet ExecuteDataset(CommandType commandType, string commandText)
        {
            return Transaction != null
                ? SqlHelper.ExecuteDataset(Transaction, commandType, commandText)
                : SqlHelper.ExecuteDataset(ConnectionString, commandType, commandText);
        }
        #endregion ExecuteDataSet

        #region ExecuteScalar
        /// <summary>
        /// Returns the first column of the first row of the first result set, or null when the
        /// query returns no rows.
        /// </summary>
        public object ExecuteScalar(string spName, params object[] parameterValues)
        {
            return Transaction != null
                ? SqlHelper.ExecuteScalar(Transaction, spName, parameterValues)
                : SqlHelper.ExecuteScalar(ConnectionString, spName, parameterValues);
        }
        public object ExecuteScalar(CommandType commandType, string commandText)
        {
            return Transaction != null
                ? SqlHelper.ExecuteScalar(Transaction, commandType, commandText)
                : SqlHelper.ExecuteScalar(ConnectionString, commandType, commandText);
        }
        public object ExecuteScalar(CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            return Transaction != null
                ? SqlHelper.ExecuteScalar(Transaction, commandType, commandText, commandParameters)
                : SqlHelper.ExecuteScalar(ConnectionString, commandType, commandText, commandParameters);
        }
        #endregion ExecuteScalar

        #region GetDesc
        /// <summary>
        /// Table and column names are concatenated inside square brackets after QuoteName doubles
        /// any "]", so a name such as "a]b" becomes "[a]]b]" and stays inside its brackets. The
        /// code value is sent as a parameter, with null sent as an empty string. Convert.ToString
        /// turns a null or DBNull result into an empty string.
        /// </summary>
        public string GetDesc(string fldDesc, string tableName, string fldCode, string fldCodeValue)
        {
            var str = "select ltrim(rtrim([" + QuoteName(fldDesc) + "])) from [" + QuoteName(tableName) + "] where [" +
                      QuoteName(fldCode) + "]=@codeValue";
            return Convert.ToString(ExecuteScalar(CommandType.Text, str,
                new SqlParameter("@codeValue", fldCodeValue ?? string.Empty)));
        }
        /// <summary>
        /// Doubling "]" is the escape for bracket-delimited identifiers in SQL Server. A null name
        /// returns null, which then concatenates as empty text.
        /// </summary>
        private static string QuoteName(string name)
        {
            return name == null ? null : name.Replace("]", "]]");
        }
        #endregion GetDesc

        #region get paging data 
        /// <summary>
        /// بازگشت اطلاعات براساس صفحه بندی کردن نتایج به دو جدول
        /// جدول اول خود نتایج
        /// جدول دوم اطلاعات مربوط به تعداد صفحات وجود دارد
        /// </summary>
        /// <param name="tables">from ...یا جدول تعریف شده </param>
        /// <param name="pk">کلید اصلی</param>
        /// <param name="sort">جهت مرتب سازی</param>
        /// <param name="pageNumber">شماره صفحه </param>
        /// <param name="pageSize">تعداد سطر در هر صفحه</param>
        /// <param name="fields">فهرست فیلدها</param>
        /// <param name="filter">شرط نمایش داده ها</param>
        /// <param name="totalPages">تعداد کل صفحات</param>
        /// <returns>نتایج در یک  دیتا تیبل دریافت می کنیم</returns>
        public DataTable GetPagingData(string tables, string pk, string sort, int pageNumber, int pageSize, string fields,
          string filter, ref int totalPages)
        {
            // Any exception, including a result without a second table or row, is swallowed:
            // totalPages is set to 0 and null is returned.
            try
            {
                // The same ExperesionSection text is used here as SQL in the procedure's filter,
                // while ExecuteDataTable uses it as a DataTable.Select expression, so it must be
                // valid in both syntaxes.
                if (!string.IsNullOrEmpty(Condition.ExperesionSection))
                    filter = filter + " AND " + Condition.ExperesionSection;
                // pk is used only as the fallback sort, because it is not passed to the procedure.
                if (string.IsNullOrEmpty(sort))
                    sort = pk;
                // The values go to Paging_Cursor by position through SqlHelper's parameter
                // discovery, so this order must match the procedure's parameter order.
                var ds = ExecuteDataset("Paging_Cursor", tables, sort, pageNumber, pageSize, fields, filter);
                // TotalPages is read from the first row of the second result table, and a DBNull
                // there counts as 0 pages.
                totalPages = ds.Tables[1].Rows[0]["TotalPages"] is DBNull ? 0 : Convert.ToInt32(ds.Tables[1].Rows[0]["TotalPages"]);
                return ds.Tables[0];
            }
            catch
            {
                totalPages = 0;
                return null;
            }
        }
        #endregion
    }

}
