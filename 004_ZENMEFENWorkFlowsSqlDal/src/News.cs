using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    /// <summary>
    /// کلاس اطلاع‌رسانی‌ها 
    /// </summary>
    public class News : BaseDAL
    {
        #region Constructor

        public News(WorkFlowsDatabase owner) : base(owner) { }

        #endregion

        /// <summary>
        /// به دست آوردن آخرین اطلاعات اطلاع رسانی ثبت شده
        /// </summary>
        /// <returns>جدول آخرین اطلاع‌رسانی</returns>
        public DataTable GetNews()
        {
            // The Persian date columns and the Active label are added for display next to all the
            // raw columns.
            return ExecuteDataTable(CommandType.Text, @"SELECT *,dbo.ShamsyDate(n.StartDate) StartDateFa,dbo.ShamsyDate(n.EndDate) EndDateFa,CASE WHEN n.IsActive=1 THEN N'فعال' ELSE N'غيرفعال' END Active FROM " + 
                "News n");
        }

        /// <summary>
        /// به دست آوردن آخرین اطلاعات اطلاع رسانی ثبت شده
        /// </summary>
        /// <returns>جدول آخرین اطلاع‌رسانی</returns>
        public DataTable GetOpenNews()
        {
            return ExecuteDataTable(CommandType.Text, @"SELECT *,dbo.ShamsyDate(n.StartDate) StartDateFa FROM " +
                "News n WHERE n.IsActive=1 AND (CAST(FLOOR(CAST(GETDATE() as FLOAT)) AS DateTime)) BETWEEN n.StartDate AND n.EndDate");
        }

        /// <summary>
        /// حذف اطلاعات اطلاع‌رسانی
        /// </summary>
        /// <param name="newsId">شماره اطلاع‌رسانی</param>
        public bool Delete(int newsId)
        {
            // Returns true only when the procedure reports at least one affected row.
            return ExecuteNonQuery("WF_DeleteNews", newsId) > 0;
        }

         /// <summary>
        /// بروزرسانی اطلاعات اطلاع رسانی
        /// </summary>
        /// <returns>نتیجه بروزرسانی</returns>
        public bool Update(int newsId,string lead, string newsValue, DateTime startDate, DateTime endDate, bool isActive)
        {
            return ExecuteNonQuery("WF_UpdateNews", newsId, lead, newsValue, startDate, endDate, isActive) > 0;
        }


        /// <summary>
        /// افزودن اطلاعات اطلاع رسانی جدید
        /// </summary>
        /// <returns>نتیجه افزودن</returns>
        public bool Insert(string lead, string newsValue, DateTime startDate, DateTime endDate , bool isActive)
        {
            return ExecuteNonQuery("WF_InsertNews", lead, newsValue, startDate, endDate, isActive) > 0;
        }

    }
}
