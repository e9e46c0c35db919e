/*
 * Wraps the Reviews table for workflow requests. Each method passes its arguments, in order, to a
 * stored procedure or a text query through the inherited BaseDAL helpers. It returns the table,
 * row count or scalar that comes back. Nothing is kept between calls, so the methods can be called
 * in any order.
 */
using System;
using System.Globalization;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    public class Reviews: BaseDAL
    {
        public Reviews(WorkFlowsDatabase owner)
            : base(owner)
        {
        }

        #region -- Reviews --
        public System.Data.DataTable GetData()
        {
            return ExecuteDataTable("WF_ReviewsGetData", (object[])null);

        }

        public System.Data.DataTable GetDataById(int id)
        {
            return ExecuteDataTable("WF_ReviewsGetDataByID", id);

        }
        public int  Insert(int requestId, double reviewedByEmployeeId, string description, short reviewStatus, DateTime reviewDate, bool isShowPersonal)
        {
            return ExecuteNonQuery("WF_ReviewsInsert", requestId, reviewedByEmployeeId, description, reviewStatus, reviewDate, isShowPersonal);

        }
        public int  Update(int id, double reviewedByEmployeeId, string description, short reviewStatus, DateTime reviewDate, bool isShowPersonal)
        {
            return ExecuteNonQuery("WF_ReviewsUpdate", id, reviewedByEmployeeId, description, reviewStatus, reviewDate, isShowPersonal);

        }

        public System.Data.DataTable GetManagerReviewsByRequestId(int  requestsId,bool isShowPersonFilter)
        {
            return ExecuteDataTable("WF_GetManagerReviewsByRequestID", requestsId, isShowPersonFilter);

        }
        /// <summary>
        /// Returns -1 when requestId is null or not an integer, and then no query runs. For example
        /// "42" gives the number of reviews of request 42, while "4a" gives -1.
        /// </summary>
        public int CountWithRequestId(String requestId)
        {
            int parsedRequestId;
            if (!int.TryParse(requestId, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsedRequestId))
                return -1;

            String cmdText = "SELECT COUNT(*) FROM Reviews r WHERE r.RequestID=" + requestId;

            // ExecuteScalar gives the number of matching reviews, 0 when there is none.
            var result = ExecuteScalar(System.Data.CommandType.Text, cmdText);

            if (result != null)
            {
                return Convert.ToInt32(result);
            }

            // A null scalar also ends here, so -1 comes from either a rejected id or a query that
            // returned nothing.
            return -1;
        }
        #endregion

    }
}
