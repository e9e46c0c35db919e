using System;
using System.Data;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows.Model.Enum;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    /// <summary>
    /// The parameter row of the attendance system (PARMFILE) and the workflow settings kept in it.
    /// </summary>
    public class Parmfile : BaseDAL
    {
        public Parmfile(WorkFlowsDatabase owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Null when the parameter table has no row.
        /// </summary>
        public ParmfileRow GetDataRow()
        {
            DataRow dr = ExecuteDataRow("WF_ParmfileGetData");
            if (dr == null)
                return null;
            var cls = new BaseCls();
            return new ParmfileRow
            {
                MmDate = cls.CastDouble(dr["MmDate"]),
                IsMorDay = cls.CastBool(dr["IsMorDay"]),
                NegaMor = (NegaMorEnum)cls.CastShort(dr["NegaMor"]),
                MorDebt = cls.CastInt(dr["MorDebt"]),
                StartDateRamedan = cls.CastDouble(dr["StartDateRamedan"]),
                EndDateRamedan = cls.CastDouble(dr["EndDateRamedan"]),
                KasrEsth = cls.CastInt(dr["KasrEsth"]),
                DifKasrEsth = cls.CastBool(dr["DifKasrEsth"]),
                // An empty cap stays null; Requests.CheckEsteh refuses sick leave then.
                MyEste = dr["MyEste"] is DBNull ? (double?)null : cls.CastDouble(dr["MyEste"]),
                EmpEste = dr["EmpEste"] is DBNull ? (double?)null : cls.CastDouble(dr["EmpEste"]),
                StartDay = cls.CastInt(dr["StartDay"]),
                CodePlace = dr["CodePlace"] is DBNull ? 0 : Convert.ToInt64(dr["CodePlace"]),
                CnoEqPno = cls.CastBool(dr["CnoEqPno"]),
                Domain = cls.CastString(dr["Domain"]),
                DomainFieldEmpNo = cls.CastString(dr["DomainFieldEmpNo"]),
                DomainFieldAdmin = cls.CastString(dr["DomainFieldAdmin"]),
                DayArchiveKind = cls.CastBool(dr["DayArchiveKind"]),
                DayArchive = cls.CastInt(dr["DayArchive"]),
                Tolerance = cls.CastInt(dr["Tolerance"]),
                RegisterTolerance = cls.CastShort(dr["RegisterTolerance"]),
                WfRequestMandeControl = cls.CastBool(dr["WfRequestMandeControl"]),
                WfIsAttachment = cls.CastBool(dr["WfIsAttachment"]),
                WfParallelApprove = cls.CastBool(dr["WfParallelApprove"]),
                WfLimitMonthShowDaily = cls.CastShort(dr["WfLimitMonthShowDaily"]),
                WfIsChangeUserName = cls.CastBool(dr["WfIsChangeUserName"]),
                WfDifrenceRequest = cls.CastBool(dr["WfDifrenceRequest"]),
                ShowRemainKardex = cls.CastBool(dr["ShowRemainKardex"])
            };
        }

        /// <summary>
        /// Saves the workflow settings; returns the rows changed (1 on success). watchLimitMonth and
        /// isDayArchive are the archive length and whether it counts months; toleranceMin and
        /// registerTolerance are minutes; maxNegativeDuration is an hhmm number.
        /// </summary>
        public int Update(string domain, string domainFieldEmpNo, string domainFieldAdmin, int watchLimitMonth,
            int toleranceMin, bool wfRequestMandeControl, bool wfIsAttachment, bool isDayArchive,
            bool parallelApprove, short limitMonthShowDaily, bool wfIsChangeUserName, bool wfDifrenceRequest,
            short registerTolerance, bool showRemainKardex, int maxNegativeDuration)
        {
            return ExecuteNonQuery("WF_ParmfileUpdate", domain, domainFieldEmpNo, domainFieldAdmin, watchLimitMonth,
                toleranceMin, wfRequestMandeControl, wfIsAttachment, isDayArchive, parallelApprove, limitMonthShowDaily,
                wfIsChangeUserName, wfDifrenceRequest, registerTolerance, showRemainKardex, maxNegativeDuration);
        }
    }
}
