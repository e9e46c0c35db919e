namespace ZENMEFEN.WorkFlows.Model
{
    /// <summary>
    /// One line of the user-activity log report.
    /// </summary>
    public class LogReport
    {
        public int Line { get; set; }
        public int LogID { get; set; }
        /// <summary>Shamsi date and time of the entry.</summary>
        public string LogDateStr { get; set; }
        public double EMP_NO { get; set; }
        public string CurrentPage { get; set; }
        public string LogMsg { get; set; }
        public string FullName { get; set; }
    }
}
