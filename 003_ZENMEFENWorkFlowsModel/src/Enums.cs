namespace ZENMEFEN.WorkFlows.Model{
    public enum StatusEnum
    {
        Unknown=0,
        ExitFromOrg=1,
        ExitFromHome=2
    }
    /// <summary>
    /// Stored review codes; ReviewsRow maps a null ReviewStatus to 0, which has no member here.
    /// </summary>
    public enum ReviewStatusesEnum
    {
        Approved = 1,
        Rejected = 2,
        FinalApproved = 3,
        None = 4,
    }

    /// <summary>
    /// Short-backed so values match the Int16 codes used elsewhere in the model.
    /// </summary>
    public enum ActionEnum : short { 
        DailyLeave=1,
        DailyDuty=2,
        TimeLeave=3,
        InOutCorrection=4,
        OverTime=5,
        ShiftReplace=6,
        LeaveAddition=7,
        ForgottenInOut=8,
        TimeDuty=9,
        DailyLeaveOut=10,
        ShowDailyWork=11,
        TimeDutyNoReturn=12,
        InOutTypeCorrection=13
    }

    /// <summary>
    /// Values are sparse; keep the numbers as they are since they are compared as stored codes.
    /// </summary>
    public enum AcceptCodeEnum
    {
        Accept = 0,
        RegisterTolerance = 1,
        MultiDateFile=7,
        NoDateFile=8,
        Other=9,
        ParallelApproval=19,
        OnRevoking = 21,
        Revoke = 22,
        RejectRevoke = 23

    }

    public enum PageModeEnum
    {
        View = 0,
        Insert = 1,
        Edit = 2,
        Delete = 3,
        ReadOnly=4,
        NoDelete=5
    }

    /// <summary>
    /// Declaration order differs from value order; only the numbers matter when stored or compared.
    /// </summary>
    public enum AccessTypeEnum
    {
        Admin = 3,
        Manager = 1,
        Supervisor = 2,
        Employee = 0,
        Unknown = 4,
        Substitute = 5,
        Warden = 6,
        PrintViewer=7,
        AdminUser=8

    }

    public enum CardTypeEnum
    {
        OverTime = 1,
        InOut = 2,
        Duty = 3,
        DutyNoReturn = 4,
        Leave = 5
    }
    /// <summary>
    /// Same names and values as CardTypeEnum, so casting between the two keeps meaning.
    /// </summary>
    public enum LeaveType
    {
        OverTime = 1,
        InOut = 2,
        Duty = 3,
        DutyNoReturn = 4,
        Leave=5
    }

    public enum IoStatusEnum
    {
        Unknown=0, 
        EnterAndExit = 1,
        Enter = 2,
        Exit=3
    }

    /// <summary>
    /// Most values sit at 100 and above, while OverTimeByTaradod is 5, which overlaps
    /// CardTypeEnum.Leave when compared as a plain number.
    /// </summary>
    public enum WFCardNoEnum
    {
        Forgotton=100,
        Correction=101,
        ShiftReplacement=102,
        OverTime=103,
        LeaveAdditionDeduction=104,
        InOutTypeCorrection = 105,
        OverTimeByTaradod=5


    }

    /// <summary>
    /// Same values as ReviewStatusesEnum; the two must be changed together.
    /// </summary>
    public enum ReviewStatuses
    {
        Approved = 1,
        Rejected = 2,
        FinalApproved = 3,
        None = 4
    }
}
