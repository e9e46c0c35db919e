using System;
using System.Data;
using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    /// <summary>
    /// تعجیلی
    /// </summary>
    public class Overs : BaseDAL
    {
        #region Ctor
        public Overs(WorkFlowsDatabase owner)
            : base(owner)
        { }
        #endregion

        #region Methods

        /// <summary>
        /// دریافت اطلاعات
        /// </summary>
        /// <returns></returns>
        public DataTable GetData()
        {
            return ExecuteDataTable("WF_OVERSGetData");
        }

        /// <summary>
        /// دریافت داده های مربوط به یک کارمند
        /// </summary>
        /// <param name="empNo">شماره پرسنلی کارمند</param>
        /// <param name="date">تاریخ</param>
        /// <returns>داده های مربوط به یک کارمند</returns>
        public DataTable GetDataByEmpNo(double empNo, double date)
        {
            return ExecuteDataTable("WF_OVERSGetDataByEmpNo", empNo, date);
        }

        /// <summary>
        /// ثبت اطلاعات
        /// </summary>
        /// <param name="empNo">شماره پرسنلی کارمند</param>
        /// <param name="date">تاریخ</param>
        /// <param name="time">زمان</param>
        /// <param name="issuDate">تاریخ صدور</param>
        /// <param name="usersId">شماره کاربر</param>
        /// <returns></returns>
        public bool Insert(double empNo, double date, short time, double issuDate, string usersId)
        {
            // The employee's current-month figures are recalculated only for the one affected day,
            // and only after the write succeeds.
            var result = ExecuteNonQuery("WF_OVERSInsert", empNo, date, time, issuDate, usersId) >= 0;
            if (result)
                WorkFlowsDatabase.Instance.Employee.UpdateKVCurrentMonth(empNo, date, date);
            return result;
        }
        /// <summary>
        /// ویرایش اطلاعات
        /// </summary>
        /// <param name="empNo">شماره پرسنلی کارمند</param>
        /// <param name="date">تاریخ</param>
        /// <param name="time">زمان</param>
        /// <param name="issuDate">تاریخ صدور</param>
        /// <param name="usersId">شماره کاربر</param>
        /// <param name="oldTime">زمان</param>
        /// <returns>نتیجه اجرای کوئری مورد نظر</returns>
        public bool Update(double empNo, double date, short time, double issuDate, string usersId, short oldTime)
        {
            // oldTime is passed so the procedure can find the existing row whose time is being
            // replaced.
            var result = ExecuteNonQuery("WF_OVERSUpdate", empNo, date, time, issuDate, usersId, oldTime) >= 0;
            if (result)
                WorkFlowsDatabase.Instance.Employee.UpdateKVCurrentMonth(empNo, date, date);

            return result;
        }

        /// <summary>
        /// حذف اطلاعات
        /// </summary>
        /// <param name="requestsID">شماره تاریخچه</param>
        /// <param name="empNo">شماره پرسنلی کارمند</param>
        /// <param name="date">تاریخ</param>
        /// <returns>نتیجه اجرای کوئری مورد نظر</returns>
        public bool Delete(int requestsID, double empNo, DateTime date)
        {
            // Any exception becomes false, so callers cannot tell a database error from a refused
            // delete.
            try
            {
                var result = ExecuteNonQuery("WF_OVERS_Delete", requestsID) >= 0;
                if (result)
                    WorkFlowsDatabase.Instance.Employee.UpdateKVCurrentMonth(empNo, date.ToOADate(), date.ToOADate());

                return result;

                
            }
            catch
            {

                return false;
            }
        }

        #endregion
    }
}
