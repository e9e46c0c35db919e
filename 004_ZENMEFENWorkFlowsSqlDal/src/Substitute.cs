using System;
using System.Data;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    /// <summary>
    /// A manager's substitutes: who stands in for him, from when to when, and whether the
    /// substitution is active (table Substitute).
    /// </summary>
    public class Substitute : BaseDAL
    {
        public Substitute(WorkFlowsDatabase owner)
            : base(owner)
        {
        }

        /// <summary>
        /// The manager's substitutions: SubstituteID, ManagerEmpNo, SubstituteEmpNo, FullName of the
        /// substitute, StartDate, EndDate (Shamsi text), IsActive, IsAdmin and the manager's SEC_NO.
        /// </summary>
        public DataTable GetAllByManager(double managerEmpNo)
        {
            return ExecuteDataTable("WF_SubstituteGetAllByManager", managerEmpNo);
        }

        /// <summary>
        /// The sections (SEC_NO, TITLE) whose manager has this employee as an active substitute
        /// today, and the sections he manages himself (Conferment lists them to delegate from).
        /// </summary>
        public DataTable GetSubstitute(double substituteEmpNo)
        {
            return ExecuteDataTable("WF_SubstituteGetSections", substituteEmpNo);
        }

        public bool Insert(double managerEmpNo, double substituteEmpNo, DateTime startDate, DateTime endDate, bool isActive, bool isAdmin)
        {
            return ExecuteNonQuery("WF_SubstituteInsert", managerEmpNo, substituteEmpNo, startDate, endDate, isActive, isAdmin) > 0;
        }

        /// <summary>
        /// True when the manager already has an active substitution.
        /// </summary>
        public bool IsExistActiveSubstitute(double managerEmpNo)
        {
            return Convert.ToInt32(ExecuteScalar("WF_SubstituteCountActive", managerEmpNo)) > 0;
        }

        /// <summary>
        /// Sets the active flag of one substitution.
        /// </summary>
        public bool UpdateIsActive(int substituteId, bool isActive)
        {
            return ExecuteNonQuery("WF_SubstituteUpdateIsActive", substituteId, isActive) > 0;
        }

        /// <summary>
        /// Sets the active flag of every substitution of a manager.
        /// </summary>
        public bool UpdateIsActive(double managerEmpNo, bool isActive)
        {
            return ExecuteNonQuery("WF_SubstituteUpdateIsActiveByManager", managerEmpNo, isActive) > 0;
        }
    }
}
