// Small replacement for MD.PersianDateTime: a Persian (solar hijri) date over System.Globalization.PersianCalendar.
using System;
using System.Globalization;

namespace MD.PersianDateTime
{
    public class PersianDateTime
    {
        private static readonly PersianCalendar Calendar = new PersianCalendar();
        private readonly DateTime _dateTime;

        private PersianDateTime(DateTime dateTime)
        {
            _dateTime = dateTime;
        }

        public PersianDateTime(int year, int month, int day)
        {
            _dateTime = Calendar.ToDateTime(year, month, day, 0, 0, 0, 0);
        }

        public static PersianDateTime Now
        {
            get { return new PersianDateTime(DateTime.Now); }
        }

        public DateTime ToDateTime()
        {
            return _dateTime;
        }

        /// <summary>
        /// yyyy/MM/dd, e.g. 1403/01/05
        /// </summary>
        public string ToShortDateString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:0000}/{1:00}/{2:00}",
                Calendar.GetYear(_dateTime), Calendar.GetMonth(_dateTime), Calendar.GetDayOfMonth(_dateTime));
        }
    }
}
