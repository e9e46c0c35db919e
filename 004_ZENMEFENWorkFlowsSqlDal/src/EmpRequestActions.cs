/*
 * Maintains the EmpRequestActions link table, which pairs action ids with employee numbers, using
 * SQL text with the values concatenated in. For one action, the employees in the WF_GetEmployee_VI
 * view can be split into those with a link and those without. Links can be added or removed one
 * pair at a time or for the action's whole set.
 */
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    public class EmpRequestActions : BaseDAL
    {
        public EmpRequestActions(WorkFlowsDatabase owner)
            : base(owner)
        {
        }




        public DataTable GetFreeEmployee(int actionId)
        {
            // The NOT IN test against the action's links leaves only employees with no row for
            // actionId. GetUnFreeEmployee returns exactly the other employees.
            return ExecuteDataTable(CommandType.Text, "SELECT * FROM WF_GetEmployee_VI wgev WHERE wgev.EMP_NO NOT IN (SELECT era.EmpNo FROM EmpRequestActions era WHERE era.ActionId="+actionId+")");
        }

        public DataTable GetUnFreeEmployee(int actionId)
        {
            return ExecuteDataTable(CommandType.Text, "SELECT * FROM WF_GetEmployee_VI wgev WHERE wgev.EMP_NO IN (SELECT era.EmpNo FROM EmpRequestActions era WHERE era.ActionId=" + actionId + ")");
        }

        public int Insert(int actionId, double empNo)
        {
            return ExecuteNonQuery(CommandType.Text, "INSERT INTO EmpRequestActions(ActionId,EmpNo)VALUES(" + actionId + "," + empNo + ")");
        }

        public int Delete(int actionId, double empNo)
        {
            return ExecuteNonQuery(CommandType.Text, "DELETE FROM EmpRequestActions WHERE ActionId=" + actionId + " AND EmpNo=" + empNo);
        }

        public int InsertAll(int actionId)
        {
            // Inserts one row for each employee in the view not yet linked to actionId, so
            // repeating the call adds nothing for employees already linked.
            var strSql = @"INSERT INTO EmpRequestActions(ActionId,EmpNo) 
(SELECT " + actionId + @",wgev.EMP_NO   FROM WF_GetEmployee_VI wgev WHERE wgev.EMP_NO NOT IN  
(SELECT era.EmpNo FROM EmpRequestActions era WHERE era.ActionId=" + actionId + @"))";

            return ExecuteNonQuery(CommandType.Text, strSql);
        }

        public int DeleteAll(int actionId)
        {
            return ExecuteNonQuery(CommandType.Text, "DELETE FROM EmpRequestActions WHERE ActionId=" + actionId);
        }


        /// <summary>
        /// برای گرفتن مجوزهای یک شخص
        /// </summary>
        /// <param name="empNo"></param>
        /// <returns></returns>
        public DataTable GetRequestActionsByEmpNo(double empNo)
        {
            // Only links whose Action row has IsPermission = 1 and IsShow = 1 are returned, with
            // the columns of both tables side by side.
            var sql = @"SELECT * FROM EmpRequestActions era 
JOIN [Action] a ON  a.ActionId = era.ActionId 
WHERE  era.EmpNo = "+empNo+" AND a.IsPermission = 1 AND a.IsShow = 1";
            return ExecuteDataTable(CommandType.Text, sql);
        }


    }
}
