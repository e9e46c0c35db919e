/*
 * Declares the numeric codes the workflow model shares with the DAL and web: record and IO
 * statuses, review outcomes, request actions, accept codes, page modes, access levels, card types
 * and card numbers. Most of these enums give one value several names. Any alias therefore compares
 * equal, but turning a value back into text may give any of the names sharing it, so compare by
 * value, not by ToString or a name string. Stored numbers are cast to these enums, and a number
 * with no member still casts without error, so Enum.IsDefined is the way to detect an unknown
 * code.
 */
namespace ZENMEFEN.WorkFlows.Model{
    /// <summary>
    /// Zero is both Unknown and the default of any unset field, so a status never assigned reads as
    /// Unknown and as every alias of 0.
    /// </summary>
    public enum StatusEnum
    {
        Unknown=0,
        ExitFromOrg=1,
        ExitFromHome=2
        ,
        // Other names the DAL and web use for the same values.
        None = Unknown,
        Default = Unknown,
        New = Unknown,
        NewRequest = Unknown,
        Submited = Unknown,
        Waiting = Unknown,
        Entered = Unknown,
        Temp = Unknown,
        End = ExitFromOrg,
        AtTheOrg = ExitFromOrg,
        ExitOfTheOrg = ExitFromHome
    }
    /// <summary>
    /// Numbering starts at 1 and None is 4, so the default 0 of an unset field has no name here.
    /// ReviewStatuses below has the same four numbers without aliases, so a cast between the two
    /// keeps the meaning by number.
    /// </summary>
    public enum ReviewStatusesEnum
    {
        Approved = 1,
        Rejected = 2,
        FinalApproved = 3,
        None = 4,
        Acceptive = Approved,
        regret = Rejected,
        NoAnswer = None,
    }

