/*
 * Reads group definitions and works out which group and shift apply to an employee on a date by
 * running Sp_MixFindShift through a hand-built SqlCommand. The FindGrpsByEmpAndDate overloads and
 * GetCurrentGroup split the date into year, month and day with ShDate and also pass it as a float
 * OLE Automation day count. They reach the procedure through WorkFlowsDatabase.Instance.Groups and
 * read the group and shift back from its output parameters. GetDayTime chooses a day-length value
 * from the employee row, the resolved group row or the ParmfileRow, and uses 720 when that value
 * is zero.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    public class Groups : BaseDAL
    {
        public Groups(WorkFlowsDatabase owner)
            : base(owner)
        {
        }

        public DataTable GetData()
        {
            return ExecuteDataTable("WF_GROUPSGetData");
        }

        public DataRow GetDataByGrpNo(Int16 grpNo)
        {
            return ExecuteDataRow("WF_GROUPSGetDataByGrpNo", grpNo);
        }



        /// <summary>
        /// از اجرای دستورات اداری برای پیدا کردن گروه و شیفت مورد استفاده است
        /// در واقع نقش یک تابع را برای گروه و کلاسها دارد
        /// </summary>
        /// <param name="groupFirst"></param>
        /// <param name="empNo"></param>
        /// <param name="dateStart"></param>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="day"></param>
        /// <param name="shiftNew"></param>
        /// <param name="calenT"></param>
        /// <returns></returns>
        public object Sp_MixFindShift(ref int? groupFirst, double? empNo, double? dateStart, int? year, int? month, int? day, ref int? shiftNew, ref int? calenT)
        {
            SqlCommand spq = new SqlCommand();
            // The connection comes from SqlHelper.ConStr and is not created here, so the method
            // restores its open or closed state afterwards instead of disposing it.
            spq.Connection = SqlHelper.ConStr;

            //add store procedures name "Sp_MixFindShift"
            SqlParameter spr = new SqlParameter("@RETURN_VALUE", SqlDbType.Int, 4, ParameterDirection.ReturnValue, 10, 0, null,
                DataRowVersion.Current, false, null, "", "", "");

            spq.CommandText = "dbo.Sp_MixFindShift";
            spq.CommandType = System.Data.CommandType.StoredProcedure;
            // Parameters are read back by index below, so this order must stay: 0 return value, 1
            // GroupFirst, 2 Emp_No, 3 DateStart, 4 Year_, 5 Month_, 6 Day_, 7 ShiftNew, 8 Calen_T.
            spq.Parameters.Add(spr);
            // GroupFirst, ShiftNew and Calen_T are InputOutput: the caller's values go in, and the
            // procedure's values replace them.
            spq.Parameters.Add(new SqlParameter("@GroupFirst", SqlDbType.Int, 4, ParameterDirection.InputOutput, 10, 0, null,
                DataRowVersion.Current, false, null, "", "", ""));
            spq.Parameters.Add(new SqlParameter("@Emp_No", SqlDbType.Float, 8, ParameterDirection.Input, 53, 0, null,
                DataRowVersion.Current, false, null, "", "", ""));
            spq.Parameters.Add(new SqlParameter("@DateStart", SqlDbType.Float, 8, ParameterDirection.Input, 53, 0, null,
                DataRowVersion.Current, false, null, "", "", ""));
            spq.Parameters.Add(new SqlParameter("@Year_", SqlDbType.Int, 4, ParameterDirection.Input, 10, 0, null,
                DataRowVersion.Current, false, null, "", "", ""));
            spq.Parameters.Add(new SqlParameter("@Month_", SqlDbType.Int, 4, ParameterDirection.Input, 10, 0, null,
                DataRowVersion.Current, false, null, "", "", ""));
            spq.Parameters.Add(new SqlParameter("@Day_", SqlDbType.Int, 4, ParameterDirection.Input, 10, 0, null,
                DataRowVersion.Current, false, null, "", "", ""));
            spq.Parameters.Add(new SqlParameter("@ShiftNew", SqlDbType.Int, 4, ParameterDirection.InputOutput, 10, 0, null,
                DataRowVersion.Current, false, null, "", "", ""));
            spq.Parameters.Add(new SqlParameter("@Calen_T", SqlDbType.Int, 4, ParameterDirection.InputOutput, 10, 0, null,
                DataRowVersion.Current, false, null, "", "", ""));

            // A null argument is sent as DBNull.Value, so the procedure receives SQL NULL.
            spq.Parameters[1].Value = groupFirst.HasValue ? groupFirst.Value : (object)DBNull.Value;
            spq.Parameters[2].Value = empNo.HasValue ? empNo.Value : (object)DBNull.Value;
            spq.Parameters[3].Value = dateStart.HasValue ? dateStart.Value : (object)DBNull.Value;
            spq.Parameters[4].Value = year.HasValue ? year.Value : (object)DBNull.Value;
            spq.Parameters[5].Value = month.HasValue ? month.Value : (object)DBNull.Value;
            spq.Parameters[6].Value = day.HasValue ? day.Value : (object)DBNull.Value;
            spq.Parameters[7].Value = shiftNew.HasValue ? shiftNew.Value : (object)DBNull.Value;
            spq.Parameters[8].Value = calenT.HasValue ? calenT.Value : (object)DBNull.Value;


            // The starting state is saved so that a connection the caller already had open is used
            // as is and not reopened.
            ConnectionState orConnectionState = spq.Connection.State;
            bool ConnectionWasOpen = ((orConnectionState & ConnectionState.Open) == ConnectionState.Open);

            if (!ConnectionWasOpen)
                spq.Connection.Open();

            object obRet = null;

            try
            {
                // ExecuteScalar returns the first column of the first row of any result set, not
                // the RETURN_VALUE parameter.
                obRet = spq.ExecuteScalar();
            }
            finally
            {
                // Closes the connection only when it started Closed, so a connection the caller
                // had open is left open, even when execution throws.
                if (orConnectionState == ConnectionState.Closed)
                    spq.Connection.Close();
            }

            // Output parameters are read after the command has finished. A NULL output becomes
            // null in the ref argument rather than keeping the input value.
            groupFirst = (spq.Parameters[1].Value != null && !(spq.Parameters[1].Value is DBNull))
                ? (int?)spq.Parameters[1].Value
                : null;

            shiftNew = (spq.Parameters[7].Value != null && !(spq.Parameters[7].Value is DBNull))
                ? (int?)spq.Parameters[7].Value
                : null;

            calenT = (spq.Parameters[8].Value != null && !(spq.Parameters[8].Value is DBNull))
                ? (int?)spq.Parameters[8].Value
                : null;



            // Both a missing result row and a NULL first column give null.
            if (obRet == null || obRet is DBNull)
                return null;
            else
                return (object)obRet;
        }

        /// <summary>
        /// به دست آوردن گروه و کلاس و روش محاسبه بر حسب کاربر و تاریخ مورد نظر
        /// </summary>
        /// <param name="empNo"></param>
        /// <param name="date"></param>
        /// <param name="grpNo"></param>
        /// <param name="shiftNo"></param>
        /// <returns></returns>
        public Int16 FindGrpsByEmpAndDate(double empNo, DateTime date, Int16 grpNo, ref int shiftNo)
        {
            var year = ShDate.YearOf(date);
            var month = ShDate.MonthOf(date);
            var day = ShDate.DayOf(date);

            // The OLE Automation day count is narrowed to float, which keeps about seven
            // significant digits. Near 45000 days the step is 1/256 of a day, about 5.6 minutes,
            // so the time of day is rounded.
            float f = Convert.ToSingle(date.ToOADate());

            int? shift = 0;
            int? calenT = 0;

            // The caller's grpNo becomes the input value of the InputOutput GroupFirst parameter.
            int? grpFirst = grpNo;

            WorkFlowsDatabase.Instance.Groups.Sp_MixFindShift(ref grpFirst, empNo, f, year, month, day, ref shift, ref calenT);
            // shiftNo keeps the caller's value when the procedure reports no shift.
            if (shift != null)
                shiftNo = shift.Value;

            // A null shift fails the lifted < 0 test, so only a negative shift throws. A null
            // group is returned as -1.
            if (shift < 0)
                throw new Exception("تعریف شیفتها دارای اشکال می باشد." + "شیفت " + shift);
            else
                return grpFirst != null ? (short)grpFirst.Value : (short)-1;
        }

        /// <summary>
        /// به دست آوردن گروه و شیفت و روش محاسبه بر حسب کاربر و تاریخ مورد نظر
        /// </summary>
        /// <param name="empNo"></param>
        /// <param name="date"></param>
        /// <param name="shiftNo"></param>
        /// <returns></returns>
        public Int16 FindGrpsByEmpAndDate(double empNo, DateTime date, ref int shiftNo)
        {
            var year = ShDate.YearOf(date);
            var month = ShDate.MonthOf(date);
            var day = ShDate.DayOf(date);

            float f = Convert.ToSingle(date.ToOADate());

            int? shift = 0;
            int? calenT = 0;

            // Unlike the other overload, GroupFirst starts at 0 instead of a caller's group, and a
            // negative shift is passed back without throwing.
            int? grpFirst = 0;

            WorkFlowsDatabase.Instance.Groups.Sp_MixFindShift(ref grpFirst, empNo, f, year, month, day, ref shift, ref calenT);
            if (shift != null)
                shiftNo = shift.Value;

            return grpFirst != null ? (short)grpFirst.Value : (short)-1;
        }

        /// <summary>
        /// گروه فعلی یک فرد را باز می گرداند
        /// </summary>
        /// <param name="empNo"></param>
        /// <returns></returns>
        public Int16 GetCurrentGroup(double empNo)
        {
            // Uses the local current time. The shift and calendar outputs are discarded, and only
            // the group is returned, or -1 when it is null.
            var date = DateTime.Now;
            var year = ShDate.YearOf(date);
            var month = ShDate.MonthOf(date);
            var day = ShDate.DayOf(date);

            float f = Convert.ToSingle(date.ToOADate());

            int? shift = 0;
            int? calenT = 0;

            int? grpFirst = 0;

            WorkFlowsDatabase.Instance.Groups.Sp_MixFindShift(ref grpFirst, empNo, f, year, month, day, ref shift, ref calenT);

            return grpFirst != null ? (short)grpFirst.Value : (short)-1;

        }

        /// <summary>
        /// معادل همان تابع ازگزارشها عیناَ
        /// </summary>
        /// <param name="empNo"></param>
        /// <param name="date"></param>
        /// <param name="pr"></param>
        /// <returns></returns>
        public int GetDayTime(double empNo, DateTime date, ParmfileRow pr)
        {
            // The ParmfileRow's KasrEsth is the default, kept whenever no override below applies.
            int dayTime = pr.KasrEsth;

            DataRow empRow = WorkFlowsDatabase.Instance.Employee.GetDataByEmpNo(empNo);

            // For an employee flagged IS_UNIQ, only the employee's own KASR_ESTH can override the
            // default, and only when its Mor_Kasr is 3. The group is not consulted.
            if (Convert.ToBoolean(empRow["IS_UNIQ"]))
            {
                if (Convert.ToInt32(empRow["Mor_Kasr"]) == 3)
                    dayTime = Convert.ToInt32(empRow["KASR_ESTH"]);
            }
            else if (pr.DifKasrEsth)
            {
                // Resolves the group for that date, seeded with the employee's GRP_NO. An
                // exception thrown by FindGrpsByEmpAndDate for a negative shift passes out of this
                // method.
                int shiftNo = 0;
                var grpNo = WorkFlowsDatabase.Instance.Groups.FindGrpsByEmpAndDate(empNo, date,
                    Convert.ToInt16(empRow["GRP_NO"]), ref shiftNo);
                DataRow grpRow = WorkFlowsDatabase.Instance.Groups.GetDataByGrpNo(grpNo);
                // The same rule as for the employee: the group's KASR_ESTH replaces the default
                // only when its Mor_Kasr is 3.
                if (Convert.ToInt32(grpRow["Mor_Kasr"]) == 3)
                    dayTime = Convert.ToInt32(grpRow["KASR_ESTH"]);
            }
            else
            {
                dayTime = pr.KasrEsth;
            }

            // Zero from any source becomes 720, so with KasrEsth 0 and no override the result is
            // 720.
            if (dayTime == 0)
                dayTime = 720;

            return dayTime;
        }
    }
}
