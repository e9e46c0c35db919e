/*
 * Reads thirteen named columns from a DataRow or a SqlDataReader into typed properties that
 * combine request data, card data and an employee's name and section. Both constructors read the
 * columns identically through the BaseCls helpers, so DBNull becomes 0, false or null.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace ZENMEFEN.WorkFlows.Model
{
    public class ParallelApproveRow : BaseCls
    {
        /// <summary>
        /// dr must not be null. There is no parameterless constructor, so every instance comes from
        /// a row.
        /// </summary>
        public ParallelApproveRow(DataRow dr)
        {
            this.CardNo = CastInt(dr["CardNo"]);
            this.SecNo = CastInt(dr["SecNo"]);
            this.EmpNo = CastDouble(dr["EmpNo"]);
            this.RequestId = CastInt(dr["RequestID"]);
            this.FullName = dr["FullName"].ToString();
            this.Section = dr["Section"].ToString();
            this.RequestDuration = CastInt(dr["RequestDuration"]);
            // FromDate and ChangeDate stay null for DBNull or empty text instead of taking
            // DateTime.MinValue. Any other value must convert through Convert.ToDateTime.
            this.FromDate = CastDateTimeNullable(dr["FromDate"]);
            this.IsApprove = CastBool(dr["IsApprove"]);
            // Column names differ from property names here: IS_DAY feeds IsDaily, TITLE feeds
            // CardTitle and CARD_TYPE feeds CardType. Renaming a column means editing both
            // constructors.
            this.IsDaily = CastBool(dr["IS_DAY"]);
            this.CardTitle = dr["TITLE"].ToString();
            this.CardType = CastInt(dr["CARD_TYPE"]);
            this.ChangeDate = CastDateTimeNullable(dr["ChangeDate"]);
        }

        public ParallelApproveRow(SqlDataReader dr)
        {
            this.CardNo = CastInt(dr["CardNo"]);
            this.SecNo = CastInt(dr["SecNo"]);
            this.EmpNo = CastDouble(dr["EmpNo"]);
            this.RequestId = CastInt(dr["RequestID"]);
            this.FullName = dr["FullName"].ToString();
            this.Section = dr["Section"].ToString();
            this.RequestDuration = CastInt(dr["RequestDuration"]);
            this.FromDate = CastDateTimeNullable(dr["FromDate"]);
            this.IsApprove = CastBool(dr["IsApprove"]);
            this.IsDaily = CastBool(dr["IS_DAY"]);
            this.CardTitle = dr["TITLE"].ToString();
            this.CardType = CastInt(dr["CARD_TYPE"]);
            this.ChangeDate = CastDateTimeNullable(dr["ChangeDate"]);
        }

        public int CardNo { get; set; }
        public int SecNo { get; set; }
        public double EmpNo { get; set; }
        public int RequestId { get; set; }
        public string FullName { get; set; }
        public string Section { get; set; }
        public DateTime? FromDate { get; set; }
        public int RequestDuration { get; set; }
        public bool IsApprove { get; set; }
        public string CardTitle { get; set; }
        public bool IsDaily { get; set; }
        public int CardType { get; set; }
        public DateTime? ChangeDate { get; set; }
    }
}
