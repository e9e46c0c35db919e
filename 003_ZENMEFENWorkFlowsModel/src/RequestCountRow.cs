/*
 * Carries seven request counters read from a DataRow or an IOrderedDictionary, with IsHaveError
 * showing whether they came from a source. Each counter maps DBNull or null to 0 and otherwise
 * goes through Convert.ToInt32, so text such as "12" becomes 12 and non-numeric text throws.
 */
using System.Collections.Specialized;
using System.Data;
using System.Data.Common;

namespace ZENMEFEN.WorkFlows.Model
{
    public class RequestCountRow : BaseRow
    {
        /// <summary>
        /// The parameterless constructor leaves every count at 0 and sets IsHaveError to true,
        /// which marks an instance that holds no figures read from a source.
        /// </summary>
        public RequestCountRow()
        {
            IsHaveError = true;
        }

        public RequestCountRow(IOrderedDictionary dr)
        {
            // Unlike BaseCls.CastInt, an empty string is not mapped to 0 here and makes
            // Convert.ToInt32 throw. A dictionary that returns null for a missing key, as
            // OrderedDictionary does, yields 0 for that counter.
            this.RequestCount = System.Convert.ToInt32(dr["RequestCount"] is System.DBNull || dr["RequestCount"] == null ? 0 : dr["RequestCount"]);
            this.ApproveCount = System.Convert.ToInt32(dr["ApproveCount"] is System.DBNull || dr["ApproveCount"] == null ? 0 : dr["ApproveCount"]);
            this.RejectCount = System.Convert.ToInt32(dr["RejectCount"] is System.DBNull || dr["RejectCount"] == null ? 0 : dr["RejectCount"]);
            this.CancelCount = System.Convert.ToInt32(dr["CancelCount"] is System.DBNull || dr["CancelCount"] == null ? 0 : dr["CancelCount"]);
            this.ExpireCount = System.Convert.ToInt32(dr["ExpireCount"] is System.DBNull || dr["ExpireCount"] == null ? 0 : dr["ExpireCount"]);
            this.MoveUpCount = System.Convert.ToInt32(dr["MoveUpCount"] is System.DBNull || dr["MoveUpCount"] == null ? 0 : dr["MoveUpCount"]);
            this.ReviewCount = System.Convert.ToInt32(dr["ReviewCount"] is System.DBNull || dr["ReviewCount"] == null ? 0 : dr["ReviewCount"]);
            // This is reached only after all seven conversions succeed; if one throws, the
            // constructor fails and no instance is produced.
            IsHaveError = false;
        }

        public RequestCountRow(DataRow dr)
        {
            // For a DataRow the null test never matches, because empty cells come back as DBNull
            // and a missing column name throws.
            this.RequestCount = System.Convert.ToInt32(dr["RequestCount"] is System.DBNull || dr["RequestCount"] == null ? 0 : dr["RequestCount"]);
            this.ApproveCount = System.Convert.ToInt32(dr["ApproveCount"] is System.DBNull || dr["ApproveCount"] == null ? 0 : dr["ApproveCount"]);
            this.RejectCount = System.Convert.ToInt32(dr["RejectCount"] is System.DBNull || dr["RejectCount"] == null ? 0 : dr["RejectCount"]);
            this.CancelCount = System.Convert.ToInt32(dr["CancelCount"] is System.DBNull || dr["CancelCount"] == null ? 0 : dr["CancelCount"]);
            this.ExpireCount = System.Convert.ToInt32(dr["ExpireCount"] is System.DBNull || dr["ExpireCount"] == null ? 0 : dr["ExpireCount"]);
            this.MoveUpCount = System.Convert.ToInt32(dr["MoveUpCount"] is System.DBNull || dr["MoveUpCount"] == null ? 0 : dr["MoveUpCount"]);
            this.ReviewCount = System.Convert.ToInt32(dr["ReviewCount"] is System.DBNull || dr["ReviewCount"] == null ? 0 : dr["ReviewCount"]);
            IsHaveError = false;
        }

        public int ApproveCount { get; set; }
        public int RejectCount { get; set; }
        public int RequestCount { get; set; }
        public int CancelCount { get; set; }
        public int ExpireCount { get; set; }
        public int MoveUpCount { get; set; }
        public int ReviewCount { get; set; }
        public bool IsHaveError { get; set; }
    }
}
