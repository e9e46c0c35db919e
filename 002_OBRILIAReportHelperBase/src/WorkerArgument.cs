using System.Collections.Generic;
using Stimulsoft.Report;
using System;

namespace OBRILIA.ReportHelper.Base
{
    /// <summary>
    /// آرگومان های ورودی برای کارگر ایجاد گزارش
    /// </summary>
    public class WorkerArgument
    {
        /// <summary>
        /// داده های گزارش
        /// </summary>
        public Object Data { get; set; }
        
        /// <summary>
        /// راحبری دو
        /// </summary>
        public Object Navigation1 { get; set; }

        /// <summary>
        /// شماره فیلد های موردنظر
        /// </summary>
        public List<int> FieldNoList { get; set; }
        
        /// <summary>
        /// گزارش استیمول
        /// </summary>
        public StiReport StiRep { get; set; }

        /// <summary>
        /// تاریخ شروع
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// تاریخ پایان
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// تایید شماره دستگاه
        /// </summary>
        public bool IsShowDeviceNumber { get; set; }

        /// <summary>
        /// new
        /// </summary>
        public WorkerArgument()
        {
        }
    }
}
