/*
 * Records a manager replacement by passing both manager numbers, the section, the user name,
 * another manager and three flags, in that order, to WF_ManagerReplaceInsert.
 */
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    public class ManagerReplace : BaseDAL
    {
        public ManagerReplace(WorkFlowsDatabase owner)
            : base(owner)
        {
        }

        public int Insert(double oldManagerEmpNo, double newManagerEmpNo, double secNo, string userName, bool transferNewManager, double otherManagerEmpNo, bool revokeConferment, bool revokeSubstitute)
        {
            // Any exception returns 0, the same value as a call that affected no rows.
            try
            {
                return ExecuteNonQuery("WF_ManagerReplaceInsert", oldManagerEmpNo, newManagerEmpNo,
                    secNo, userName, transferNewManager, otherManagerEmpNo, revokeConferment, revokeSubstitute);
            }
            catch
            {
                return 0;
            }
        }

    }
}
