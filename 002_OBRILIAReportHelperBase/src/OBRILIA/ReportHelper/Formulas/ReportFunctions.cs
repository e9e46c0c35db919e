using System;
using System.Globalization;

namespace OBRILIA.ReportHelper.Formulas
{
    /// <summary>
    /// توابعی که عبارت های گزارش صدا می زنند
    /// </summary>
    public static class ReportFunctions
    {
        /// <summary>
        /// تبدیل زمان به دقیقه
        /// </summary>
        /// <param name="time">"HH:mm" (e.g. "08:30", "-01:15") or an HHMM number (e.g. 830)</param>
        public static int ConvertTimeToMinutes(object time)
        {
            var text = Convert.ToString(time, CultureInfo.InvariantCulture)?.Trim();
            if (string.IsNullOrEmpty(text))
                return 0;
            var negative = text.StartsWith("-");
            text = text.TrimStart('-');
            int hours, minutes;
            var colon = text.IndexOf(':');
            if (colon >= 0)
            {
                hours = int.Parse(text.Substring(0, colon), CultureInfo.InvariantCulture);
                minutes = int.Parse(text.Substring(colon + 1), CultureInfo.InvariantCulture);
            }
            else
            {
                var hhmm = (int)decimal.Parse(text, CultureInfo.InvariantCulture);
                hours = hhmm / 100;
                minutes = hhmm % 100;
            }
            var total = hours * 60 + minutes;
            return negative ? -total : total;
        }

        /// <summary>
        /// تبدیل مجموع دقیقه ها به ساعت
        /// </summary>
        /// <returns>"HH:mm", hours not wrapped at 24 (e.g. 1530 gives "25:30")</returns>
        public static string ConvertMinutesToHoursForSum(object minutes)
        {
            var total = (long)Math.Round(Convert.ToDecimal(minutes ?? 0, CultureInfo.InvariantCulture));
            var sign = total < 0 ? "-" : "";
            total = Math.Abs(total);
            return string.Format(CultureInfo.InvariantCulture, "{0}{1:00}:{2:00}", sign, total / 60, total % 60);
        }

        /// <summary>
        /// نمایش روز و باقیمانده زمان آن
        /// </summary>
        /// <param name="day">whole days</param>
        /// <param name="time">the time beyond the whole days, as ConvertTimeToMinutes reads it</param>
        /// <returns>e.g. "2 روز و 03:30", "2 روز", "03:30"; empty when both are zero</returns>
        public static string DayFormat(object day, object time)
        {
            var days = Convert.ToDecimal(day ?? 0, CultureInfo.InvariantCulture);
            var minutes = ConvertTimeToMinutes(time);
            var dayText = days == 0 ? "" : days.ToString("0.##", CultureInfo.InvariantCulture) + " روز";
            var timeText = minutes == 0 ? "" : ConvertMinutesToHoursForSum(minutes);
            if (dayText.Length > 0 && timeText.Length > 0)
                return dayText + " و " + timeText;
            return dayText + timeText;
        }
    }
}
