/*
 * Reads and writes leave records in MOR_MAM through stored procedures and a few inline SQL
 * queries, with dates passed as OLE Automation day numbers. The request-based Insert takes its
 * start date and duration from a parallel-approval row when one has both values, and can replace
 * the duration with a MorTime total. It then calls the low-level Insert, which rounds the dates,
 * stores the row, parses the returned reference number, writes a LogMorMam entry and refreshes the
 * employee's month through Employee.UpdateKVCurrentMonth; Delete does the same refresh.
 * GetRemainKardexFormat and IsAccessWithReamin both read the balance from GetRemainKardex and
 * measure it against the employee's day length from Groups.GetDayTime.
 */
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.Model.Enum;
using ZENMEFEN.Tools;
using System;
using System.Data;
using System.Data.SqlClient;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    /// <summary>
    /// شماره رفتاری
    /// </summary>
    public class MorMam : BaseDAL
    {
        #region Ctor
        public MorMam(WorkFlowsDatabase owner)
            : base(owner)
        { }
        #endregion

        #region Methods

        /// <summary>
        /// دریافت اطلاعات
        /// </summary>
        /// <returns></returns>
        public DataTable MamGetData()
        {
            // The columns mirror the procedure's result set; reading a column name the reader does
            // not return throws, so both lists must change together.
            DataTable dt = new DataTable();
            #region Init Columns
            dt.Columns.Add("EMP_NO", typeof(double));
            dt.Columns.Add("SAVED", typeof(double));
            dt.Columns.Add("S_DATE", typeof(DateTime));
            dt.Columns.Add("E_DATE", typeof(DateTime));
            dt.Columns.Add("REQUESTED", typeof(double));
            dt.Columns.Add("S_NO", typeof(string));
            dt.Columns.Add("ISU_DATE", typeof(DateTime));
            dt.Columns.Add("TYP", typeof(short));
            dt.Columns.Add("BABAT", typeof(string));
            dt.Columns.Add("INC_TYP", typeof(short));
            dt.Columns.Add("PRINTED", typeof(bool));
            dt.Columns.Add("P6", typeof(string));
            dt.Columns.Add("P7", typeof(string));
            dt.Columns.Add("P8", typeof(string));
            dt.Columns.Add("MODI_DATE", typeof(DateTime));
            dt.Columns.Add("MODI_TIME", typeof(string));
            dt.Columns.Add("T_EMP_NO", typeof(double));
            #endregion
            // Rows are copied into the DataTable, so the result stays usable after the reader is
            // disposed at the end of the block; with no rows an empty table with all columns is
            // returned, not null.
            using (SqlDataReader dr = ExecuteReader("WF_MOR_MAMGetData"))
            {
                if (dr.HasRows)
                {
                    while (dr.Read())
                    {
                        DataRow drNew = dt.NewRow();
                        drNew["EMP_NO"] = dr["EMP_NO"];
                        drNew["SAVED"] = dr["SAVED"];
                        drNew["S_DATE"] = dr["S_DATE"];
                        drNew["E_DATE"] = dr["E_DATE"];
                        drNew["REQUESTED"] = dr["REQUESTED"];
                        drNew["S_NO"] = dr["S_NO"];
                        drNew["ISU_DATE"] = dr["ISU_DATE"];
                        drNew["TYP"] = dr["TYP"];
                        drNew["BABAT"] = dr["BABAT"];
                        drNew["INC_TYP"] = dr["INC_TYP"];
                        drNew["PRINTED"] = dr["PRINTED"];
                        drNew["P6"] = dr["P6"];
                        drNew["P7"] = dr["P7"];
                        drNew["P8"] = dr["P8"];
                        drNew["MODI_DATE"] = dr["MODI_DATE"];
                        drNew["MODI_TIME"] = dr["MODI_TIME"];
                        drNew["T_EMP_NO"] = dr["T_EMP_NO"];
                        dt.Rows.Add(drNew);
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// دریافت داده های هر کارمند
        /// </summary>
        /// <param name="fromDate">از تاریخ</param>
        /// <param name="toDate">تا تاریخ</param>
        /// <param name="empNo">شماره پرسنلی کارمند</param>
        /// <returns>داده های هر کارمند</returns>
        public DataTable MamGetDataByEmpNo(double fromDate, double toDate, double empNo)
        {
            return ExecuteDataTable("WF_MOR_MAMGetDataByEmpNo", fromDate, toDate, empNo);
        }

        /// <summary>
        /// Returns false without writing when EndDate is null; duration is set through ref to the
        /// value actually stored as REQUESTED.
        /// </summary>
        public bool Insert(RequestRow reqInfo, string userName, string password, string shamsiDate, bool isLeapYear, ref int duration)
        {
            #region بررسی پارالل

            // A parallel-approval row overrides the request only when both RequestDuration and
            // FromDate are non-null; otherwise the request's own Duration is used.
            DataRow drPA = WorkFlowsDatabase.Instance.RequestParallelApproval.GetApprove(reqInfo.RequestsId);
            if (drPA != null && !(drPA["RequestDuration"] is DBNull) && !(drPA["FromDate"] is DBNull))
            {
                // If RequestDuration is not an integer, TryParse leaves duration at 0 and the
                // daily branch below recomputes it from the dates.
                int.TryParse(drPA["RequestDuration"].ToString(), out duration);
                reqInfo.StartDate = Convert.ToDateTime(drPA["FromDate"]);
                //در صورتی که درخواست روزانه باشد که تاریخ شروع و پایان یکسان است
                if (duration == 0)
                {
                    if (reqInfo.EndDate.HasValue)
                    {
                        // The day count is inclusive: an EndDate two days after StartDate gives
                        // Subtract(...).Days = 2, so duration 3.
                        duration = reqInfo.EndDate.Value.Subtract(reqInfo.StartDate).Days + 1;
                        reqInfo.Duration = duration.ToString();
                    }

                }
                else//در صورتی که ساعتی باشد
                {
                    // A non-zero duration is treated as a day count ending on the last day:
                    // duration 3 starting on the 1st sets EndDate to the 3rd.
                    reqInfo.EndDate = reqInfo.StartDate.AddDays(duration - 1);
                    reqInfo.Duration = duration.ToString();
                }
            }
            else
            {
                // Duration must hold integer text or Convert.ToInt32 throws; a null string gives
                // 0.
                duration = Convert.ToInt32(reqInfo.Duration);
            }
            #endregion
            // For operation 5 with type 57, and only when the parameter file's IsMorDay is false,
            // duration is replaced by the MorTime total over the request dates. A -1 from
            // GetMorTime reaches the low-level Insert as a negative REQUESTED, which returns
            // false.
            if ((reqInfo.OperationsId == 5) && (reqInfo.Type == 57))
            {
                short grpNo = 0;
                if (!WorkFlowsDatabase.Instance.Parmfile.GetDataRow().IsMorDay)
                {
                    if (reqInfo.EndDate != null)
                        duration = WorkFlowsDatabase.Instance.MorTime.GetMorTime(reqInfo.EmpNo, reqInfo.StartDate.ToOADate(), reqInfo.EndDate.Value.ToOADate(), shamsiDate, isLeapYear, ref grpNo);
                }
            }
            // userName goes into P6 and password into P7; SAVED, S_NO, PRINTED, P8 and T_EMP_NO
            // are left null, INC_TYP is 0, and both MODI_DATE and ISU_DATE are today's date with
            // no time part.
            if (reqInfo.EndDate != null)
                return Insert(
                    empNo: reqInfo.EmpNo,
                    typ: reqInfo.Type,
                    requested: duration,
                    p7: password,
                    printed: null,
                    p6: userName,
                    p8: null,
                    babat: reqInfo.Description,
                    modiTime: DateTime.Now.ToShortTimeString().ConvertXorToString(),
                    iEmpNo: null,
                    incTyp: 0,
                    modiDate: DateTime.Now.Date.ToOADate(),
                    sDate: reqInfo.StartDate.ToOADate(),
                    eDate: reqInfo.EndDate.Value.ToOADate(),
                    isuDate: DateTime.Now.Date.ToOADate(),
                    saved: null, //Saved
                    sNo: null //S_No
                    );
            else
                return false;
        }
        /// <summary>
        /// Returns true only after the row is inserted, a numeric reference number comes back, and
        /// the log and month-refresh calls have run.
        /// </summary>
        public bool Insert(double empNo, double? saved, double requested, string sNo, short? typ, string babat, bool? printed, string p6, string p7, string p8, string modiTime, double? iEmpNo, short? incTyp, double modiDate, double sDate, double eDate, double isuDate)
        {
            // A negative requested value is rejected before any database call.
            if (requested < 0)
            {
                return false;
            }
            // Rounding removes the time-of-day fraction so the stored dates are whole days;
            // Math.Round rounds half to even, so 45000.75 becomes 45001 and 45000.5 becomes 45000.
            sDate = Math.Round(sDate, 0);
            eDate = Math.Round(eDate, 0);
            isuDate = Math.Round(isuDate, 0);

            // The procedure's scalar result is taken as the new record's reference number.
            object result = ExecuteScalar("WF_MOR_MAMInsert", empNo, saved, requested, sNo, typ, babat, printed, p6, p7, p8, modiTime, iEmpNo, incTyp, modiDate, sDate, eDate, isuDate);
            if (result == null)
            {
                return false;
            }
            long refNumber;
            // A null or non-integer result returns false without logging or refreshing the month.
            if (!Int64.TryParse(result.ToString(), out refNumber))
            {
                return false;
            }

            // Numbers are turned into text with ciEN; a null typ or incTyp becomes an empty string
            // through Nullable ToString.
            WorkFlowsDatabase.Instance.LogMorMam.Insert(
                empNo.ToString(ciEN), isuDate,
                sDate, eDate,
                requested.ToString(ciEN),
                typ.ToString(), incTyp.ToString(),
                babat, refNumber, p6);

            // The refresh uses the rounded start and end dates, which are the same values that
            // were stored.
            WorkFlowsDatabase.Instance.Employee.UpdateKVCurrentMonth(empNo, sDate, eDate);
            return true;

        }
        /// <summary>
        /// Unlike the other queries here, the dates are passed as DateTime values rather than OLE
        /// Automation numbers.
        /// </summary>
        public DataTable GetRemedialDataByEmpNo(double empNo, DateTime startDate, DateTime endDate)
        {
            return ExecuteDataTable("WF_MorMamGetRemedialDataByEmpNo", empNo, startDate, endDate);
        }
        /// <summary>
        /// دریافت اطلاعات با کد کارمند و تاریخ
        /// </summary>
        /// <param name="empNo">شماره پرسنلی کارمند</param>
        /// <param name="date">تاریخ درخواست</param>
        /// <returns>جدول اطلاعات</returns>
        public DataTable GetDataByM_M_Date(double empNo, double date)
        {
            return ExecuteDataTable("WF_MorMamGetDataByM_M_Date", empNo, date);
        }
        /// <summary>
        /// دریافت اطلاعات طولانی مدت  با کد کارمند و تاریخ 
        /// </summary>
        /// <param name="empNo">شماره پرسنلی کارمند</param>
        /// <param name="date">تاریخ درخواست</param>
        /// <returns>جدول اطلاعات</returns>
        public DataTable GetDataByM_M_Date_Main(double empNo, double date)
        {
            return ExecuteDataTable("WF_MorMamGetDataByM_M_Date_Main", empNo, date);
        }
        /// <summary>
        /// دریافت مرخصی استفاده شده در دوره
        /// </summary>
        /// <param name="empNo">شماره پرسنلی کارمند</param>
        /// <param name="typ">نوع درخواست</param>
        /// <param name="sDate">تاریخ شروع</param>
        /// <param name="eDate">تاریخ خاتمه</param>
        /// <returns>مرخصی استفاده شده</returns>
        public double UsedMorMam(double empNo, int typ, double sDate, double eDate)
        {
            // A DBNull scalar, such as a SUM over no rows, turns into empty text and gives 0.
            object obj = ExecuteScalar("UsedMorMam", empNo, typ, sDate, eDate);
            if (obj.ToString() != "")
            {
                return Convert.ToDouble(obj);
            }
            return 0;
        }

        /// <summary>
        /// دریافت مانده مرخص هر فرد
        /// </summary>
        /// <param name="empNo">شماره پرسنلی فرد</param>
        /// <returns>مانده مرخص هر فرد</returns>
        public DataTable GetRemainKardex(double empNo)
        {
            // Callers read only the first row; RemainKardex is either a day count or an HHMM
            // number, depending on the IS_MOR_DAY flag.
            DataTable dt = new DataTable();
            dt.Columns.Add("RemainKardex", typeof(Int32));
            dt.Columns.Add("IS_MOR_DAY", typeof(int));
            using (SqlDataReader dr = ExecuteReader("GetRemainKardex", empNo))
            {
                if (dr.HasRows)
                {
                    while (dr.Read())
                    {
                        DataRow drNew = dt.NewRow();
                        drNew["RemainKardex"] = dr["RemainKardex"];
                        drNew["IS_MOR_DAY"] = dr["IS_MOR_DAY"];
                        dt.Rows.Add(drNew);
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// دریافت مانده مرخص هر فرد به صورت فرمت شده
        /// </summary>
        /// <param name="empNo">شماره پرسنلی فرد</param>
        /// <param name="pfr">پارامتر های سیستم</param>
        /// <returns>مانده مرخص هر فرد به صورت فرمت شده</returns>
        public string GetRemainKardexFormat(double empNo, ParmfileRow pfr)
        {
            // Returns an empty string when GetRemainKardex yields no rows.
            string str = "";
            DataTable dt = WorkFlowsDatabase.Instance.MorMam.GetRemainKardex(empNo);
            if (dt != null && dt.Rows.Count > 0)
            {
                string remainKardex = dt.Rows[0]["RemainKardex"].ToString();
                // A non-zero IS_MOR_DAY means the balance is a count of days and is shown as is,
                // with no day-length conversion.
                if (Convert.ToBoolean(dt.Rows[0]["IS_MOR_DAY"]))
                {
                    str = "مانده : " + remainKardex + " روز";
                }
                else
                {
                    // Any exception in this branch, for example a DivideByZeroException when the
                    // day length is 0, replaces the text with an unknown-balance message.
                    try
                    {
                        bool isNegative = false;
                        // The sign is removed so hours and minutes are parsed from digits only; it
                        // is added back later as a negative suffix.
                        if (remainKardex.Contains("-"))
                        {
                            remainKardex = remainKardex.Replace("-", "");
                            isNegative = true;
                        }
                        remainKardex = remainKardex.ConvertToFourDigitNumber();
                        int hh;
                        // The last two characters are minutes and the rest are hours, so "0830"
                        // gives hh 8 and mm 30; a failed parse leaves the value at 0.
                        int.TryParse(remainKardex.Substring(0, remainKardex.Length - 2), out hh);
                        int mm;
                        int.TryParse(remainKardex.Substring(remainKardex.Length - 2, 2), out mm);



                        // The raw day length is formatted for the tooltip first, then converted to
                        // minutes by Time2Min for the comparisons.
                        int dayTimeMinute = WorkFlowsDatabase.Instance.Groups.GetDayTime(empNo, DateTime.Now, pfr);
                        var dayTimeMinuteTemp = UtilitiesTools.ConvertToTimeFormat(dayTimeMinute.ToString());
                        string tooltip = " (هر روز " + dayTimeMinuteTemp + ")";

                        dayTimeMinute = ShDate.Time2Min(dayTimeMinute);
                        int remainKardexMinute = hh * 60 + mm;
                        if (dayTimeMinute == remainKardexMinute)
                        {
                            // When the balance equals one working day, it is shown as 1 day with
                            // the original hh and mm.
                            str += string.Format("مانده مرخص : {0} معادل {1} روز و {2}:{3}", UtilitiesTools.ConvertToTimeFormat(remainKardex), 1, hh, mm);
                        }
                        else if (dayTimeMinute > remainKardexMinute)
                        {
                            // Minutes are not zero-padded here, so 7 hours 5 minutes appears as
                            // 7:5.
                            str += "مانده مرخص : " + hh + ":" + mm;
                        }
                        else if (dayTimeMinute < remainKardexMinute)
                        {
                            // With an 8-hour day (480 minutes) and a balance of 1130, the total is
                            // 690 minutes: 690 / 480 = 1 day, remainder 210, shown as 3:30.
                            int tdays = remainKardexMinute / dayTimeMinute;
                            int r = remainKardexMinute % dayTimeMinute;
                            hh = r / 60;
                            mm = r % 60;
                            str += string.Format("مانده مرخص : {0} معادل {1} روز و {2}:{3}", UtilitiesTools.ConvertToTimeFormat(remainKardex), tdays, hh, mm);
                        }
                        if (isNegative)
                        {
                            str += " منفی ";
                        }
                        str += tooltip;
                    }
                    catch
                    {
                        str = "مانده مرخص نامشخص می باشد";
                    }
                }
            }
            return str;
        }

        /// <summary>
        /// Returns true straight away unless NegaMor is WithCalculateAndStopRemainLessThanZero; in
        /// that case sumRequestDuration stays empty and limitDay is not changed.
        /// </summary>
        public bool IsAccessWithReamin(double empNo, int requestDuration, bool isTimeLeave, ref string limitDay, ParmfileRow drParmfile, out string sumRequestDuration)
        {
            sumRequestDuration = string.Empty;
            // در صورت عدم محاسبه وضعیت کسر کارکرد
            // امکان صدور مرخصی
            if (drParmfile.NegaMor != NegaMorEnum.WithCalculateAndStopRemainLessThanZero)
            {
                return true;
            }

            int dayMinute = ShDate.Time2Min(WorkFlowsDatabase.Instance.Groups.GetDayTime(empNo, DateTime.Now, drParmfile));
            bool IsAccess = false;


            // This is the lowest allowed balance in minutes: MorDebt 2 with a 480-minute day gives
            // -960.
            int prilimitCount = (-1 * Convert.ToInt32(drParmfile.MorDebt)) * dayMinute;
            int sumRequestDurationMin;
            // For time leave, requestDuration is HHMM: 130 splits into hour 1 and minute 30, which
            // adds 90 minutes to the pending daily days times the day length and the pending
            // time-leave sum.
            if (isTimeLeave)
            {
                sumRequestDurationMin = WorkFlowsDatabase.Instance.Requests.GetSumDailyLeaveDurationByEmpNo(empNo) *
                             dayMinute;
                string duration = requestDuration.ToString().ConvertToFourDigitNumber();
                int hour;
                int.TryParse(duration.Substring(0, duration.Length - 2), out hour);
                int minute;
                int.TryParse(duration.Substring(duration.Length - 2, 2), out minute);

                sumRequestDurationMin +=
                       WorkFlowsDatabase.Instance.Requests.GetSumTimeLeaveDurationByEmpNo(empNo) +
                       ((hour * 60) + minute);
            }
            else
            {
                // For daily leave, requestDuration is a day count added to the pending daily days
                // before converting to minutes; the pending time-leave sum is added directly.
                sumRequestDurationMin = (WorkFlowsDatabase.Instance.Requests.GetSumDailyLeaveDurationByEmpNo(empNo) +
                               requestDuration) * dayMinute;
                sumRequestDurationMin +=
                       WorkFlowsDatabase.Instance.Requests.GetSumTimeLeaveDurationByEmpNo(empNo);
            }

            sumRequestDuration = UtilitiesTools.ConvertMinToTimeFormat(sumRequestDurationMin, dayMinute);

            var dtRemainKardex = WorkFlowsDatabase.Instance.MorMam.GetRemainKardex(empNo);
            if (dtRemainKardex != null && dtRemainKardex.Rows.Count > 0)
            {
                // For an HHMM balance of -215, integer division and remainder give hour -2 and
                // minute -15, so -135 minutes. A balance of -15 gives hour 0 and minute -15
                // through the else branch.
                int remainKardex = Convert.ToInt32(dtRemainKardex.Rows[0]["RemainKardex"].ToString().Replace(":", ""));
                long remainKardexMin;
                if (Convert.ToBoolean(dtRemainKardex.Rows[0]["IS_MOR_DAY"]))
                {
                    // A day balance is multiplied by the day length, so 2 days with a 480-minute
                    // day is 960 minutes.
                    remainKardexMin = (Convert.ToInt32(remainKardex)) * dayMinute;
                }
                else
                {
                    int remainKardexHour = remainKardex / 100;
                    int remainKardexMinute = remainKardex % 100;
                    if (remainKardexHour < 0)
                    {
                        remainKardexMinute = -Math.Abs(remainKardexMinute);
                        remainKardexMin = remainKardexHour * 60 + remainKardexMinute;
                    }
                    else
                    {
                        remainKardexMin = remainKardexHour * 60 + remainKardexMinute;
                    }
                }

                // limitDay reports what is left after the request, truncated toward zero: 960 -
                // 1200 = -240 gives 0 days, -4 hours, 0 minutes.
                long r = remainKardexMin - sumRequestDurationMin;
                long r2 = r % dayMinute;
                limitDay = $"{(r / dayMinute)} روز {(r2 / 60)} ساعت {(r2 % 60)} دقیقه ";
                // Access is granted if the balance after the request stays at or above the debt
                // limit; with no balance row, IsAccess stays false and limitDay is not changed.
                IsAccess = (remainKardexMin - sumRequestDurationMin) >= prilimitCount;
            }
            return IsAccess;
        }
        /// <summary>
        /// وجود درخواست مرخصی در این تاریخ
        /// </summary>
        /// <param name="startDate">تاریخ شروع</param>
        /// <param name="endDate">تاریخ پایان</param>
        /// <param name="empNo">شماره پرسنلی</param>
        /// <returns>تعداد وجود ردیف های مرخص</returns>
        public int IsExist(double startDate, double endDate, double empNo)
        {
            // A null scalar converts to 0.
            return Convert.ToInt32(ExecuteScalar("WF_MorMamIsExist", startDate, endDate, empNo));
        }

        /// <summary>
        /// حذف اطلاعات مرخصی
        /// </summary>
        /// <param name="empNo">شماره پرسنلی</param>
        /// <param name="typ">نوع درخواست</param>
        /// <param name="p7">بابت</param>
        /// <param name="sDate">تاریخ شروع</param>
        /// <param name="eDate">تاریخ پایان</param>
        /// <returns>ردیف حذف شده</returns>
        public DataRow Delete(double? empNo, short? typ, string p7, double sDate, double eDate)
        {
            // The dates are rounded the same way as in Insert, so they match the whole-day values
            // that were stored.
            sDate = Math.Round(sDate, 0);
            eDate = Math.Round(eDate, 0);
            DataRow drMorMam = ExecuteDataRow("WF_MOR_MAMDelete", empNo, sDate, eDate, typ, p7);
            // The month is refreshed only when the procedure returned a row and an employee number
            // was given.
            if (drMorMam != null && empNo.HasValue)
            {
                WorkFlowsDatabase.Instance.Employee.UpdateKVCurrentMonth(empNo.Value, sDate, eDate);
            }
            return drMorMam;
        }

        public DataRow GetByRefNumber(long refNumber)
        {
            // refNumber is the value parsed from the insert procedure's result in Insert.
            return ExecuteDataRow(CommandType.Text, "SELECT * FROM MOR_MAM mm WHERE mm.RefNumber=" + refNumber);
        }

        public DataRow SumTimeRequestedInYear(double empNo)
        {
            try
            {
                // Only records whose S_DATE is strictly after the first day of the current year
                // (from ShDate.FirstDayOfYear) are counted. REQUESTED values are converted to
                // minutes, summed, and turned back into a time; any exception returns null.
                var firstDayOfYear = ShDate.FirstDayOfYear(DateTime.Now).ToOADate();
                var sqlText = "SELECT " +
                              "       dbo.Min2Time(SUM(dbo.Time2Min(mm.REQUESTED))) sumTime," +
                              "      count(1) cnt" +
                              " FROM MOR_MAM mm" +
                              " WHERE   mm.TYP=57" +
                              "   AND   mm.INC_TYP=2" +
                              $"  AND  mm.EMP_NO={empNo} " +
                              $"  AND  mm.S_DATE >{firstDayOfYear}";
                return ExecuteDataRow(CommandType.Text, sqlText);
            }
            catch
            {
                return null;
            }
        }
        public DataRow SumOtherMorMamInYear(double empNo)
        {
            try
            {
                var firstDayOfYear = ShDate.FirstDayOfYear(DateTime.Now).ToOADate();
                // Covers INC_TYP values up to 5 except 2, and skips rows whose E_DATE is 0, using
                // the same year bound and null-on-error rule as SumTimeRequestedInYear.
                var sqlText = "SELECT " +
                              "      dbo.Min2Time(SUM(dbo.Time2Min(mm.REQUESTED))) sumOther," +
                              "     count(1) cnt" +
                              " FROM MOR_MAM mm" +
                              " WHERE " +
                              "   mm.INC_TYP<=5" +
                              "   AND   mm.INC_TYP<>2" +
                              "   AND   mm.E_DATE<>0" +
                              $"  AND   mm.EMP_NO={empNo} " +
                              $"  AND   mm.S_DATE >{firstDayOfYear}";
                return ExecuteDataRow(CommandType.Text, sqlText);
            }
            catch
            {
                return null;
            }
        }
        #endregion
    }
}
