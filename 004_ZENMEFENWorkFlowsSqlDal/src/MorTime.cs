/*
 * Queries an employee's working time and shift holidays over a date range through stored
 * procedures, passing through the Shamsi date and leap-year flag.
 */
using System;
using System.Data;
using ZENMEFEN.Tools;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    /// <summary>
    /// ساعت کاری فرد در بازه زمانی درخواست
    /// </summary>
    public class MorTime : BaseDAL
    {
        #region Ctor
        public MorTime(WorkFlowsDatabase owner)
            : base(owner)
        { }

        #endregion
        /// <summary>
        /// Returns SumMorTime and sets grp_no from the row; a missing row or an empty SumMorTime
        /// sets both to -1.
        /// </summary>
        public int GetMorTime(double empNo, double dateS, double dateE, string shamsiDate, bool isKabise, ref short grp_no)
        {
            var foo = ExecuteDataRow("MorTime", empNo, dateS, dateE, shamsiDate, isKabise);
            if ((foo != null) && foo["SumMorTime"].ToString() != "")
            {
                grp_no = Convert.ToInt16(foo["Grp_No"]);
                return Convert.ToInt32(foo["SumMorTime"]);
            }
            else
            {
                grp_no = -1;
                return -1;
            }
        }

        public DataTable GetShiftIsHoliday(double empNo, double dateS, double dateE, string shamsiDate, bool isKabise)
        {
            // The Shamsi date has its separators removed here, while GetMorTime passes it
            // unchanged.
            return ExecuteDataTable("WF_GetShiftIsHoliday", empNo, dateS, dateE, shamsiDate.RemoveDateSeparator(), isKabise);
        }

    }
}
