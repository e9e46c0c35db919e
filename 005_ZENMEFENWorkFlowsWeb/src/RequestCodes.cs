using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.Web
{
    /// <summary>
    /// Request types of the managers' limits (LimitedManager.ActionId): the actions under the names the limits page uses.
    /// </summary>
    public enum EnumReqType
    {
        Leave = (int)ActionEnum.DailyLeave,
        TimeDuty = (int)ActionEnum.DailyDuty,
        TimeLeave = (int)ActionEnum.TimeLeave,
        InOut = (int)ActionEnum.InOutCorrection,
        Overtime = (int)ActionEnum.OverTime,
        ShiftReplace = (int)ActionEnum.ShiftReplace,
        IncLeave = (int)ActionEnum.LeaveAddition,
        ForgottenInOut = (int)ActionEnum.ForgottenInOut,
        TimeDutyReturn = (int)ActionEnum.TimeDuty,
        LeaveOut = (int)ActionEnum.DailyLeaveOut,
        TimeDutyNoReturn = (int)ActionEnum.TimeDutyNoReturn
    }

    /// <summary>
    /// Card types (CARDS.CARD_TYPE) as the attendance sheet of the overtime form names them: normal (overtime),
    /// entry (in/out), mission, absence (no return) and unconfirmed exit (leave).
    /// </summary>
    public enum CardReportType
    {
        Normal = (int)CardTypeEnum.OverTime,
        Entry = (int)CardTypeEnum.InOut,
        Holiday = (int)CardTypeEnum.Duty,
        Absence = (int)CardTypeEnum.DutyNoReturn,
        Unconfirmed = (int)CardTypeEnum.Leave
    }

    /// <summary>
    /// Punch kinds of the attendance sheet that are not cards.
    /// </summary>
    public static class CommonStatus
    {
        /// <summary>A punch without a card type.</summary>
        public const int Try_Card = 0;
    }

    /// <summary>
    /// Day kinds of the attendance sheet besides the holiday (50): a rest day of the shift and a special rest day.
    /// </summary>
    public enum DayTypeEnum
    {
        REST_SHIF = 51,
        STR_REST = 52
    }

    /// <summary>
    /// Actions whose request totals the manager's list sums up (statistic rows by ActionId).
    /// </summary>
    public enum ShActionCode : short
    {
        OverTime = (short)ActionEnum.OverTime,
        AutomaticOverTime = (short)ActionEnum.InOutTypeCorrection,
        GroupOut = (short)ActionEnum.TimeDutyNoReturn,
        LeaveOf = (short)ActionEnum.DailyLeave,
        Mission = (short)ActionEnum.DailyDuty,
        PwkaraRemoveChange = (short)ActionEnum.InOutCorrection
    }

    /// <summary>
    /// Which requests the manager's list asks for (isFinalApprove of Requests.GetByManagerEmpNo): approved (1),
    /// rejected (0) or not yet decided (2).
    /// </summary>
    public struct WfAccessViewType
    {
        private readonly short _value;

        private WfAccessViewType(short value)
        {
            _value = value;
        }

        public static readonly WfAccessViewType Accepted = new WfAccessViewType(1);
        public static readonly WfAccessViewType Rejected = new WfAccessViewType(0);
        public static readonly WfAccessViewType NoneStatus = new WfAccessViewType(2);

        public static implicit operator short(WfAccessViewType type)
        {
            return type._value;
        }
    }
}
