using System;
using ZENMEFEN.WorkFlows.Model.Enum;

namespace ZENMEFEN.WorkFlows.Model
{
    /// <summary>
    /// The attendance system's parameter row (PARMFILE) together with the workflow settings kept
    /// in it. MyEste and EmpEste are null when no sick-leave cap is set.
    /// </summary>
    public class ParmfileRow
    {
        public double MmDate { get; set; }
        public bool IsMorDay { get; set; }
        public NegaMorEnum NegaMor { get; set; }
        public int MorDebt { get; set; }
        public double StartDateRamedan { get; set; }
        public double EndDateRamedan { get; set; }
        public int KasrEsth { get; set; }
        public bool DifKasrEsth { get; set; }
        public double? MyEste { get; set; }
        public double? EmpEste { get; set; }
        public int StartDay { get; set; }
        public long CodePlace { get; set; }
        public bool CnoEqPno { get; set; }

        public string Domain { get; set; }
        public string DomainFieldEmpNo { get; set; }
        public string DomainFieldAdmin { get; set; }
        /// <summary>true: DayArchive counts months; false: days.</summary>
        public bool DayArchiveKind { get; set; }
        public int DayArchive { get; set; }
        /// <summary>Minutes.</summary>
        public int Tolerance { get; set; }
        /// <summary>Minutes.</summary>
        public short RegisterTolerance { get; set; }
        public bool WfRequestMandeControl { get; set; }
        public bool WfIsAttachment { get; set; }
        public bool WfParallelApprove { get; set; }
        public short WfLimitMonthShowDaily { get; set; }
        public bool WfIsChangeUserName { get; set; }
        public bool WfDifrenceRequest { get; set; }
        public bool ShowRemainKardex { get; set; }
    }
}
