namespace ZENMEFEN.WorkFlows.Model
{
    /// <summary>
    /// Request counts of one employee by kind, for the requests-per-employee report.
    /// </summary>
    public class RequestByEmpRow
    {
        public double EmpNo { get; set; }
        public string FullName { get; set; }
        /// <summary>The employee's section.</summary>
        public string Title { get; set; }
        public int Taradod { get; set; }
        public int Leave { get; set; }
        public int Duty { get; set; }
        public int OverTimr { get; set; }
        public int TotalCount { get; set; }
    }
}
