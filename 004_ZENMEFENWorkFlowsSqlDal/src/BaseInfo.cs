/*
 * Manages device entries kept in WFBase under the group 'DIO' using inline SQL. Insert always tags
 * new rows with that group, and GetData reads back only that group. The existence checks work on
 * BaseCode: one looks across WFBase and the other looks in Requests, where a code may appear as
 * the outgoing or return device. Update and Delete address rows by BaseId instead.
 */
using System;

using System.Data;
using System.Data.SqlClient;
using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    public class BaseInfo : BaseDAL
    {
        public BaseInfo(WorkFlowsDatabase owner)
            : base(owner)
        { }

        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="ifBaseId"></param>
        public int Delete(int ifBaseId)
        {
            // Deletes by BaseId without checking whether the row's BaseCode is still used in
            // Requests.
            string mySql = "DELETE FROM WFBase WHERE BaseId=" + ifBaseId.ToString();
            return this.ExecuteNonQuery(CommandType.Text, mySql);
        }

        public int Insert(Int16 baseCode, string baseValue)
        {
            // A null value becomes an empty string, and each single quote is doubled so the text
            // stays inside the N'' Unicode literal, e.g. a'b is written as N'a''b'.
            string mySql = string.Format("INSERT INTO WFBase(BaseCode,BaseValue,BaseGroup) VALUES({0},N'{1}','DIO')", baseCode, (baseValue ?? string.Empty).Replace("'", "''"));
            return this.ExecuteNonQuery(CommandType.Text, mySql);
        }
        /// <summary>
        /// 查找DIO设备信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetData()
        {
            string mySql = "SELECT * FROM WFBase w WHERE w.BaseGroup='DIO'";
            return this.ExecuteDataTable(System.Data.CommandType.Text, mySql);
        }
        /// <summary>
        /// 操作设备是否存在
        /// </summary>
        /// <param name="ifBaseCode"></param>
        /// <returns></returns>
        public bool IsExist(Int16 ifBaseCode)
        {
            // No BaseGroup filter is applied, so a code used by a row in any group counts as
            // existing.
            string mySql = "SELECT COUNT(1) cnt  FROM WFBase w WHERE w.BaseCode=" + ifBaseCode.ToString();
            int cnt = Convert.ToInt32(this.ExecuteScalar(System.Data.CommandType.Text, mySql));
            return cnt > 0;
        }

        /// <summary>
        /// 操作设备是否在申请内包含
        /// </summary>
        /// <param name="ifBaseCode"></param>
        /// <returns></returns>
        public bool IsExistInRequest(Int16 ifBaseCode)
        {
            // A request counts if the code appears in either DeviceWent or DeviceBack.
            string mySql = "SELECT COUNT(1) cnt FROM Requests WHERE DeviceWent=" + ifBaseCode.ToString() + " OR DeviceBack=" + ifBaseCode.ToString();
            int cnt = Convert.ToInt32(this.ExecuteScalar(System.Data.CommandType.Text, mySql));
            return cnt > 0;
        }

        /// <summary>
        /// UPDATE WFBase SET BaseValue = N'设备1',BaseCode=101 WHERE BaseId=2
        /// </summary>
        /// <param name="ifBaseId"></param>
        /// <param name="baseCode"></param>
        /// <param name="baseValue"></param>
        /// <returns></returns>
        public int Update(int ifBaseId, Int16 baseCode, string baseValue)
        {
            // Same quote doubling and null handling as Insert; BaseGroup is left unchanged.
            string mySql = string.Format("UPDATE WFBase SET BaseValue = N'{0}',BaseCode={1} WHERE BaseId={2}", (baseValue ?? string.Empty).Replace("'", "''"), baseCode, ifBaseId);
            return this.ExecuteNonQuery(CommandType.Text, mySql);
        }
    }
}
