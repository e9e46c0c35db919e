using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using Microsoft.ApplicationBlocks.Data;
using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    /// <summary>
    ///  ActionSectionDAL  داده لایه
    /// </summary>
    public class ActionSection : BaseDAL
    {
        #region Constructor

        public ActionSection(WorkFlowsDatabase owner): base(owner) { }

        #endregion

        /// <summary>
        /// دریافت اطلاعات واحدهائي که کسب دسترسي نکرده است
        /// </summary>
        /// <param name="actionId">شماره عمليات</param>
        /// <returns>واحدهائي که کسب دسترسي نکرده است</returns>
        public DataTable GetFreeEmployee(int actionId)
        {
            // Lists the sections that have no ActionSection row for this action.
            return ExecuteDataTable(CommandType.Text, "SELECT * FROM SECTIONS s WHERE s.SEC_NO NOT IN(SELECT era.SecNo " +
      " FROM ActionSection era WHERE era.ActionNo=" + actionId + ")");
        }

        /// <summary>
        /// دریافت اطلاعات واحدهائي که کسب دسترسي کرده است
        /// </summary>
        /// <param name="actionId">شماره عمليات</param>
        /// <returns>واحدهائي که کسب دسترسي کرده است</returns>
        public DataTable GetUnFreeEmployee(int actionId)
        {
            return ExecuteDataTable(CommandType.Text, "SELECT * FROM SECTIONS s WHERE s.SEC_NO IN(SELECT era.SecNo " +
                " FROM ActionSection era WHERE era.ActionNo=" + actionId + ")");
        }

        /// <summary>
        /// ثبت اطلاعات انجيان
        /// </summary>
        /// <param name="secNo">شماره واحد</param>
        /// <param name="actionId">شماره عمليات</param>
        /// <param name="duration">Duration</param>
        /// <returns>نتيجه ثبت</returns>
        public int Insert(int secNo, int actionId, string duration)
        {
            // A duration that is not a number in invariant format is stored as NULL.
            return ExecuteNonQuery(CommandType.Text, "INSERT INTO ActionSection(SecNo,ActionNo,Duration)" +
  "VALUES(" + secNo + "," + actionId + "," + ToSqlNumber(duration) + ")");
        }

        /// <summary>
        /// حذف اطلاعات انجيان
        /// </summary>
        /// <param name="secNo">شماره واحد</param>
        /// <param name="actionId">شماره عمليات</param>
        /// <returns>نتيجه حذف</returns>
        public int Delete(int secNo, int actionId)
        {
            return ExecuteNonQuery(CommandType.Text, "DELETE FROM ActionSection WHERE SecNo=" + secNo +
              " AND ActionNo=" + actionId);
        }

        /// <summary>
        /// ثبت تمامی اطلاعات انجيان
        /// </summary>
        /// <param name="actionId">شماره عمليات</param>
        /// <param name="duration">Duration</param>
        /// <returns>نتيجه ثبت</returns>
        public int InsertAll(int actionId, string duration)
        {
            // Adds only the sections not yet linked to the action, so running it twice inserts no
            // duplicates. Returns the number of rows inserted.
            string sql = "INSERT INTO ActionSection(SecNo,ActionNo,Duration) \n" +
               "(SELECT s.SEC_NO," + actionId + "," + ToSqlNumber(duration) + "   FROM SECTIONS s WHERE s.SEC_NO NOT IN \n" +
                         "(SELECT as1.SecNo FROM ActionSection as1 WHERE as1.ActionNo=" + actionId + ")) ";
            return ExecuteNonQuery(CommandType.Text, sql);
        }

        /// <summary>
        /// حذف تمامی اطلاعات انجيان
        /// </summary>
        /// <param name="actionId">شماره عمليات</param>
        /// <returns>نتيجه حذف</returns>
        public int DeleteAll(int actionId)
        {
            return ExecuteNonQuery(CommandType.Text, "DELETE FROM ActionSection WHERE ActionNo=" + actionId);
        }

        /// <summary>
        /// Parses the value with the invariant culture so decimals always render with '.', whatever
        /// the server culture; e.g. "1.5" gives 1.5, and "abc" gives NULL.
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            decimal number;
            return decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number)
                ? number.ToString(CultureInfo.InvariantCulture)
                : "NULL";
        }

        #region In Service
        #endregion
    }
}
