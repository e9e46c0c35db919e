/*
 * Reads and writes which sections an employee watches as warden, along with the employee's warden
 * settings. Every statement is text SQL built with SqlValue. GetData returns both at once: the
 * settings, and every section flagged as linked or not. Insert adds one link, Delete removes all
 * of an employee's links, and UpdateEmployee_Warden changes the warden columns on EMPLOYEE.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using ZENMEFEN.WorkFlows.Model;
namespace ZENMEFEN.WorkFlows.SqlDal
{
    public class WardenSection : BaseDAL
    {
        public WardenSection(WorkFlowsDatabase owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Wraps a value as a quoted SQL string literal and doubles any single quotes; null becomes
        /// the literal ''.
        /// </summary>
        private static string SqlValue(string value)
        {
            return "'" + (value ?? "").Replace("'", "''") + "'";
        }

        /// <summary>
        /// بازگرداندن اطلاعات باز رفسیون 
        /// </summary>
        /// <param name="wardenEmpNo">شماره کارمند</param>
        /// <returns>SEC_NO,TITLE,ISAccess</returns>
        public DataSet GetData(string wardenEmpNo)
        {
            // Two statements run in one batch, so the DataSet holds two tables. The first holds
            // the employee's four warden settings. The second lists every section, with ISAccess 1
            // when a WardenSection row links it to this employee and 0 otherwise, and SecValue
            // joining both, so section 12 with access gives "12#1".
            string sqlselect = @"SELECT e.WardenDayCount,e.WardenJustInShift,e.WardenIsShowRequest,e.WardenIsShowReview FROM EMPLOYEE e WHERE e.EMP_NO=" + SqlValue(wardenEmpNo) + @" 
 SELECT *, LTRIM(STR(dd.SEC_NO)) + '#' + LTRIM(dd.ISAccess) SecValue FROM   (SELECT s.SEC_NO, s.TITLE,  
(CASE ISNULL((SELECT top 1 ws.WardenEmp_NO FROM   WardenSection ws WHERE  ws.SecNo = s.SEC_NO 
AND ws.WardenEmp_NO = " + SqlValue(wardenEmpNo) + "),0)WHEN 0 THEN 0 ELSE 1 END) ISAccess FROM   SECTIONS s)dd ";

            return ExecuteDataset(CommandType.Text, sqlselect);
        }
        /// <summary>
        /// باز رفسیون وظیفه ایجاد سکشن برای کارمند
        /// </summary>
        /// <param name="wardenEmpNo">شماره کارمند</param>
        /// <param name="secNo">شماره سکشن</param>
        public bool Insert(string wardenEmpNo, string secNo)
        {
            string sqlinsert = @"INSERT INTO WardenSection(WardenEmp_NO,	SecNo) 
VALUES(	" + SqlValue(wardenEmpNo) + @"," + SqlValue(secNo) + @")";
            // Any non-negative count gives true, including zero rows.
            return ExecuteNonQuery(CommandType.Text, sqlinsert) >= 0;
        }

        /// <summary>
        /// باز رفسیون وظیفه حذف سکشن برای کارمند
        /// </summary>
        /// <param name="wardenEmpNo">شماره کارمند</param>
        public bool Delete(string wardenEmpNo)
        {
            
            // Removes every section link for the employee at once, not a single one.
            string sqldelsection = "DELETE FROM WardenSection WHERE WardenEmp_NO=" + SqlValue(wardenEmpNo);
            return ExecuteNonQuery(CommandType.Text, sqldelsection) >= 0;
        }
        public bool UpdateEmployee_Warden(string wardenEmpNo, int wardenDayCount, bool wardenJustInShift,bool WardenIsShowRequest,bool WardenIsShowReview)
        {
            // The bools are written as 0 or 1 through Convert.ToByte, and the day count as an
            // integer literal.
            string sqlupday = "UPDATE EMPLOYEE SET WardenDayCount =" + wardenDayCount.ToString() + @" , WardenJustInShift = " 
                + Convert.ToByte(wardenJustInShift).ToString()
                + " , WardenIsShowRequest = " + Convert.ToByte(WardenIsShowRequest).ToString() + " , WardenIsShowReview = " + Convert.ToByte(WardenIsShowReview).ToString()
                  
            + @" WHERE EMP_NO=" + SqlValue(wardenEmpNo) ;
            return ExecuteNonQuery(CommandType.Text, sqlupday) >= 0;
        }
    }
}
