namespace ZENMEFEN.WorkFlows.Model.Enum
{
    public enum NegaMorEnum : short
    {
        EzKasr = 1,
        Bh=2,
        Kardex=3,
        // Other names the DAL and web use for the debt-limited setting.
        WithCalculateAndStopRemainLessThanZero = Bh,
        LimitMorDebt = Bh,
    }
    /// <summary>
    /// 0 is the default, so an unset value reads as InProgress.
    /// </summary>
    public enum  RequestParallelStatusEnum{
        InProgress=0,
        Approved=1,
        Reject=2,
        NotApprove = InProgress,
        Approve = Approved,
        NotReject = Reject
    }
}
