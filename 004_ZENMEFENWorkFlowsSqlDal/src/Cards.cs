/*
 * Reads card definitions, limits and access data from the CARDS table through stored procedures
 * and inline SQL. It also does arithmetic on times packed as integers of hours*100+minutes.
 * TimePlus and TimeSub call each other so that TimePlus can resolve mixed signs and TimeSub can
 * normalise its result. FindGrpsByEmpAndDate passes the work to the Groups DAL on the shared
 * WorkFlowsDatabase.Instance. GetCount counts a card's requests per final-approval state, once
 * over all time and once over the current period.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.ApplicationBlocks.Data;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.Tools;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    /// <summary>
    /// كلاس كارت‌ها
    /// </summary>
    public class Cards : ZENMEFEN.WorkFlows.SqlDal.BaseDAL
    {
        #region Constructor

        public Cards(WorkFlowsDatabase owner)
            : base(owner)
        { }

        #endregion

        /// <summary> 
        /// دریافت اطلاعات نوع رویدادها جهت مشاهده رویدادهای امروز کارمند
        /// </summary> 
        /// <param name="isDay">نوع رویدادهای مربوط به حضور و غیاب یا روزانه</param>
        /// <param name="cardNo">کد کارت</param>
        /// <param name="empNo">کد کارمند</param>
        /// <returns>اطلاعات درخواست</returns>        
        public DataTable GetCardsData(bool isDay, int cardNo, double empNo)
        {
            // A synthetic row is prepended only when the procedure returns at least one row. An
            // empty or null result is returned unchanged.
            DataTable dt = ExecuteDataTable("WF_CARDSGetCardsData", isDay, empNo);
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow newRow = dt.NewRow();
                // The new ID is one more than the largest existing ID, so it cannot clash with the
                // returned rows. For example, a maximum ID of 17 gives 18.
                newRow["ID"] = Convert.ToInt32(dt.Compute("Max(ID)", "")) + 1;
                newRow["CARD_NO"] = cardNo;
                newRow["TITLE"] = "عادی";
                newRow["REP_ACTIVE"] = 0;
                newRow["SYS_ACTIVE"] = 1;
                newRow["IS_DAY"] = 0;
                newRow["SELECTED"] = 0;
                newRow["ROUNDED"] = 0;
                newRow["IsAmalkard"] = 0;
                newRow["CARD_TYPE"] = 0;
                dt.Rows.InsertAt(newRow, 0);
            }
            return dt;
        }

        /// <summary>
        /// دریافت اطلاعات نوع رویدادها
        /// </summary>
        /// <param name="cardType">کد نوع رویداد</param>
        /// <param name="isDay">نوع رویدادهای مربوط به حضور و غیاب یا روزانه</param>
        /// <returns>اطلاعات رویدادها</returns>
        public DataTable GetData(short cardType, bool isDay)
        {
            // A request for card type 4 is served with the rows of type 3.
            if (cardType == 4)
                cardType = 3;

            return ExecuteDataTable("WF_CARDSGetData", cardType, isDay);
        }

        /// <summary>
        /// دریافت اطلاعات سطح دسترسی مربوط به رویدادهای کارمند
        /// </summary>
        /// <param name="cardType">کد نوع رویداد</param>
        /// <param name="isDay">نوع رویدادهای مربوط به حضور و غیاب یا روزانه</param>
        /// <param name="empNo">کد کارمند</param>
        /// <returns>اطلاعات درخواست</returns>
        public DataTable GetAccessData(short cardType, bool isDay, double empNo)
        {
            return ExecuteDataTable("WF_CARDSGetAccessData", cardType, isDay, empNo);
        }

        /// <summary>
        /// دریافت اطلاعات کارت‌های فعال یک نوع رویداد
        /// </summary>
        /// <param name="cardType">کد نوع رویداد</param>
        /// <returns>اطلاعات کارت‌ها</returns>
        public DataTable GetAccessData(short cardType)
        {
            string sql = "SELECT * FROM CARDS c WHERE c.CARD_TYPE=" + cardType + " AND c.SYS_ACTIVE=1 ";
            return ExecuteDataTable(CommandType.Text, sql);
        }

        /// <summary>
        /// دریافت تعداد کارت‌های قابل ثبت
        /// </summary>
        /// <returns>تعداد کارت‌های قابل ثبت</returns>
        public DataTable GetTimeType()
        {
            return ExecuteDataTable("WF_GetTimeType");
        }

        public DataTable GetTimeTypeByEmpNo(double empNo)
        {
            return ExecuteDataTable("WF_GetTimeTypeByEmpNo", empNo);
        }

        /// <summary>
        /// دریافت تعداد مجاز کارت‌ ها
        /// </summary>
        /// <param name="isDay">نوع مرخصی</param>
        /// <returns>تعداد مجاز کارت‌ ها</returns>
        public DataTable GetCardLimitetd(bool isDay)
        {
            // Convert.ToByte turns isDay into 1 or 0 for the IS_DAY filter. A null LimitValue is
            // reported as 0.
            string sql = "SELECT c.CARD_NO,c.TITLE,ISNULL(c.LimitValue,0) LimitValue FROM CARDS c WHERE CARD_TYPE IN (2,3, 5,30) AND SYS_ACTIVE = 1 AND c.IS_DAY=" + Convert.ToByte(isDay).ToString();
            return ExecuteDataTable(CommandType.Text, sql);
        }

        public DataTable GetCardLimitetd()
        {
            return ExecuteDataTable(CommandType.Text, "SELECT c.CARD_NO,c.TITLE,ISNULL(c.LimitValue,0) LimitValue,CASE c.IS_DAY WHEN 0 THEN N'ساعتي' ELSE N'روزانه' END Kind \n  FROM CARDS c WHERE CARD_TYPE IN (2,3, 5,30) AND SYS_ACTIVE = 1");
        }

        public DataTable GetCardsUseWf()
        {
            // Also includes type 11 cards whatever their SYS_ACTIVE value, and excludes card
            // number 0 from both groups.
            return ExecuteDataTable(CommandType.Text, "SELECT c.CARD_NO,c.TITLE,ISNULL(c.LimitValue,0) LimitValue,CASE c.IS_DAY WHEN 0 THEN N'ساعتي' ELSE N'روزانه' END Kind  \n           FROM  \nCARDS c WHERE ((CARD_TYPE IN (2,3, 5,30) AND SYS_ACTIVE = 1) OR c.CARD_TYPE=11) AND c.CARD_NO<>0 ");
        }

        /// <summary>
        /// بروز رسانی محدودیت کارت‌ها
        /// </summary>
        /// <param name="limitValue">تعداد مجاز</param>
        /// <param name="cardNo">شماره کارت</param>
        /// <returns>نتیجه به روز رسانی</returns>
        public bool UpdateLimitValue(int limitValue, int cardNo)
        {
            string sql = "UPDATE CARDS SET LimitValue = " + limitValue.ToString() + " WHERE CARD_NO=" + cardNo.ToString();
            return ExecuteNonQuery(CommandType.Text, sql) > 0;
        }

        /// <summary>
        /// آیا کارت روزانه است
        /// </summary>
        /// <param name="cardNo">کد کارت</param>
        /// <returns>روزانه بودن کارت</returns>
        public bool IsDayByCardNo(short cardNo)
        {
            // Convert.ToBoolean turns the scalar into a bool, so a procedure that returns no value
            // cannot be read as true.
            return Convert.ToBoolean(ExecuteScalar("WF_CARDSIsDayByCardNo", cardNo));
        }

        /// <summary>
        /// دریافت اطلاعات کارت
        /// </summary>
        /// <param name="cardNo">کد کارت</param>
        /// <returns>رکورد کارت</returns>
        public DataRow GetDataByCardNo(Int16? cardNo)
        {
            // With a null cardNo, the concatenation leaves the comparison value empty.
            return ExecuteDataRow(CommandType.Text, "SELECT TOP 1 c.* FROM CARDS c WHERE c.CARD_NO=" + cardNo);
        }

        /// <summary>
        /// The argument is parsed as an integer, and the card number is that value minus 100: "105"
        /// looks up card 5. Text that does not parse, or a lookup that returns null, gives "---".
        /// </summary>
        public string GetTitleByCardNo(string duration)
        {
            string ret = "---";
            int cardNo;
            if (Int32.TryParse(duration, out cardNo))
            {
                object o = ExecuteScalar(CommandType.Text, "SELECT TOP 1 c.TITLE FROM CARDS c WHERE c.CARD_NO=" + (cardNo - 100));
                if (o != null)
                {
                    ret = o.ToString();
                }
            }
            return ret;
        }

        #region properties

        public bool AvalDoreFlg { get; set; }

        /// <summary>
        /// Each read goes back to the shared Parmfile, so the value follows whatever that data row
        /// currently holds.
        /// </summary>
        public bool CurIsMorDay
        {
            get
            {
                return WorkFlowsDatabase.Instance.Parmfile.GetDataRow().IsMorDay;
            }
        }

        public double Inc { get; set; }

        public double Dec { get; set; }

        public bool IsForceLeaveInNextYear { get; set; }

        #endregion

        #region Time Calculate

        /// <summary>
        /// Adds two packed times. If either time is zero, the other is returned unchanged.
        /// Otherwise the minute parts are summed and any 60 or more is carried into the hours: 130
        /// + 45 gives 30+45=75 minutes, so (1+0+1)*100 + 15 = 215.
        /// </summary>
        public int TimePlus(int time1, int time2)
        {
            int result; 
            int negative=0;
            int tmp = (time1 % 100) + (time2 % 100);
            if (time1 == 0)
            {
                result = time2;            
            }
            else if (time2 == 0)
            {
                result = time1;
            }
            else
            {
                result = (time1/100 + time2/100 + tmp/60 )*100 + tmp%60;
            }
            // Res is the magnitude of the first sum, and negative keeps that sum when it was below
            // zero. This lets the sign be put back after the mixed-sign branches below recompute
            // the result.
            int Res = result;
            if (Res < 0)
            {
                negative = Res;
                Res *= -1;
            }

            // With mixed signs the simple sum can hold a minute part above 59. For -130 + 45 the
            // first pass gives -85. The larger magnitude then has the smaller subtracted:
            // TimeSub(130,45) = 45. Because the first sum was negative, the result becomes -45.
            if ((time1 < 0) && (time2 > 0) && ((Res %100) > 0 ))
            {
                time1 *= -1;
                if (time1 > time2)
                {
                    result = TimeSub(time1, time2);
                    if (negative < 0)
                    {
                        result *= -1;
                    }
                }
                else
                {
                    result = TimeSub(time2, time1);
                    if (negative < 0)
                    {
                        result *= -1;
                    }
                }
            }
            else if ((time1 > 0) && (time2 < 0) && ((Res % 100) > 0))
            {
                time2 *= -1;
                if (time1 > time2)
                {
                    result = TimeSub(time1, time2);
                    if (negative < 0)
                    {
                        result *= -1;
                    }
                }
                else
                {
                    result = TimeSub(time2, time1);
                    if (negative < 0)
                    {
                        result *= -1;
                    }
                }
            }
            return result;

        }

        /// <summary>
        /// عملیات کم کردن دو عدد حاوی زمان
        /// </summary>
        /// <param name="time1">زمان اول</param>
        /// <param name="time2">زمان دوم</param>
        /// <returns>حاصل تفریق دو زمان</returns>
        public int TimeSub(int time1, int time2)
        {
            // If time1 is zero, the operands are swapped, so TimeSub(0,130) returns 130.
            if (time1 < time2)
            {
                if (time1 == 0)
                {
                    int tmp = time1;
                    time1 = time2;
                    time2 = tmp;
                }
                else if (time2 != 0)
                {
                    // A smaller non-zero time1 is taken as the next day. For TimeSub(100,2300),
                    // time1 becomes 2500 and the result is 200.
                    time1 += 2400;
                }
            }
            int result;
            int T1 = time1 % 100;
            int T2 = time2 % 100;
            // Borrowing an hour adds 60 to time1's minutes and 100 to time2. For 130 minus 45:
            // 30+60-45 = 45, and time2 becomes 145.
            if (T1 < T2)
            {
                result = ((T1 + 60) - T2);
                time2 += 100;
            }
            else
            {
                result = T1 - T2;
            }
            int H1 = time1 / 100;
            int H2 = time2 / 100;
            int H3 = H1 - H2;
            // The hour difference and minute remainder are joined through TimePlus. A zero hour
            // part returns the minutes unchanged.
            return TimePlus(H3 * 100,result);
        }

        /// <summary>
        /// عملیات ضرب یک عدد در زمان
        /// </summary>
        /// <param name="n">ضریب</param>
        /// <param name="time1">زمان</param>
        /// <returns>حاصل ضرب</returns>
        public int Mult_Time(double n, int time1)
        {
            string strRes;
            int result = 0;
            bool isMinus = false;

            if (n < 0)
            {
                n *= -1;
                isMinus = true;
            }

            if (time1 < 0)
            {
                time1 *= -1;
                isMinus = true;
            }

            // The time is turned into whole minutes, scaled by n, and cut down to an int. For
            // n=1.5 and 130: 90*1.5 = 135 minutes, which is 2 hours and 15 minutes.
            int tmp = (int)((((time1 / 100) * 60) + (time1 % 100)) * n);
            int H = tmp / 60;
            int M = tmp - (H * 60);

            // Minutes under ten get a leading zero, so 2 hours 5 minutes becomes "205" and not
            // "25".
            if (M < 10)
            {
                strRes = H.ToString() + "0" + M.ToString();
            }
            else
            {
                strRes = H.ToString() + M.ToString();
            }
            if (isMinus)
            {
                result = Int32.Parse(strRes) * -1;
            }
            else
            {
                result = Int32.Parse(strRes);
            }
            return result;

        }
         
        /// <summary>
        /// عمل تقسيم زمنی
        /// </summary>
        /// <param name="time1">زمان</param>
        /// <param name="time2">زمان برای تقسيم</param>
        /// <returns>نتيجه تقسيم زمنی</returns>
        public int DivTime(int time1, int time2)
        {
            int result;
            // Both times are turned into minutes and divided as integers. For 300 and 130: 180/90
            // = 2, and 200/130 gives 120/90 = 1.
            if ((time1 != 0) & (time2 != 0))
            {
                int T1 = (time1 % 100);
                int H1 = (time1 / 100);

                int T2 = (time2 % 100);
                int H2 = (time2 / 100);

                int MinTotal1 = (H1 * 60) + T1;
                int MinTotal2 = (H2 * 60) + T2;

                result = MinTotal1 / MinTotal2;
            }
            else if (time1 == 0)
            {
                result = 0;
            }
            else
            {
                // A zero divisor with a non-zero dividend returns -1 and does not divide. A zero
                // dividend returns 0 before the divisor is checked.
                result = -1;
            }
            return result;
        }


        #endregion

        /// <summary>
        /// پیدا کردن شماره شیفت و گروه یک کارمند
        /// </summary>
        /// <param name="empNo">شماره کارمند</param>
        /// <param name="date">تاریخ</param>
        /// <param name="grpNo">گروه کارمند</param>
        /// <param name="shiftno">شماره شیفت</param>
        /// <returns>شماره گروه</returns>
        public Int16 FindGrpsByEmpAndDate(double empNo, DateTime date, Int16 grpNo, ref int shiftno)
        {
            // The date is split into Persian-calendar year, month and day. Its OLE Automation day
            // number, without the time of day, goes in as a float.
            PersianCalendar Pcd = new PersianCalendar();
            int year = Pcd.GetYear(date);
            int month = Pcd.GetMonth(date);
            int day = Pcd.GetDayOfMonth(date);
            int? grpNoR = grpNo;
            float xdate = Convert.ToSingle((int)date.ToOADate());
            int? shiftnoResult = 0;
            int? flagResult = 0;
            // grpNoR starts as the given group and is passed by reference, so the procedure may
            // replace it.
            WorkFlowsDatabase.Instance.Groups.Sp_MixFindShift(ref grpNoR, empNo, xdate, year, month, day, ref shiftnoResult,ref flagResult);
            // shiftno changes only when the procedure returns a value; otherwise the caller's
            // value stays as it was. A null group returns 0.
            if (shiftnoResult.HasValue)
            {
                shiftno = shiftnoResult.Value;
            }
            if (grpNoR.HasValue)
            {
                return (Int16)grpNoR;
            }
            else
            {
                return 0;
            }
        }

        public DataTable GetApproval(bool isNullApproval)
        {
            return ExecuteDataTable("WF_CardsGetApproval", isNullApproval);
        }

        public void GetCount(int cardNo, double empNo, int persianStartDay, out string text, out string textMonth, out string tooltips, out string tooltipsMonth)
        {
            string sql = @"SELECT r.IsFinalApproved ,COUNT(1) cnt 
  FROM Requests r WHERE TYPE=" + cardNo + @" AND r.EMP_NO=" + empNo + @"   
GROUP BY r.IsFinalApproved";
            DataTable dt = ExecuteDataTable(CommandType.Text, sql);
            int approval;
            // A state with no requests has no group row. Select then returns an empty array, the
            // [0] index throws, and the catch records 0.
            try
            {
                approval = Convert.ToInt32(dt.Select("IsFinalApproved=1")[0]["cnt"]);
            }
            catch
            {
                approval = 0;
            }
            int noapproval;
            try
            {
                noapproval = Convert.ToInt32(dt.Select("IsFinalApproved=0")[0]["cnt"]);
            }
            catch
            {
                noapproval = 0;
            }

            int noexam;
            try
            {
                noexam = Convert.ToInt32(dt.Select("IsFinalApproved is null")[0]["cnt"]);
            }
            catch
            {
                noexam = 0;
            }
            // The total is the sum of approved (1), rejected (0) and unexamined (null) counts, and
            // the tooltip lists each one.
            text = "تعداد کل :" + (approval + noapproval + noexam);
            tooltips = string.Format("تایید شده :{0} \n رد شده :{1}  \n بررسی نشده :{2}", approval, noapproval, noexam);
            // Assumes the returned list holds the period start at index 0 and the end at index 1.
            List<DateTime> period = ShDate.GetCurrentStartAndEndPeriod(persianStartDay);
            // The same grouped count is repeated with StartDate limited to the period. Both ends
            // are formatted as yyyy-MM-dd and included by BETWEEN.
            sql = @"SELECT r.IsFinalApproved ,COUNT(1) cnt 
  FROM Requests r WHERE TYPE=" + cardNo + @" AND r.EMP_NO=" + empNo + @"  AND r.StartDate BETWEEN '" + period[0].ToString("yyyy-MM-dd", ciEN) + "' AND '" + period[1].ToString("yyyy-MM-dd", ciEN) + @"' 
GROUP BY r.IsFinalApproved";
            dt = ExecuteDataTable(CommandType.Text, sql);
            try
            {
                approval = Convert.ToInt32(dt.Select("IsFinalApproved=1")[0]["cnt"]);
            }
            catch
            {
                approval = 0;
            }
            try
            {
                noapproval = Convert.ToInt32(dt.Select("IsFinalApproved=0")[0]["cnt"]);
            }
            catch
            {
                noapproval = 0;
            }

            try
            {
                noexam = Convert.ToInt32(dt.Select("IsFinalApproved is null")[0]["cnt"]);
            }
            catch
            {
                noexam = 0;
            }

            textMonth = "   تعداد ماه جاری :" + (approval + noapproval + noexam);
            tooltipsMonth = string.Format("تایید شده :{0} \n رد شده :{1}  \n بررسی نشده :{2}", approval, noapproval, noexam);
        }
    }
}
