namespace ZENMEFEN.WorkFlows.Model.Enum
{
    public enum NegaMorEnum : short
    {
        EzKasr = 1,
        Bh=2,
        Kardex=3,
    }
    /// <summary>
    /// 0 is the default, so an unset value reads as InProgress.
    /// </summary>
    public enum  RequestParallelStatusEnum{
        InProgress=0,
        Approved=1,
        Reject=2
    }
}
