/*
 * Manages which employees each manager oversees for an operationsId through stored procedures. It
 * also loads employees from the WF_GetEmployee_VI view into EmployeeRow lists, either all at once
 * or one page at a time. Both readers add an EmpName column built from the employee number and
 * FullName.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    public class EmployeeManagers : BaseDAL
    {
        public EmployeeManagers(WorkFlowsDatabase owner)
            : base(owner)
        {
        }

        public DataTable GetData()
        {
            return ExecuteDataTable("WF_EmployeeManagersGetData");
        }

        public DataTable GetDataByManager(double managerEmpNo, int operationsId)
        {
            return ExecuteDataTable("WF_EmployeeManagersGetDataByManager", managerEmpNo, operationsId);
        }

        public int Insert(double managerEmpNo, int operationsId, double empNo)
        {
            return ExecuteNonQuery("WF_EmployeeManagersInsert", managerEmpNo, operationsId, empNo);
        }

        public int Delete(double managerEmpNo, int operationsId, double empNo)
        {
            return ExecuteNonQuery("WF_EmployeeManagersDelete", managerEmpNo, operationsId, empNo);
        }

        public int DeleteAll(double managerEmpNo, int operationsId)
        {
            return ExecuteNonQuery("WF_EmployeeManagersDeleteAll", managerEmpNo, operationsId);
        }

        public int InsertAll(double managerEmpNo, int operationsId)
        {
            return ExecuteNonQuery("WF_EmployeeManagersInsertAll", managerEmpNo, operationsId);
        }

        public DataTable GetPerson(double managerEmpNo)
        {
            return ExecuteDataTable("WF_EmployeeGetPerson", managerEmpNo);
        }

        public List<EmployeeRow> GetEmployee()
        {
            List<EmployeeRow> list = new List<EmployeeRow>();
            // STR right-aligns the number in a padded field, so LTRIM strips the leading spaces.
            // For example, EMP_NO 1234 gives '1234 ' followed by FullName.
            using (SqlDataReader dr = ExecuteReader(CommandType.Text,
                "SELECT *,ltrim(Str(wgev.EMP_NO))+' '+ wgev.FullName EmpName  FROM WF_GetEmployee_VI wgev",null)
                )
            {
                // An empty result returns the empty list, and the using block still disposes the
                // reader.
                if (!dr.HasRows) return list;

                while (dr.Read())
                    list.Add(new EmployeeRow(dr));
            }
            return list;
        }

        public List<EmployeeRow> GetEmployee(int pageSize, double skip)
        {
            // ROW_NUMBER numbers rows by EMP_NO starting from 1. Rows with rn above skip are kept,
            // up to pageSize of them, so pageSize 20 and skip 40 gives rows 41 to 60. Here EmpName
            // is not trimmed, so unlike the unpaged overload it keeps STR's leading spaces.
            string res = "SELECT TOP "+ pageSize +@" * 
FROM   ( 
           SELECT ROW_NUMBER() OVER(ORDER BY wgev.EMP_NO) rn, 
                  *, 
                  STR(wgev.EMP_NO) + ' ' + wgev.FullName EmpName 
           FROM   WF_GetEmployee_VI wgev 
       )dt 
WHERE  dt.rn > "+skip;
            List<EmployeeRow> list = new List<EmployeeRow>();
            using (SqlDataReader dr = ExecuteReader(CommandType.Text,
                res, null)
                )
            {
                if (!dr.HasRows) return list;

                while (dr.Read())
                    list.Add(new EmployeeRow(dr));
            }
            return list;
        }
    }
}
