/*
 * Reads shift definitions and finds an employee's shift for a given day. GetSHiftData tries
 * WF_FindShift first. When that finds no row, it falls back to Sp_MixFindShift on the Groups of
 * the shared WorkFlowsDatabase instance. Either way, the shift number found is then looked up with
 * GetDataByShiftNo.
 */
using System;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    public class Shifts : BaseDAL
    {
        public Shifts(WorkFlowsDatabase owner)
            : base(owner)
        {
        }

        #region -- Shifts --
        public System.Data.DataTable GetData()
        {
            return ExecuteDataTable("WF_SHIFTSGetData", (object[])null);

        }
        public System.Data.DataRow GetDataByShiftNo(Int16 shiftNo)
        {
            return ExecuteDataRow("WF_SHIFTSGetDataByShiftNo", shiftNo);

        }
        public System.Data.DataTable FindShift(double empNo, double dateStart, int year, int month, int day)
        {
            return ExecuteDataTable("WF_FindShift", empNo, dateStart, year, month, day);

        }
        public System.Data.DataRow GetSHiftData(double empNo, double dateStart, int year, int month, int day)
        {
            System.Data.DataRow row;

            try
            {
                System.Data.DataTable dt = FindShift(empNo, dateStart, year, month, day);
                if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
                {
                    // Only the first matching row's ShiftNo is used.
                    row = GetDataByShiftNo(Convert.ToInt16(dt.Rows[0]["ShiftNo"]));
                }
                else
                {
                    int? outArg1 = 0;
                    int? shiftNoArg = 0;

                    int? defaultShiftArg = 0;
                    WorkFlowsDatabase.Instance.Groups.Sp_MixFindShift(ref outArg1, empNo, dateStart, year, month, day,
                                                                      ref shiftNoArg, ref defaultShiftArg);
                    // The procedure reports through ref arguments. A shift number of 0 or null
                    // fails the comparison and gives a null row.
                    row = (shiftNoArg > 0) ? GetDataByShiftNo(Convert.ToInt16(shiftNoArg)) : null;
                }
            }
            catch
            {
                // Any exception in either path gives null, the same result as finding no shift.
                row = null;
            }
            return row;
        }
        #endregion
    }
}