    /// <summary>
    /// The underlying type is short, so an int value needs an explicit cast. Values 1 to 13 are the
    /// actions, each reachable by many aliases, while 14 and 15 stand alone with no alias.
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
        ,
        // Other names the DAL and web use for the same actions.
        LeaveDaily = DailyLeave, RequestNew = DailyLeave, ClockedOut = DailyLeave, noCheckingIn = DailyLeave,
        DutyDaily = DailyDuty, TimeAssignment = DailyDuty, Add = DailyDuty, DutyOutside = DailyDuty, ManualInOut = DailyDuty, cardUpNumTask = DailyDuty,
        Leave = TimeLeave, HourlyLeave = TimeLeave, Group = TimeLeave, ThisTime = TimeLeave, Exit = TimeLeave, Train = TimeLeave, nightCheckOut = TimeLeave,
        IORequest = InOutCorrection, CoordinateCorrection = InOutCorrection, EntranceErr = InOutCorrection, watchmanCheckin = InOutCorrection,
        Overtime = OverTime, ConferenceWithTax = OverTime, checkout = OverTime,
        ShiftReplacement = ShiftReplace, Apply = ShiftReplace, checkin = ShiftReplace,
        AdditionLeave = LeaveAddition, LeaveAdditional = LeaveAddition, AdditionHour = LeaveAddition, TrainAddition = LeaveAddition, ForgetCheckOut = LeaveAddition, noCheckingInCarNumber = LeaveAddition,
        InOutForgotten = ForgottenInOut, WithoutDocument = ForgottenInOut, InOutRequest = ForgottenInOut, Taskcheckin = ForgottenInOut,
        Duty = TimeDuty, TimeOutIn = TimeDuty, TimeRequest = TimeDuty, Mission = TimeDuty, From_Home = TimeDuty, OfficialDuty1 = TimeDuty, upNumTaskCheckIn = TimeDuty,
        ClockedOutOut = DailyLeaveOut,
        ShowFile = ShowDailyWork,
        DutyNoReturn = TimeDutyNoReturn, NoReturnOut = TimeDutyNoReturn, TimeDutyNoReturnRequest = TimeDutyNoReturn, OfficialDuty2 = TimeDutyNoReturn, cardPriting = TimeDutyNoReturn,
        DelayEarlyLeftCorrection = InOutTypeCorrection, InOutTypeCorrectionRequest = InOutTypeCorrection, InOutCorrectionAdmin = InOutTypeCorrection,
        Daily_Exit_Mission = InOutTypeCorrection, ExitErr = InOutTypeCorrection, newCarNumber = InOutTypeCorrection,
        // Part-day request lists, which no action above stands for.
        PartDayLeave = 14,
        PartDayDuty = 15
    }

    /// <summary>
    /// Codes are not contiguous: 2 to 6, 10 to 18 and 20 have no member, so casting one of them
    /// gives an unnamed value. Each alias below points at an existing code and adds no new number.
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
        ,
        // Other names the DAL uses for the same codes.
        NeedPostponed = RegisterTolerance,
        ErrNoTraffic = NoDateFile,
        Err = Other,
        NeedACcept = ParallelApproval,
        RevokeApprove = Revoke

    }

    /// <summary>
    /// View is 0, so a field never set means View and behaves like every alias mapped to it.
    /// </summary>
    public enum PageModeEnum
    {
        View = 0,
        Insert = 1,
        Edit = 2,
        Delete = 3,
        ReadOnly=4,
        NoDelete=5
        ,
        // Other names the web controls use for the same modes.
        Add = Insert, AddNew = Insert, New = Insert, EmployeeAdd = Insert, CanNew = Insert,
        Update = Edit, EmployeeEdit = Edit, CanEdit = Edit, List = Edit,
        Show = Edit,
        // Shown inside the decision page, which has its own buttons: the request forms show no button.
        ForDecision = View, ApprovedRequest = View, Detail = View, ShowIwant = View, Confirm = View, Readonly = View, ViewManager = View,
        // Shown alone from a request list: read only, with the close button.
        Reports = ReadOnly, Browse = ReadOnly, Approve = ReadOnly, ShowRequest = ReadOnly, Details = ReadOnly, ViewOnly = ReadOnly,
        Verify = ReadOnly, ViewCartable = ReadOnly, Approval = ReadOnly
    }

    /// <summary>
    /// Members are listed out of numeric order but cover 0 to 8 each exactly once, with no aliases,
    /// so every value has one name; Employee is 0 and therefore the default.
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

    /// <summary>
    /// Values 1 to 5 match LeaveType below by name and number. EzafeCard 6 and ErfCard 7 have no
    /// LeaveType counterpart, so casting them to LeaveType gives unnamed values.
    /// </summary>
    public enum CardTypeEnum
    {
        OverTime = 1,
        InOut = 2,
        Duty = 3,
        DutyNoReturn = 4,
        Leave = 5
        ,
        // Other names the DAL and web use for the same card types.
        Overtime = OverTime, Vacation = OverTime,
        InOutForoget = InOut,
        RemoteCost = Duty, EtmamCard = Duty, DutyAndOutBoundation = Duty, CardNumupTaskEnum = Duty,
        Perission = DutyNoReturn, DutyNotReturn = DutyNoReturn, TimeDutyNoReturn = DutyNoReturn, InOutType = DutyNoReturn, CardPrintingEnum = DutyNoReturn,
        AdditionalCost = Leave, RotbeCard = Leave, Daily = Leave, CardNoCheckingInEnum = Leave,
        // Request lists with no card type above.
        EzafeCard = 6,
        ErfCard = 7
    }
    public enum LeaveType
    {
        OverTime = 1,
        InOut = 2,
        Duty = 3,
        DutyNoReturn = 4,
        Leave=5
    }

    /// <summary>
    /// Unknown at 0 is the default, and each of 1 to 3 also has one or more aliases.
    /// </summary>
    public enum IoStatusEnum
    {
        Unknown=0, 
        EnterAndExit = 1,
        Enter = 2,
        Exit=3
        ,
        // Other names the DAL and web use for the same values.
        None = Unknown, Default = Unknown, EmptyIoStatus = Unknown, New = Unknown, NotBalance = Unknown,
        Success = EnterAndExit,
        OnlyTo = Enter,
        OnlyFrom = Exit
    }

    /// <summary>
    /// Card numbers run from 100 to 105 except OverTimeByTaradod at 5, so a range test such as
    /// value &gt;= 100 leaves that card out. The aliases below add no new numbers.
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
        ,
        // Other names the DAL and web use for the same cards.
        Service = Forgotton, PatrolMan = Forgotton, ForgottenInOut = Forgotton, InOutFamous = Forgotton, ThreePartsRequest = Forgotton,
        ServiceLeave = Correction, Watchman = Correction, InOutCorrection = Correction, InOutEdit = Correction, ChangeShift = Correction,
        Transfer = ShiftReplacement, cardCheckIn = ShiftReplacement, ShiftReplace = ShiftReplacement, ShiftChange = ShiftReplacement, LeaveLetter = ShiftReplacement,
        ConferenceWithTax = OverTime, cardCheckOut = OverTime, Overtime = OverTime,
        ConferenceWithoutTax = LeaveAdditionDeduction, cardTask = LeaveAdditionDeduction, LeaveAddition = LeaveAdditionDeduction,
        LeaveDecreaseOrLeaveIncrease = LeaveAdditionDeduction, AdditionalLeaveLetter = LeaveAdditionDeduction,
        LegalPoliceLeaveUntaxed = InOutTypeCorrection,
        ServiceLeaveMission = OverTimeByTaradod, cardNoCheckingInCarNumber = OverTimeByTaradod


    }

    public enum ReviewStatuses
    {
        Approved = 1,
        Rejected = 2,
        FinalApproved = 3,
        None = 4
    }
}
