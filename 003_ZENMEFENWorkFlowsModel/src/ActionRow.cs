/*
 * Turns one database row into an action record by reading eight named columns through the BaseCls
 * helpers, so DBNull and empty text become 0, false or an empty string. The source can be a
 * DataRow or an IDataRecord, and the two constructors read the same columns the same way.
 */
using System.Data;

namespace ZENMEFEN.WorkFlows.Model
{
    public class ActionRow : BaseCls
    {
        public ActionRow()
        {
        }

        public ActionRow(DataRow dr)
        {
            // A null row leaves every property at its default: ActionId and LimitCount 0, all
            // flags false and Fdesc null rather than empty.
            if (dr == null)
                return;
            ActionId = CastInt(dr["ActionId"]);
            Fdesc = CastString(dr["Fdesc"]);
            IsPermission = CastBool(dr["IsPermission"]);
            IsShow = CastBool(dr["IsShow"]);
            RequestValidDays = CastInt(dr["RequestValidDays"]);
            LimitCount = CastInt(dr["LimitCount"]);
            PrintAccess = CastBool(dr["PrintAccess"]);
            NeedDesc = CastBool(dr["NeedDesc"]);
        }

        public ActionRow(IDataRecord dr)
        {
            if (dr == null)
                return;
            ActionId = CastInt(dr["ActionId"]);
            Fdesc = CastString(dr["Fdesc"]);
            IsPermission = CastBool(dr["IsPermission"]);
            IsShow = CastBool(dr["IsShow"]);
            RequestValidDays = CastInt(dr["RequestValidDays"]);
            LimitCount = CastInt(dr["LimitCount"]);
            PrintAccess = CastBool(dr["PrintAccess"]);
            NeedDesc = CastBool(dr["NeedDesc"]);
        }

        public int ActionId { get; set; }
        public string Fdesc { get; set; }
        public bool IsPermission { get; set; }
        public bool IsShow { get; set; }
        public int RequestValidDays { get; set; }
        public int LimitCount { get; set; }
        public bool PrintAccess { get; set; }
        public bool NeedDesc { get; set; }
    }
}
