/*
 * Stores per-manager limits on actions in the LimitedManager table, keyed by manager number,
 * section and action. Reads use SQL text or the WF_GetLimitManager procedure, and writes use SQL
 * text. The writes catch every exception and return false, so a database error and a statement
 * that matched no row look the same to the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    public class LimitedManager : BaseDAL
    {
        public LimitedManager(WorkFlowsDatabase owner)
            : base(owner)
        {
        }

        public DataTable GetData()
        {
            return ExecuteDataTable(CommandType.Text,
                                    "SELECT * FROM LimitedManager la");
        }

        public DataTable GetData(double managerEmpNo)
        {
            var sq = @"SELECT la.*,a.Fdesc FROM LimitedManager la  
JOIN [Action] a ON a.ActionID = la.ActionID 
WHERE la.Manager_EmpNO=" + managerEmpNo;
            return ExecuteDataTable(CommandType.Text,
                                    sq);
        }

        /// <summary>
        /// The procedure's whole table is passed to the LimitedManagerRow constructor.
        /// </summary>
        public LimitedManagerRow GetData(double managerEmpNo, int secNo)
        {
            return new LimitedManagerRow(ExecuteDataTable("WF_GetLimitManager",
                                                         managerEmpNo, secNo));
        }


        public DataTable GetFreeData(double managerEmpNo, int secNo)
        {
            var sq = @"SELECT la.*,a.Fdesc FROM LimitedManager la  
JOIN [Action] a ON a.ActionID = la.ActionID 
WHERE la.Manager_EmpNO=" + managerEmpNo + " AND la.Sec_No=" + secNo;
            return ExecuteDataTable(CommandType.Text,
                                    sq);
        }

        public bool Insert(double managerEmpNo, int secNo, int actionId, object limitDuration,
                           object limitDurationPerMonth)
        {
            try
            {
                // Convert.ToInt32 on the object limits turns null into 0 and parses numeric
                // strings, so "15" is stored as 15. A non-numeric string or DBNull throws, which
                // is caught and reported as false.
                var sq = @"INSERT INTO LimitedManager(Manager_EmpNO,Sec_No,ActionID,LimitDuration,LimitDurationPerMonth) 
VALUES(" + managerEmpNo + "," + secNo + "," + actionId + "," + Convert.ToInt32(limitDuration) + "," + Convert.ToInt32(limitDurationPerMonth) + @")";
                return ExecuteNonQuery(CommandType.Text, sq) > 0;
            }
            catch
            {
                return false;
            }
        }

        public bool Update(double managerEmpNo, int actionId, string limitDuration)
        {
            try
            {
                // This overload writes the limit as a quoted string literal, doubling any single
                // quotes and treating null as an empty string. It has no Sec_No filter, so it
                // updates the action's row in every section of the manager.
                var sq = @"UPDATE LimitedManager SET	LimitDuration = '" + (limitDuration ?? "").Replace("'", "''") + @"' 
WHERE Manager_EmpNO=" + managerEmpNo + " AND ActionID=" + actionId;
                return ExecuteNonQuery(CommandType.Text, sq) > 0;
            }
            catch
            {
                return false;
            }
        }

        public bool Update(double managerEmpNo, int secNo, int actionId, object limitDuration,
                           object LimitDurationPerMonth)
        {
            try
            {
                // Limited to one section, and also sets LimitDurationPerMonth, with the same
                // integer conversion as Insert.
                var sq = @"UPDATE LimitedManager SET LimitDuration = " + Convert.ToInt32(limitDuration) + ",LimitDurationPerMonth = " + Convert.ToInt32(LimitDurationPerMonth) + @" 
WHERE Manager_EmpNO=" + managerEmpNo + " AND ActionID=" + actionId + " AND Sec_No=" + secNo;
                return ExecuteNonQuery(CommandType.Text, sq) > 0;
            }
            catch
            {
                return false;
            }
        }
    }
}
