/*
 * Reads and inserts employee group assignments through stored procedures. It also checks whether
 * an employee already has a request of a given type on one day or over a span of days, by asking
 * WorkFlowsDatabase.Instance.Requests for each day and checking the Type column of the rows it
 * returns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    public class EmpGrps : BaseDAL
    {
        public EmpGrps(WorkFlowsDatabase owner)
            : base(owner)
        {
        }

        public DataTable GrpsGetData()
        {
            return ExecuteDataTable("WF_Emp_GrpsGetData");
        }

        public bool Insert(double empNo, double date, int grpNo, int? prevGrp)
        {
            // A null prevGrp ends the call with false before any database work is done.
            if (prevGrp == null)
                return false;

            return 0 <= ExecuteNonQuery("WF_Emp_GrpsInsert", empNo, date, (Int16)grpNo, (Int16)prevGrp);
        }


        /// <summary>
        /// Checks existence of another request
        /// </summary>
        /// <param name="empNo"></param>
        /// <param name="startDate"></param>
        /// <param name="duration"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool ExistAnotherRequestByDate(double empNo, DateTime startDate, int duration, int type)
        {
            var res = false;

            var maxDuration = 0;

            // Only type 102 scans a span. For any other type maxDuration stays 0, so only
            // startDate's day is checked. With type 102 and duration 3, the inclusive loop checks
            // four days.
            if (type == 102)
                maxDuration = duration;

            for (int i = 0; i <= maxDuration; i++)
            {
                var requestRows = WorkFlowsDatabase.Instance.Requests.GetDataByDate(empNo,
                    startDate.Date.AddDays(i));

                if (requestRows != null && requestRows.Rows.Count > 0)
                {
                    foreach (var rRow in requestRows.Rows)
                    {
                        // A match sets res, but the loop keeps going, and later rows never reset
                        // it.
                        if (Convert.ToInt32(((DataRow)rRow)["Type"]) == type)
                            res = true;
                    }
                }
            }

            return res;
        }

    }
}
