using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
namespace ZENMEFEN.WorkFlows.SqlDal
{
    /// <summary>
    ///  رابط جرای گزارش اختیارات تفویضی به دیگران
    /// </summary>
    public class Conferment : ZENMEFEN.WorkFlows.SqlDal.BaseDAL
    {

        public Conferment(WorkFlowsDatabase owner) : base(owner) { }

        /// <summary>
        /// به دست آوردن مشخصات عملیات
        /// </summary>
        /// <param name="empManager">شماره استخدامی مدیر معرفی کننده</param>
        /// <returns>دیتا رابط جهت انتقال اطلاعات</returns>
        public DataTable GetConferment(double empManager)
        {
            try
            {
                // The sections join is LEFT so delegations whose section was removed still appear,
                // with their title shown as 'حذف شده'.
                string sql = "SELECT c.EmpManager, c.EMP_NO, c.SEC_NO, c.ActionID, c.PermitValue,ISNULL(s.TITLE,'حذف شده') TITLE,c.IsDelete , \n" +
"dbo.ShamsyDate(c.StartDate) StartDate,dbo.ShamsyDate(c.EndDate) EndDate,e.[NAME],e.FAMILY,a.Fdesc  \n" +
" FROM Conferment c  \n" +
"JOIN EMPLOYEE e ON e.EMP_NO = c.EMP_NO  \n" +
"LEFT OUTER JOIN SECTIONS s ON  s.SEC_NO = c.SEC_NO \n" +
"JOIN [Action] a  ON a.ActionID=c.ActionID  WHERE c.EmpManager=" + empManager.ToString();
                return ExecuteDataTable(CommandType.Text, sql);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// به دست آوردن مشخصات عملیات
        /// </summary>
        /// <returns>دیتا رابط جهت انتقال اطلاعات</returns>
        public DataTable GetConferment()
        {
            try
            {
                return ExecuteDataTable(CommandType.Text, "SELECT c.EmpManager, c.EMP_NO, c.SEC_NO, c.ActionID, c.PermitValue,ISNULL(s.TITLE,'حذف شده') TITLE,c.IsDelete , \n" +
"dbo.ShamsyDate(c.StartDate) StartDate,dbo.ShamsyDate(c.EndDate) EndDate,e.[NAME],e.FAMILY,a.Fdesc  \n" +
" FROM Conferment c  \n" +
"JOIN EMPLOYEE e ON e.EMP_NO = c.EMP_NO  \n" +
"LEFT OUTER JOIN SECTIONS s ON  s.SEC_NO = c.SEC_NO \n" +
"JOIN [Action] a  ON a.ActionID=c.ActionID ");
            }
            catch
            {
                return null;
            }
        }
       
        /// <summary>
        /// به دست آوردن مشخصات عملیات
        /// </summary>
        /// <param name="empManager">شماره استخدامی مدیر معرفی کننده</param>
        /// <param name="actionId">شماره عملیات</param>
        /// <param name="secNo">شماره واحد</param>
        /// <returns>دیتا رابط جهت انتقال اطلاعات</returns>
        public DataRow GetConferment(double empManager, int actionId, int secNo)
        {
            try
            {
                // Matches only delegations that are not deleted and whose date range, the whole
                // end day included, contains the current server time.
                string sql = "SELECT * FROM Conferment c WHERE GETDATE() >= c.StartDate AND GETDATE() < DATEADD(day, 1, c.EndDate) AND c.EmpManager="
+ empManager + " AND c.ActionID=" + actionId + " AND c.IsDelete=0 AND c.SEC_NO=" + secNo;

                return ExecuteDataRow(CommandType.Text, sql);
            }
            catch
            {
                return null;
            }
        }

        #region Insert

        /// <summary>
        /// ثبت اطلاعات انجيان
        /// </summary>
        /// <param name="empManager">شماره استخدامی مدیر معرفی کننده</param>
        /// <param name="empNo">شماره استخدامی معرفی شونده</param>
        /// <param name="secNo">شماره واحد</param>
        /// <param name="actionId">شماره عملیات</param>
        /// <param name="permitValue">ValueInput</param>
        /// <param name="startDate">تاریخ شروع</param>
        /// <param name="endDate">تاریخ پایان</param>
        /// <returns>وضعیت ثبت</returns>        
        public bool Insert(double empManager, double empNo, int secNo, int actionId, int permitValue, DateTime startDate, DateTime endDate)
        {
            try
            {
                // Dates are written as yyyy-MM-dd with ciEN so the literal does not depend on the
                // thread culture.
                string sql = "INSERT INTO Conferment(EmpManager,EMP_NO,SEC_NO,ActionID,PermitValue,StartDate,EndDate) VALUES(" + empManager + "," + empNo + "," + secNo + "," + 
                    actionId + "," + permitValue + ",'" +
                    startDate.ToString("yyyy-MM-dd",ciEN) + "','" + endDate.ToString("yyyy-MM-dd", ciEN) + "')";

                return ExecuteNonQuery(CommandType.Text, sql) > 0;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// بروز کردن دسترسي انجام عمليات
        /// </summary>
        /// <param name="empManager">شماره استخدامی مدیر معرفی کننده</param>
        /// <param name="empNo">شماره استخدامی معرفی شونده</param>
        /// <param name="secNo">شماره واحد</param>
        /// <param name="actionId">شماره عملیات</param>
        /// <param name="permitValue">ValueInput</param>
        /// <param name="startDate">تاریخ شروع</param>
        /// <param name="endDate">تاریخ پایان</param>
        /// <returns>وضعیت ثبت</returns>
        public bool UpdatePermitValue(double empManager, double empNo, int secNo, int actionId, int permitValue, DateTime startDate, DateTime endDate)
        {
            try
            {
                // The date parameters are accepted but never used; only PermitValue changes.
                string sql = "UPDATE Conferment SET PermitValue = " + permitValue +
                      "\nWHERE EmpManager=" + empManager + " AND EMP_NO=" + empNo + " AND SEC_NO=" + secNo + " AND ActionID= " + actionId;

                return ExecuteNonQuery(CommandType.Text, sql) > 0;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region Delete

        /// <summary>
        /// حذف اطلاعات انجیان
        /// </summary>
        /// <param name="empManager">شماره استخدامی مدیر معرفی کننده</param>
        /// <param name="empNo">شماره استخدامی معرفی شونده</param>
        /// <param name="secNo">شماره واحد</param>
        /// <param name="actionId">شماره عملیات</param>
        /// <returns>وضعیت حذف از لیست</returns>
        public bool Delete(double empManager, double empNo, int secNo, int actionId)
        {
            try
            {
                // Toggles the bit rather than setting it, so calling this twice restores the
                // record.
                string sql = "UPDATE Conferment SET IsDelete = ~IsDelete  WHERE "+
                      "\nEmpManager=" + empManager + " AND EMP_NO=" + empNo + " AND SEC_NO=" + secNo + " AND ActionID= " + actionId;
                return ExecuteNonQuery(CommandType.Text, sql) > 0;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// به دست آوردن مشخصات عملیات
        /// </summary>
        /// <param name="empManager">شماره استخدامی مدیر معرفی کننده</param>
        /// <returns>دیتا رابط جهت انتقال اطلاعات</returns>
        public DataRow GetExist(double empManager, int actionId, int secNo)
        {
            try
            {
                // Unlike GetConferment with three arguments, this lookup ignores the date range.
                string sql = "SELECT * FROM Conferment c WHERE c.EmpManager=" + empManager + 
                    " AND c.IsDelete=0 AND c.ActionID=" + actionId + " AND c.SEC_NO=" + secNo;

                return ExecuteDataRow(CommandType.Text, sql);
            }
            catch
            {
                return null;
            }
        }
    }
}
