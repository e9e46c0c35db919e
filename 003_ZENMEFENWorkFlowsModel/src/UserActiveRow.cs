using System;

namespace ZENMEFEN.WorkFlows.Model
{
    /// <summary>
    /// The signed-in user as the login readers fill it (employee, section, roles and warden
    /// settings); kept in the session.
    /// </summary>
    public class UserActiveRow
    {
        public double EmpNo { get; set; }
        public string Section { get; set; }
        public int SecNo { get; set; }
        public bool IsSupervisor { get; set; }
        public bool IsManager { get; set; }
        public bool IsConferment { get; set; }
        public bool IsSubstitute { get; set; }
        public bool IsEmpMngr { get; set; }
        public string Name { get; set; }
        public string Family { get; set; }

        public string FullName
        {
            get { return Name + " " + Family; }
        }

        public short GrpNo { get; set; }
        public DateTime EndDate { get; set; }
        public bool IsUniq { get; set; }
        public bool IsWarden { get; set; }
        public int WardenDayCount { get; set; }
        public bool WardenJustInShift { get; set; }
        public bool WardenIsShowRequest { get; set; }
        public bool WardenIsShowReview { get; set; }
        public byte[] EmpImg { get; set; }
        public bool IsPrintViewer { get; set; }
        public bool IsParallelApprove { get; set; }
        public bool SysActive { get; set; }
        public bool IsCut { get; set; }
        public bool IsParallelSectionKartabl { get; set; }

        /// <summary>
        /// Print permission per request kind; filled by the menu from the user's actions.
        /// </summary>
        public ActionAccessPrint ActionAccessPrint { get; set; }
    }
}
