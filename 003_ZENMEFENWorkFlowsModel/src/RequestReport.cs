namespace ZENMEFEN.WorkFlows.Model
{
    /// <summary>
    /// One request in the requests-per-action report.
    /// </summary>
    public class RequestReport
    {
        public double EmpNo { get; set; }
        public string FullName { get; set; }
        /// <summary>The employee's section.</summary>
        public string Title { get; set; }
        public string ShamsyStartDate { get; set; }
        public string DurationStr { get; set; }
        /// <summary>Sent, approved or rejected, as shown in the request lists.</summary>
        public string Status { get; set; }
        public string CardTitle { get; set; }
        public string Source { get; set; }
        public string Distination { get; set; }
        public string Description { get; set; }
    }
}
