namespace ZENMEFEN.WorkFlows.Model
{
    /// <summary>
    /// Counts of existing requests by decision: pending (null), approved, rejected, and pending
    /// or approved.
    /// </summary>
    public class RequestExistCountRow
    {
        public int NullCount { get; set; }
        public int TrueCount { get; set; }
        public int FalseCount { get; set; }
        public int NullTrueCount { get; set; }
    }
}
