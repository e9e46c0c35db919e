/*
 * Wraps the stored procedures for access time groups behind typed methods, each handing its
 * arguments to a BaseDAL helper as a positional object array in the order of the method's
 * parameters. Reads come back as a DataTable or a single DataRow, and writes return the integer
 * the helper reports.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    public class AccessTimeGroup : BaseDAL
    {
        public AccessTimeGroup(WorkFlowsDatabase owner)
            : base(owner)
        { }

        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="ifAccessTimeGroupId"></param>
        public int Delete(int ifAccessTimeGroupId)
        {
            return this.ExecuteNonQuery("WFAccessTimeGroup_Delete", new object[] { ifAccessTimeGroupId });
        }


        public int Insert(string groupName, Byte groupStatus, Int16 incTolerance, Int16 decTolerance)
        {
            // Convert.ToInt32 turns the scalar the procedure returns into an int; a null scalar
            // gives 0, while a DBNull value makes Convert throw InvalidCastException.
            return Convert.ToInt32(this.ExecuteScalar("WFAccessTimeGroup_Insert", new object[] { groupName, groupStatus, incTolerance,decTolerance }));
        }
        /// <summary>
        /// DataTable查找名称信息
        /// </summary>
        /// <returns></returns>
        public DataTable Select()
        {
            // Passing null instead of an array sends the procedure no parameter values, so it
            // returns every group.
            return this.ExecuteDataTable("WFAccessTimeGroup_Select", null);
        }
        /// <summary>
        /// 根据状态查找得到 查询到的结果 凭证时间组
        /// </summary>
        /// <param name="groupStatus"></param>
        /// <returns></returns>
        public DataTable SelectByStatus(Byte groupStatus)
        {
            return this.ExecuteDataTable("WFAccessTimeGroup_SelectByStatus", new object[] { groupStatus });
        }
        /// <summary>
        /// 更新数据库记录信息
        /// </summary>
        /// <param name="ifAccessTimeGroupId"></param>
        /// <param name="groupName"></param>
        /// <param name="groupStatus"></param>
        /// <param name="incTolerance"></param>
        /// <param name="decTolerance"></param>
       
        public int Update(int ifAccessTimeGroupId, string groupName, Byte groupStatus, Int16 incTolerance, Int16 decTolerance)
        {
            // The group id leads the array here, ahead of the same four values Insert passes.
            return this.ExecuteNonQuery("WFAccessTimeGroup_Update", new object[] { ifAccessTimeGroupId, groupName, groupStatus,incTolerance,decTolerance });
        }

        /// <summary>
        /// 根据ID查找凭证时间组
        /// </summary>
        /// <param name="ifAccessTimeGroupId"></param>
        /// <returns></returns>
        public DataRow SelectById(int ifAccessTimeGroupId)
        {
            // Only one DataRow comes back, even though the procedure takes just the id.
            return this.ExecuteDataRow("WFAccessTimeGroup_SelectByID", new object[] { ifAccessTimeGroupId });
        }
    }
}
