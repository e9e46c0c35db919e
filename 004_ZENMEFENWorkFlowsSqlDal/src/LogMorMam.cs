using ZENMEFEN.Tools;
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    /// <summary>
    /// Writes leave request entries to the log table.
    /// </summary>
    public class LogMorMam : BaseDAL
    {
        public LogMorMam(WorkFlowsDatabase owner)
            : base(owner)
        {
        }

        /// <summary>
        /// ثبت موارد مجوز در جدول دخترنامه روزشمار
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="currentEmpNo">در 102 شماره کارمندی کاربر جاری باید ذخیره شود</param>
        /// <returns></returns>
        public long Insert(DataRow dr, double currentEmpNo)
        {
            // Employee number, user id, Requested, Typ and the zero IncTyp pass through
            // ConvertXorToString before storage; Babat and the dates do not.
            string empNo = UtilitiesTools.ConvertXorToString(dr["EMP_No"].ToString());
            string userId = UtilitiesTools.ConvertXorToString(currentEmpNo.ToString());
            double isuDate = 0;
            // A null or DBNull issue date is stored as 0.
            if (!(dr["ISU_DATE"] is DBNull) && dr["ISU_DATE"] != null)
                isuDate = Math.Round(Convert.ToDouble(dr["ISU_DATE"]), 0);//باید گرد شود چون اعشاری به جدول لاگ ذخیره می شود
            double sDate = Math.Round(Convert.ToDouble(dr["S_DATE"]), 0);//باید گرد شود چون اعشاری به جدول لاگ ذخیره می شود
            double eDate = Math.Round(Convert.ToDouble(dr["E_DATE"]), 0);//باید گرد شود چون اعشاری به جدول لاگ ذخیره می شود

            string requested = UtilitiesTools.ConvertXorToString(dr["Requested"].ToString());
            string typ = UtilitiesTools.ConvertXorToString(dr["TYP"].ToString());
            // IncTyp is always zero for rows logged from a DataRow.
            string incTyp = UtilitiesTools.ConvertXorToString(0.ToString());
            string babat = dr["Babat"].ToString();
            long refNumber = Convert.ToInt64(dr["RefNumber"]);

            // isuDate is passed twice, in the third and sixth positions.
            object res = ExecuteScalar("WF_LogMor_MamInsert", empNo, userId,
                                          isuDate, sDate, eDate, isuDate,
                                          requested, typ, incTyp, babat,
                                          refNumber);

            // A null scalar result gives 0.
            if (res == null) return 0;
            return Convert.ToInt64(res);
        }

        /// <summary>
        /// The caller supplies userId, and it is stored without ConvertXorToString, unlike in the
        /// DataRow overload.
        /// </summary>
        public long Insert(string empNo, double isuDate, double sDate, double eDate,
                           string requested, string typ, string incTyp, string babat,
                           long refNumber, string userId)
        {
            empNo = UtilitiesTools.ConvertXorToString(empNo);
            requested = UtilitiesTools.ConvertXorToString(requested);
            typ = UtilitiesTools.ConvertXorToString(typ);
            incTyp = UtilitiesTools.ConvertXorToString(incTyp);

            object res = ExecuteScalar("WF_LogMor_MamInsert", empNo, userId,
                                       isuDate, sDate, eDate, isuDate,
                                       requested, typ, incTyp, babat,
                                       refNumber);
            if (res == null) return 0;
            return Convert.ToInt64(res);
        }
    }
}
