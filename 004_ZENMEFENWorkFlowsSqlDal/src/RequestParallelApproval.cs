using System;
using System.Data;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    /// <summary>
    /// Experts' decisions on requests under parallel approval (table WFRequestParallelApproval):
    /// approve or reject, and for an approval the start date and duration the expert settled.
    /// </summary>
    public class RequestParallelApproval : BaseDAL
    {
        public RequestParallelApproval(WorkFlowsDatabase owner)
            : base(owner)
        {
        }

        /// <summary>
        /// The latest approval of the request (RequestDuration, FromDate); null when none.
        /// </summary>
        public DataRow GetApprove(int requestId)
        {
            return ExecuteDataRow("WF_RequestParallelApprovalGetApprove", requestId);
        }

        /// <summary>
        /// This expert's decision on the request (IsApprove, RequestDuration, FromDate); null when
        /// he has not decided.
        /// </summary>
        public DataRow Get(int requestId, double empNo)
        {
            return ExecuteDataRow("WF_RequestParallelApprovalGet", requestId, empNo);
        }

        /// <summary>
        /// Records a decision. isParallelForCard tells a card's parallel approval from a
        /// section's.
        /// </summary>
        public bool Insert(int requestId, double empNo, bool isApprove, DateTime fromDate, int duration, bool isParallelForCard)
        {
            return ExecuteNonQuery("WF_RequestParallelApprovalInsert", requestId, empNo, isApprove, fromDate, duration, isParallelForCard) > 0;
        }
    }
}
