/*
 * Turns a table of per-action limits into one object with a fixed pair of properties per action.
 * The table constructor reads each row's ActionID, LimitDuration and LimitDurationPerMonth through
 * ToInt and stores the two values under that action's properties. Three actions keep their limits
 * as flags, the rest as numbers. The parameterless constructor leaves every limit at 0 and false.
 */
using System;
using System.Data;
using System.Globalization;

namespace ZENMEFEN.WorkFlows.Model
{
    /// <summary>
    /// A manager's limits per action: the per-request limit (LimitDuration) and the monthly limit
    /// (LimitDurationPerMonth). Day counts and hhmm times are numbers; yes/no limits are flags.
    /// </summary>
    public class LimitedManagerRow
    {
        public LimitedManagerRow()
        {
        }

        /// <summary>
        /// One row per action (columns ActionID, LimitDuration, LimitDurationPerMonth); an action
        /// without a row keeps 0 / false.
        /// </summary>
        public LimitedManagerRow(DataTable dt)
        {
            // A null table gives the same all-zero object as the parameterless constructor.
            if (dt == null) return;
            // Every row must have all three columns, or the indexer throws. Rows are read in table
            // order, so a second row for the same action overwrites the first.
            foreach (DataRow row in dt.Rows)
            {
                int limit = ToInt(row["LimitDuration"]);
                int perMonth = ToInt(row["LimitDurationPerMonth"]);
                // An ActionID that matches none of the cases is skipped. Both limit values of that
                // row were already read above, so a value there that can't be converted still
                // throws.
                switch ((ActionEnum)ToInt(row["ActionID"]))
                {
                    case ActionEnum.DailyLeave:
                        LimitDailyLeave = limit; LimitDailyLeavePerMonth = perMonth; break;
                    case ActionEnum.DailyDuty:
                        LimitDailyDuty = limit; LimitDailyDutyPerMonth = perMonth; break;
                    case ActionEnum.TimeLeave:
                        LimitTimeLeave = limit; LimitTimeLeavePerMonth = perMonth; break;
                    case ActionEnum.InOutCorrection:
                        // For the flag actions, any non-zero value, e.g. 5 or -1, gives true, and
                        // 0 gives false.
                        LimitInOutCorrection = limit != 0; LimitInOutCorrectionPerMonth = perMonth != 0; break;
                    case ActionEnum.OverTime:
                        LimitOverTime = limit; LimitOverTimePerMonth = perMonth; break;
                    case ActionEnum.ShiftReplace:
                        LimitShiftReplace = limit; LimitShiftReplacePerMonth = perMonth; break;
                    case ActionEnum.LeaveAddition:
                        LimitLeaveAddition = limit; LimitLeaveAdditionPerMonth = perMonth; break;
                    case ActionEnum.ForgottenInOut:
                        LimitForgottenInOut = limit != 0; LimitForgottenInOutPerMonth = perMonth != 0; break;
                    case ActionEnum.TimeDuty:
                        LimitTimeDuty = limit; LimitTimeDutyPerMonth = perMonth; break;
                    case ActionEnum.DailyLeaveOut:
                        LimitDailyLeaveOut = limit; LimitDailyLeaveOutPerMonth = perMonth; break;
                    case ActionEnum.TimeDutyNoReturn:
                        LimitTimeDutyNoReturn = limit != 0; LimitTimeDutyNoReturnPerMonth = perMonth != 0; break;
                }
            }
        }

        private static int ToInt(object value)
        {
            // Null, DBNull and empty or whitespace text give 0, and a bool gives 1 or 0. Anything
            // else goes through decimal, so 2.5 or "2.5" converts, and Convert.ToInt32 then rounds
            // to the nearest whole number with ties to even: 2.5 gives 2, 3.5 gives 4. Text that
            // is not a number throws FormatException.
            if (value == null || value is DBNull || value.ToString().Trim() == "") return 0;
            if (value is bool) return (bool)value ? 1 : 0;
            return Convert.ToInt32(Convert.ToDecimal(value, CultureInfo.InvariantCulture));
        }

        public int LimitDailyDuty { get; set; }
        public int LimitDailyLeave { get; set; }
        public int LimitDailyLeaveOut { get; set; }
        public int LimitLeaveAddition { get; set; }
        public int LimitOverTime { get; set; }
        public int LimitShiftReplace { get; set; }
        public int LimitTimeDuty { get; set; }
        public int LimitTimeLeave { get; set; }
        public bool LimitForgottenInOut { get; set; }
        public bool LimitInOutCorrection { get; set; }
        public bool LimitTimeDutyNoReturn { get; set; }

        public int LimitDailyDutyPerMonth { get; set; }
        public int LimitDailyLeavePerMonth { get; set; }
        public int LimitDailyLeaveOutPerMonth { get; set; }
        public int LimitLeaveAdditionPerMonth { get; set; }
        public int LimitOverTimePerMonth { get; set; }
        public int LimitShiftReplacePerMonth { get; set; }
        public int LimitTimeDutyPerMonth { get; set; }
        public int LimitTimeLeavePerMonth { get; set; }
        public bool LimitForgottenInOutPerMonth { get; set; }
        public bool LimitInOutCorrectionPerMonth { get; set; }
        public bool LimitTimeDutyNoReturnPerMonth { get; set; }
    }
}
