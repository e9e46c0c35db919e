using System;
using System.Collections.Generic;
using System.Globalization;

namespace ZENMEFEN.Tools
{
    /// <summary>
    /// تاریخ شمسی: تبدیل تاریخ میلادی به رشته شمسی "yyyy/mm/dd" و برعکس، نام ماه و روز،
    /// و محاسبه زمان به صورت hhmm
    /// </summary>
    public static class ShDate
    {
        private static readonly PersianCalendar pc = new PersianCalendar();

        public static string DateSeparator = "/";

        public static string[] LongMonthNames =
        {
            "فروردین", "اردیبهشت", "خرداد", "تیر", "مرداد", "شهریور",
            "مهر", "آبان", "آذر", "دی", "بهمن", "اسفند"
        };

        // روز اول هفته شنبه است (1) و روز هفتم جمعه (7)
        private static readonly string[] LongDayNames =
        {
            "شنبه", "یکشنبه", "دوشنبه", "سه شنبه", "چهارشنبه", "پنجشنبه", "جمعه"
        };

        #region Date <-> String

        public static string DateToStr(DateTime date, bool fourDigitYear = true)
        {
            int year = pc.GetYear(date);
            return (fourDigitYear ? year.ToString("0000") : (year % 100).ToString("00")) + DateSeparator +
                   pc.GetMonth(date).ToString("00") + DateSeparator +
                   pc.GetDayOfMonth(date).ToString("00");
        }

        /// <summary>
        /// رشته "yyyy/mm/dd" را به تاریخ میلادی (ساعت صفر) تبدیل می کند.
        /// ماه 0 یا 13 و روز 0 یا بیش از طول ماه به ماه و روز قبل و بعد منتقل می شوند،
        /// مثلا 1403/00/25 همان 1402/12/25 و 1403/02/00 همان 1403/01/31 است.
        /// </summary>
        public static DateTime StrToDate(string date)
        {
            int[] ymd = Split(date);
            if (ymd == null)
                throw new FormatException("تاریخ نامعتبر است: " + date);
            return ToDate(ymd[0], ymd[1], ymd[2]);
        }

        public static bool IsDateValid(string date)
        {
            int[] ymd = Split(date);
            if (ymd == null || ymd[0] < 1 || ymd[0] > 9377 || ymd[1] < 1 || ymd[1] > 12 || ymd[2] < 1)
                return false;
            return ymd[2] <= pc.GetDaysInMonth(ymd[0], ymd[1]);
        }

        /// <summary>
        /// تاریخ بدون جداکننده (yyyymmdd) را به صورت yyyy/mm/dd بر می گرداند.
        /// </summary>
        public static string FormatDate(string date)
        {
            string digits = date.Trim().Replace(DateSeparator, "").Replace("/", "").Replace("-", "");
            if (digits.Length != 8)
                return date;
            return digits.Substring(0, 4) + DateSeparator + digits.Substring(4, 2) + DateSeparator + digits.Substring(6, 2);
        }

        public static string AddDays(string date, int days)
        {
            return DateToStr(StrToDate(date).AddDays(days));
        }

        public static string CurrentDateStr()
        {
            return DateToStr(DateTime.Now);
        }

        private static int[] Split(string date)
        {
            if (string.IsNullOrEmpty(date))
                return null;
            string[] parts = date.Trim().Split(new[] { DateSeparator, "/", "-" }, StringSplitOptions.None);
            if (parts.Length != 3)
                return null;
            int[] ymd = new int[3];
            for (int i = 0; i < 3; i++)
                if (!int.TryParse(parts[i], NumberStyles.None, CultureInfo.InvariantCulture, out ymd[i]))
                    return null;
            return ymd;
        }

        private static DateTime ToDate(int year, int month, int day)
        {
            year += (month - 1 < 0 ? month - 12 : month - 1) / 12;
            month = ((month - 1) % 12 + 12) % 12 + 1;
            return pc.ToDateTime(year, month, 1, 0, 0, 0, 0).AddDays(day - 1);
        }

        #endregion

        #region Parts of date

        public static int YearOf(DateTime date)
        {
            return pc.GetYear(date);
        }

        public static int MonthOf(DateTime date)
        {
            return pc.GetMonth(date);
        }

        public static int DayOf(DateTime date)
        {
            return pc.GetDayOfMonth(date);
        }

        public static int CurrentYear()
        {
            return YearOf(DateTime.Now);
        }

        public static int CurrentMonth()
        {
            return MonthOf(DateTime.Now);
        }

        public static int CurrentDay()
        {
            return DayOf(DateTime.Now);
        }

        public static bool IsLeapYear(int year)
        {
            return pc.IsLeapYear(year);
        }

        /// <summary>
        /// شماره روز هفته: شنبه 1 ... جمعه 7
        /// </summary>
        public static int DayOfWeek(DateTime date)
        {
            return ((int)date.DayOfWeek + 1) % 7 + 1;
        }

        public static int CurrentDayOfWeek()
        {
            return DayOfWeek(DateTime.Now);
        }

        public static string DayName(int dayOfWeek)
        {
            return LongDayNames[dayOfWeek - 1];
        }

        public static string MonthName(int month)
        {
            return LongMonthNames[month - 1];
        }

        public static string CurrentMonthName()
        {
            return MonthName(CurrentMonth());
        }

        /// <summary>
        /// مثلا "شنبه 12 مرداد 1403"
        /// </summary>
        public static string CompleteDateName(DateTime date)
        {
            return DayName(DayOfWeek(date)) + " " + DayOf(date) + " " + MonthName(MonthOf(date)) + " " + YearOf(date);
        }

        public static string CurrentCompleteDateName()
        {
            return CompleteDateName(DateTime.Now);
        }

        #endregion

        #region Days and periods

        /// <summary>
        /// تعداد روز از toDate تا fromDate (منفی وقتی fromDate پیش از toDate است)
        /// </summary>
        public static int DifDays(DateTime fromDate, DateTime toDate)
        {
            return (fromDate.Date - toDate.Date).Days;
        }

        public static DateTime FirstDayOfYear(DateTime date)
        {
            return ToDate(YearOf(date), 1, 1);
        }

        public static DateTime LastDayOfMoon(DateTime date)
        {
            return ToDate(YearOf(date), MonthOf(date) + 1, 0);
        }

        /// <summary>
        /// دوره جاری کارکرد: از روز startDay یک ماه تا روز پیش از startDay ماه بعد.
        /// startDay یک یا کمتر یعنی همان ماه تقویمی. [0] شروع و [1] پایان دوره
        /// </summary>
        public static List<DateTime> GetCurrentStartAndEndPeriod(int startDay)
        {
            DateTime now = DateTime.Now;
            startDay = Math.Max(startDay, 1);
            int month = DayOf(now) < startDay ? MonthOf(now) - 1 : MonthOf(now);
            return new List<DateTime>
            {
                ToDate(YearOf(now), month, startDay),
                ToDate(YearOf(now), month + 1, startDay).AddDays(-1)
            };
        }

        #endregion

        #region Time (hhmm)

        /// <summary>
        /// زمان hhmm را به دقیقه تبدیل می کند، مثلا 730 می شود 450
        /// </summary>
        public static int Time2Min(int time)
        {
            return time / 100 * 60 + time % 100;
        }

        /// <summary>
        /// جمع دو زمان hhmm با نتیجه hhmm، بدون گردش در 2400: 2330 + 200 = 2530
        /// </summary>
        public static int TimePlus(int time1, int time2)
        {
            int min = Time2Min(time1) + Time2Min(time2);
            return min / 60 * 100 + min % 60;
        }

        #endregion
    }
}
