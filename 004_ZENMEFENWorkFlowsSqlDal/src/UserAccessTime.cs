/*
 * Stores 24 hour flags in WFUserAccessTime for each access time group and day number, and reads
 * them back. Select returns the stored rows when any exist. Otherwise it falls back to
 * SelectVirtual, a built default week in which every hour is allowed, and reports which case
 * happened through IsExist. Whole rows are written through stored procedures, and a single hour
 * column through a text UPDATE.
 */
using ZENMEFEN.Tools;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    public class UserAccessTime:BaseDAL
    {
        public UserAccessTime( WorkFlowsDatabase Owner )
            : base( Owner )
        {

        }

        /// <summary>
        /// Sends the group, the day and the flags H1 to H24, in that order, to
        /// WFUserAccessTime_Insert. The first value the procedure returns is converted to int, and
        /// a null result becomes 0.
        /// </summary>
        public int Insert(int AccessTimeGroupID, byte DayNo, bool H1, bool H2, bool H3, bool H4, bool H5, bool H6, bool H7, bool H8, bool H9, bool H10, bool H11, bool H12, bool H13, bool H14, bool H15, bool H16, bool H17, bool H18, bool H19, bool H20, bool H21, bool H22, bool H23, bool H24)
        {
            return Convert.ToInt32(ExecuteScalar("WFUserAccessTime_Insert", AccessTimeGroupID, DayNo, H1, H2, H3, H4, H5, H6, H7, H8, H9, H10, H11, H12, H13, H14, H15, H16, H17, H18,H19, H20, H21, H22, H23, H24));
        }

        public DataTable Select(int If_AccessTimeGroupID, out bool IsExist)
        {
            DataTable dt = ExecuteDataTable("WFUserAccessTime_Select", If_AccessTimeGroupID);
            // A null table, a null row collection and an empty one all count as "not stored", so a
            // group with no saved schedule still yields a full table.
            if (dt != null && dt.Rows!=null  &&  dt.Rows.Count > 0)
            {
                IsExist = true;
                return dt;
            }
            else
            {
                IsExist = false;
                // These default rows are not saved; IsExist false tells the caller that the group
                // has no stored rows yet.
                return SelectVirtual(If_AccessTimeGroupID);
            }
        }

        public long Update(int AccessTimeGroupID, byte DayNo, string Hour, bool HourValue)
        {
            // The hour name is written into the SQL as a column name, so only H1 through H24 pass,
            // in any letter case. Anything else, such as "H0", "H25" or null, returns 0 without
            // touching the database.
            if (Hour == null || !Regex.IsMatch(Hour, "^H([1-9]|1[0-9]|2[0-4])$", RegexOptions.IgnoreCase))
                return 0;

            // The flag is written as 0 or 1 through Convert.ToByte, so true becomes "1". The
            // result is the count of changed rows, which is 0 when the group and day have no row.
            return ExecuteNonQuery(CommandType.Text, "UPDATE WFUserAccessTime SET " + Hour + " = " + Convert.ToByte(HourValue).ToString() + " WHERE  AccessTimeGroupID =" + AccessTimeGroupID.ToString() + "  AND DayNo = " + DayNo.ToString());
        }

        public int Update(int If_AccessTimeGroupID, byte If_DayNo, bool H1, bool H2, bool H3, bool H4, bool H5, bool H6, bool H7, bool H8, bool H9, bool H10, bool H11, bool H12, bool H13, bool H14, bool H15, bool H16, bool H17, bool H18, bool H19, bool H20, bool H21, bool H22, bool H23, bool H24)
        {
            // Uses the same parameter order as Insert; the group and day pick the row to change.
            return ExecuteNonQuery("WFUserAccessTime_Update", If_AccessTimeGroupID, If_DayNo, H1, H2, H3, H4, H5, H6, H7, H8, H9, H10, H11, H12, H13, H14, H15, H16, H17, H18, H19, H20, H21, H22, H23, H24);
        }

        /// <summary>
        /// Builds the same column names and types that the stored rows carry, so callers can read
        /// both tables the same way.
        /// </summary>
        public DataTable SelectVirtual(int AccessTimeGroupID)
        {
            #region

            DataTable dt = new DataTable();
            dt.Columns.Add("AccessTimeGroupID", typeof(int));

            dt.Columns.Add("DayNo", typeof(byte));

            dt.Columns.Add("H1", typeof(bool));

            dt.Columns.Add("H2", typeof(bool));

            dt.Columns.Add("H3", typeof(bool));

            dt.Columns.Add("H4", typeof(bool));

            dt.Columns.Add("H5", typeof(bool));

            dt.Columns.Add("H6", typeof(bool));

            dt.Columns.Add("H7", typeof(bool));

            dt.Columns.Add("H8", typeof(bool));

            dt.Columns.Add("H9", typeof(bool));

            dt.Columns.Add("H10", typeof(bool));

            dt.Columns.Add("H11", typeof(bool));

            dt.Columns.Add("H12", typeof(bool));

            dt.Columns.Add("H13", typeof(bool));

            dt.Columns.Add("H14", typeof(bool));

            dt.Columns.Add("H15", typeof(bool));

            dt.Columns.Add("H16", typeof(bool));

            dt.Columns.Add("H17", typeof(bool));

            dt.Columns.Add("H18", typeof(bool));

            dt.Columns.Add("H19", typeof(bool));

            dt.Columns.Add("H20", typeof(bool));

            dt.Columns.Add("H21", typeof(bool));

            dt.Columns.Add("H22", typeof(bool));

            dt.Columns.Add("H23", typeof(bool));

            dt.Columns.Add("H24", typeof(bool));


            // Adds seven rows, DayNo 1 to 7, with all 24 hours set to true; the byte counter stops
            // after 7 because the test is i < 8.
            for (byte i = 1; i < 8; i++)
            {
                DataRow dr = dt.NewRow();

                dr["AccessTimeGroupID"] = AccessTimeGroupID;
                dr["DayNo"] = i;
                dr["H1"] = true;
                dr["H2"] = true;
                dr["H3"] = true;
                dr["H4"] = true;
                dr["H5"] = true;
                dr["H6"] = true;
                dr["H7"] = true;
                dr["H8"] = true;
                dr["H9"] = true;
                dr["H10"] = true;
                dr["H11"] = true;
                dr["H12"] = true;
                dr["H13"] = true;
                dr["H14"] = true;
                dr["H15"] = true;
                dr["H16"] = true;
                dr["H17"] = true;
                dr["H18"] = true;
                dr["H19"] = true;
                dr["H20"] = true;
                dr["H21"] = true;
                dr["H22"] = true;
                dr["H23"] = true;
                dr["H24"] = true;

                dt.Rows.Add(dr);
            }
            #endregion

            return dt;
        }
    }
}
