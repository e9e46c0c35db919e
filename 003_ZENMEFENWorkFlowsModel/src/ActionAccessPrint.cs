using System;

namespace ZENMEFEN.WorkFlows.Model
{
    /// <summary>
    /// Whether the user may print each kind of request (one flag per action).
    /// </summary>
    public class ActionAccessPrint
    {
        public bool DailyLeave { get; set; }
        public bool DailyDuty { get; set; }
        public bool TimeLeave { get; set; }
        public bool InOutCorrection { get; set; }
        public bool OverTime { get; set; }
        public bool ShiftReplace { get; set; }
        public bool LeaveAddition { get; set; }
        public bool ForgottenInOut { get; set; }
        public bool TimeDuty { get; set; }
        public bool ShowDailyWork { get; set; }
        public bool TimeDutyNoReturn { get; set; }
    }
}
