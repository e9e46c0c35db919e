/*
 * Reads and updates the SECTIONS table, whose rows form a tree through the TMFather column and
 * also carry TFather, manager, substitute and parallel-approver columns. Most methods build one
 * query, either a stored procedure call or text with the numbers appended, and return the raw
 * DataTable, DataRow or scalar. Tree work runs two ways. GetManagerOfSection loads all sections
 * once and climbs upward in memory, keeping its result in two fields. The GetSubset methods walk
 * downward depth first, either in memory or with one query per section.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.Tools;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    public class Sections : BaseDAL
    {
        /// <summary>
        /// The manager's employee number found by the climb in GetEmpManager. GetManagerOfSection
        /// resets it before each walk and reads it afterwards.
        /// </summary>
        private double _mgrEmpNo;
        /// <summary>
        /// The section paired with _mgrEmpNo, which is copied back into the caller's ref secNo.
        /// </summary>
        private int _curSec;
        public Sections(WorkFlowsDatabase owner)
            : base(owner)
        {
        }

        #region -- Sections --
        public DataTable GetData()
        {
            return ExecuteDataTable("WF_SECTIONSGetData", (object[])null);

        }
        public DataTable GetDataForOrgChart()
        {
            // Titles are trimmed on both sides, and the LEFT JOIN keeps sections that have no
            // matching manager employee row.
            return ExecuteDataTable(CommandType.Text, "SELECT RTRIM(LTRIM(s.TITLE)) AS TITLE, s.SEC_NO, s.LOCAL_TEL, s.NEW_SEC, s.SELECTED,  \n       s.MODI_DATE, s.TFather, s.TMFather, s.EmpManager, s.SEmp_No, s.S_FDate, s.S_TDate,  \n       EMPLOYEE.NAME+' '+ EMPLOYEE.FAMILY AS FullName \nFROM   SECTIONS s LEFT OUTER JOIN EMPLOYEE ON  s.EmpManager = EMPLOYEE.EMP_NO");
        }
        public DataRow GetByEmpNo(double empNo)
        {
            // Finds the employee's own section through EMPLOYEE.SEC_NO, with the double appended
            // to the query as text.
            string cmdText = "SELECT s.* FROM SECTIONS s JOIN EMPLOYEE e ON e.SEC_NO = s.SEC_NO " +
                                          "WHERE e.EMP_NO=" + empNo;
            
            return ExecuteDataRow(CommandType.Text, cmdText);
        }
        public Int32 GetLimitOverTimeBySecNo(double secNo)
        {
            try
            {
                // Any failure, whether in the query or in converting its value, ends in 0, so 0
                // also means no limit could be read.
                string cmdText = "SELECT s.WF_LimitOverTime FROM SECTIONS s WHERE s.SEC_NO=" + secNo;

                var result = ExecuteScalar(System.Data.CommandType.Text, cmdText);

                if (result != null)
                    return Convert.ToInt32(result);
                else
                    return 0;
            }
            catch
            {
                return 0;
            }
        }
        public SectionsRow GetManagerNo(string empNo)
        {
            double parsedEmpNo;
            // A non-numeric empNo returns null before any query runs. Only this check uses the
            // parsed value; the original string is what goes into the query.
            if (!double.TryParse(empNo, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedEmpNo))
                return null;

            // AND binds tighter than OR. A row matches if it is the TFather parent of the
            // employee's section, or if it is that section itself and its manager is not the
            // employee. For a top section (TFather 0) that test becomes EmpManager <> 0.
            string cmdText = "SELECT top 1 * FROM SECTIONS AS s WHERE (SEC_NO =(SELECT TFather FROM SECTIONS AS s1 WHERE \n" +
                             "(SEC_NO =(SELECT SEC_NO FROM EMPLOYEE AS e WHERE (EMP_NO = " + empNo + "))))) OR \n" +
                             "(SEC_NO =(SELECT SEC_NO FROM EMPLOYEE AS e WHERE (EMP_NO = " + empNo + "))) AND  \n" +
                             "(EmpManager <> (CASE WHEN s.TFather <> 0 THEN " + empNo + " ELSE 0 END))";

            SectionsRow row = null;

            using (SqlDataReader dr = ExecuteReader(CommandType.Text, cmdText))
            {
                if (dr.Read())
                {
                    row = new SectionsRow();

                    row.Title = Convert.ToString(dr["TITLE"]);
                    // NULL numeric columns map to 0, and text columns map through Convert.ToString
                    // to empty strings. SELECTED and MODI_DATE are converted without a NULL check.
                    row.SecNo = Convert.ToDouble(dr["SEC_NO"] is DBNull || dr["SEC_NO"] == null ? 0 : dr["SEC_NO"]);
                    row.LocalTel = Convert.ToString(dr["LOCAL_TEL"]);
                    row.NewSec = Convert.ToDouble(dr["NEW_SEC"] is DBNull || dr["NEW_SEC"] == null ? 0 : dr["NEW_SEC"]);
                    row.Selected = Convert.ToBoolean(dr["SELECTED"]);
                    row.ModiDate = Convert.ToDateTime(dr["MODI_DATE"]);
                    row.Father = Convert.ToDouble(dr["TFather"] is DBNull || dr["TFather"] == null ? 0 : dr["TFather"]);
                    row.TmFather = Convert.ToDouble(dr["TMFather"] is DBNull || dr["TMFather"] == null ? 0 : dr["TMFather"]);
                    row.EmpManager = Convert.ToDouble(dr["EmpManager"] is DBNull || dr["EmpManager"] == null ? 0 : dr["EmpManager"]);
                    row.SEmpNo = Convert.ToDouble(dr["SEmp_No"] is DBNull || dr["SEmp_No"] == null ? 0 : dr["SEmp_No"]);
                    row.SfDate = Convert.ToString(dr["S_FDate"]);
                    row.StDate = Convert.ToString(dr["S_TDate"]);
                    row.Duty = Convert.ToInt32(dr["Duty"] is DBNull || dr["Duty"] == null ? 0 : dr["Duty"]);
                    row.Leave = Convert.ToInt32(dr["Leave"] is DBNull || dr["Leave"] == null ? 0 : dr["Leave"]);
                    row.LeaveOut = Convert.ToInt32(dr["LeaveOut"] is DBNull || dr["LeaveOut"] == null ? 0 : dr["LeaveOut"]);
                }
            }

            // Null when no section matched; only the first row read is mapped.
            return row;
        }
        /// <summary>
        /// Returns the first manager found on the climb from secNo and writes that manager's
        /// section back into secNo. For example, take section 5 managed by 100 with TMFather 3, and
        /// section 3 managed by 200. A call with empNo 100 and secNo 5 returns 200 and sets secNo
        /// to 3. An empty SECTIONS table returns empNo and leaves secNo unchanged.
        /// </summary>
        public double GetManagerOfSection(double empNo, ref int secNo)
        {
            // Loads every section once, so the climb needs no further queries.
            var dt = GetData();
            if (dt.Rows.Count > 0)
            {
                _mgrEmpNo = 0;
                _curSec = secNo;
                // The walk reports through the two fields rather than a return value, which is why
                // they are set just before it.
                GetEmpManager(dt, secNo, empNo);
                secNo = _curSec;
                return _mgrEmpNo;
            }
            else
            {
                return empNo;
            }
        }
        /// <summary>
        /// Climbs TMFather links from secNo. It stops at the first section whose EmpManager is
        /// positive and different from empNo. A section managed by empNo itself is recorded, and
        /// the climb goes on above it. The climb ends when the section is missing or EmpManager is
        /// null. Results go into fields that GetManagerOfSection resets first, so a walk that finds
        /// nothing gives manager 0 and the starting section.
        /// </summary>
        void GetEmpManager(DataTable dt, int secNo, double empNo)
        {
            var rows = dt.Select("SEC_NO=" + secNo);
            if (rows.Length != 0)
            {
                if (!(rows[0]["EmpManager"] is DBNull))
                {
                    var dr = rows[0];
                    if (Convert.ToDouble(dr["EmpManager"]) > 0 && Convert.ToDouble(dr["EmpManager"]) != empNo)
                    {
                        _mgrEmpNo = Convert.ToDouble(dr["EmpManager"]);
                        _curSec = secNo;
                        return;
                    }

                    // Reaching a section managed by empNo records it as a fallback. The climb then
                    // continues, because a manager other than empNo is preferred.
                    if (Convert.ToDouble(dr["EmpManager"]) == empNo)
                    {
                        _mgrEmpNo = Convert.ToDouble(dr["EmpManager"]);
                        _curSec = secNo;
                    }

                    // TMFather, passed through CastInt, gives the next section up. The recursion
                    // ends when no row has that SEC_NO.
                    GetEmpManager(dt, Tools.Tools.ExtensionMethods.CastInt(dr["TMFather"]), empNo);
                }
            }
        }

        public int Update(double secNo, double empManager, bool setManager, bool setConferment, Int32 limitOverTime)
        {
            return ExecuteNonQuery("WF_SECTIONS_Update", secNo, empManager, setManager, setConferment,limitOverTime);
        }

        public String GetSecByManager(double empManager)
        {
            DataTable dt = ExecuteDataTable(CommandType.Text, "SELECT s.SEC_NO FROM SECTIONS s WHERE s.EmpManager=" + empManager);

            // Joins the section numbers with " , ". For example, sections 12 and 15 give "12 ,
            // 15", and no sections give an empty string.
            String result = "";
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (i + 1 == dt.Rows.Count)
                    result += dt.Rows[i]["SEC_NO"].ToString();
                else
                    result += dt.Rows[i]["SEC_NO"] + " , ";
            }

            return result;
        }

        public DataTable GetSectionByManager(double empManager)
        {
            // SectionInfo is the section number, " - " and the title.
            return ExecuteDataTable(CommandType.Text, "SELECT *,LTRIM(s.SEC_NO)+' - '+s.TITLE SectionInfo FROM SECTIONS s WHERE s.EmpManager=" + empManager);
        }
        public DataTable GetManagerBySubstitute(double sEmpNo, int sTDate, int sFDate)
        {
            return ExecuteDataTable("WF_SectionsGetManagerBySubstitute", sEmpNo, sTDate, sFDate);
        }
        /// <summary>
        /// Gives an empty list when the procedure returns no rows. Each row is mapped as in
        /// GetManagerNo.
        /// </summary>
        public List<SectionsRow> SectionsGetManagerBySubstitute(double sEmpNo, int sTDate, int sFDate)
        {
            List<SectionsRow> sectionslist = new List<SectionsRow>();

            using (SqlDataReader dr = ExecuteReader("WF_SectionsGetManagerBySubstitute", sEmpNo, sTDate, sFDate))
            {
                if (dr.HasRows)
                {
                    while (dr.Read())
                    {
                        SectionsRow row = new SectionsRow();

                        row.Title = Convert.ToString(dr["TITLE"]);
                        row.SecNo = Convert.ToDouble(dr["SEC_NO"] is DBNull || dr["SEC_NO"] == null ? 0 : dr["SEC_NO"]);
                        row.LocalTel = Convert.ToString(dr["LOCAL_TEL"]);
                        row.NewSec = Convert.ToDouble(dr["NEW_SEC"] is DBNull || dr["NEW_SEC"] == null ? 0 : dr["NEW_SEC"]);
                        row.Selected = Convert.ToBoolean(dr["SELECTED"]);
                        row.ModiDate = Convert.ToDateTime(dr["MODI_DATE"]);
                        row.Father = Convert.ToDouble(dr["TFather"] is DBNull || dr["TFather"] == null ? 0 : dr["TFather"]);
                        row.TmFather = Convert.ToDouble(dr["TMFather"] is DBNull || dr["TMFather"] == null ? 0 : dr["TMFather"]);
                        row.EmpManager = Convert.ToDouble(dr["EmpManager"] is DBNull || dr["EmpManager"] == null ? 0 : dr["EmpManager"]);
                        row.SEmpNo = Convert.ToDouble(dr["SEmp_No"] is DBNull || dr["SEmp_No"] == null ? 0 : dr["SEmp_No"]);
                        row.SfDate = Convert.ToString(dr["S_FDate"]);
                        row.StDate = Convert.ToString(dr["S_TDate"]);
                        row.Duty = Convert.ToInt32(dr["Duty"] is DBNull || dr["Duty"] == null ? 0 : dr["Duty"]);
                        row.Leave = Convert.ToInt32(dr["Leave"] is DBNull || dr["Leave"] == null ? 0 : dr["Leave"]);
                        row.LeaveOut = Convert.ToInt32(dr["LeaveOut"] is DBNull || dr["LeaveOut"] == null ? 0 : dr["LeaveOut"]);

                        sectionslist.Add(row);
                    }
                }

                return sectionslist;
            }
        }
        public Int32 GetFreeSection()
        {
            // Counts sections whose TMFather names no existing section, that is, the roots of the
            // TMFather tree. COUNT always yields one row, so -1 comes only from an empty scalar
            // text.
            object result=
                ExecuteScalar(System.Data.CommandType.Text,
                "SELECT COUNT(1) FreeNode FROM SECTIONS s WHERE (SELECT COUNT(1) FROM SECTIONS s1 WHERE s1.SEC_NO=s.TMFather)<1");

            if (result.ToString() != "")
                return Convert.ToInt32(result);
            else
                return -1;
        }

        public DataTable GetManager()
        {
            var cmdText = "SELECT s.EmpManager,e.[NAME]+' '+ e.FAMILY FullName  FROM SECTIONS s  \n" +
                          "JOIN EMPLOYEE e ON s.EmpManager=e.EMP_NO WHERE s.EmpManager>0";

            return ExecuteDataTable(CommandType.Text, cmdText);
        }
        public DataTable GetSectionByWarden(double wardenEmpNo)
        {
            var cmdText = "";
            // A warden number of 0 lists every section; any other value lists only the sections
            // linked to that warden in WardenSection.
            if (wardenEmpNo == 0)
                cmdText = "SELECT DISTINCT s.TITLE,s.SEC_NO FROM SECTIONS s";
            else
                cmdText = "SELECT DISTINCT s.TITLE,s.SEC_NO FROM SECTIONS s JOIN WardenSection ws ON s.SEC_NO=ws.SecNo " +
                          "WHERE ws.WardenEmp_NO=" + wardenEmpNo;

            return ExecuteDataTable(CommandType.Text, cmdText);
        }

        public DataRow GetParentSectionManager(int secNo)
        {
            // Returns the whole row of the parent section, found through TFather rather than the
            // TMFather link the subtree methods follow.
            var cmdText =
                   "SELECT * FROM SECTIONS s " +
                    "WHERE s.SEC_NO=(SELECT s.TFather FROM SECTIONS s WHERE s.SEC_NO=" + secNo + ")";

            return ExecuteDataRow(CommandType.Text, cmdText);
        }

        /// <summary>
        /// Appends every descendant of secno depth first, adding each child and then its subtree
        /// before the next child. The inner join with EMPLOYEE drops children whose EmpManager has
        /// no employee row, together with their whole subtree. One query runs per visited section.
        /// </summary>
        private void GetSubsetSection(double secno, ref DataTable subsetSections)
        {
            var cmdText = "SELECT s.*,e.[NAME]+' '+e.FAMILY ManagerName FROM SECTIONS s " +
                          "JOIN EMPLOYEE e ON s.EmpManager=e.EMP_NO " +
                          "WHERE s.TMFather=" + secno;
            var dt = ExecuteDataTable(CommandType.Text, cmdText);
            foreach (DataRow dr in dt.Rows)
            {
                var newRow = subsetSections.NewRow();
                newRow["SEC_NO"] = dr["SEC_NO"];
                newRow["EmpManager"] = dr["EmpManager"];
                newRow["ManagerName"] = dr["ManagerName"].ToString();
                subsetSections.Rows.Add(newRow);

                GetSubsetSection(Convert.ToDouble(dr["SEC_NO"]), ref subsetSections);
            }
        }

        /// <summary>
        /// The result has only SEC_NO, EmpManager and ManagerName. The sections from
        /// WF_SectionsGetSubset come first, each followed by all its descendants. Manager 0 (an
        /// admin without an employee row) has none, so the table stays empty.
        /// </summary>
        public DataTable GetSubsetSection(double managerEmpno)
        {
            var dt = new DataTable();
            dt.Columns.Add("SEC_NO",typeof(double));
            dt.Columns.Add("EmpManager",typeof(double));
            dt.Columns.Add("ManagerName",typeof(string));

            // The procedure supplies the manager's top sections, and its rows must carry SEC_NO,
            // EmpManager and ManagerName.
            var childsections = GetSubsetbyManager(managerEmpno);
            if (childsections == null)
                return dt;
            foreach (DataRow dr in childsections.Rows)
            {
                var newRow = dt.NewRow();
                newRow["SEC_NO"] = dr["SEC_NO"];
                newRow["EmpManager"] = dr["EmpManager"];
                newRow["ManagerName"] = dr["ManagerName"].ToString();

                dt.Rows.Add(newRow);
                GetSubsetSection(Convert.ToDouble(dr["SEC_NO"]), ref dt);
            }

            return dt;
        }

        /// <summary>
        /// Joins the section numbers from GetSubsetSection into a list such as "12,15,20" for
        /// WF_EmployeeGetSubsetPerson. Returns null when the manager has no sections.
        /// </summary>
        public DataTable GetSubsetEmployee(double managerEmpno)
        {
            var dt = GetSubsetSection(managerEmpno);

            var secs = "";
            foreach (DataRow row in dt.Rows)
            {
                secs += row["SEC_NO"] + ",";
            }

            if (String.IsNullOrEmpty(secs))
                return null;

            // Drops the trailing comma the loop leaves.
            secs = secs.Remove(secs.Length - 1);

            var empDt = ExecuteDataTable("WF_EmployeeGetSubsetPerson", managerEmpno, secs);
            return empDt;
        }

        public DataTable GetSubsetbyManager(double managerEmpno)
        {
            // Manager 0 returns null with no query, and GetSubsetSection checks for that null.
            if (managerEmpno == 0)
            {
                return null;
            }

            return ExecuteDataTable("WF_SectionsGetSubset", managerEmpno);
        }

        /// <summary>
        /// Gives section secNo followed by all its TMFather descendants, depth first, from a single
        /// query. With an unknown secNo, Select returns an empty array and the [0] index throws.
        /// </summary>
        public DataTable GetSubset(double secNo)
        {
            var dt = ExecuteDataTable(CommandType.Text, "SELECT s.* FROM SECTIONS s");
            // Clone copies only the columns, so the result starts empty before the root row is
            // imported.
            var tmpDt = dt.Clone();
            tmpDt.ImportRow(dt.Select("SEC_NO=" + secNo)[0]);
            GetSubset(secNo, dt, ref tmpDt);
            return tmpDt;
        }

        /// <summary>
        /// Works on the in-memory table only. Reassigning secNo changes just this call's local
        /// copy.
        /// </summary>
        static void GetSubset(double secNo, DataTable dtSections, ref DataTable dtSubset)
        {
            var rows = dtSections.Select("TMFather=" + secNo);
            foreach (DataRow dr in rows)
            {
                dtSubset.ImportRow(dr);
                secNo = Convert.ToDouble(dr["SEC_NO"]);
                GetSubset(secNo, dtSections, ref dtSubset);
            }
        }


        public int UpdateParallelApprove(int? wfParallelApproveEmpNo, int secNo, DateTime parallelApproveStartDate)
        {
            // A null approver writes SQL NULL. The date is written as yyyy-MM-dd text formatted
            // with ciEN, so only the day part is stored.
            string cmdText = "UPDATE Sections SET WF_ParallelApproveEmp_No = " + (wfParallelApproveEmpNo.HasValue ? wfParallelApproveEmpNo.Value.ToString() : "NULL") + "," +
                              "WF_ParallelApproveStartDate= '" + parallelApproveStartDate.ToString("yyyy-MM-dd", ciEN) + "' " +
                              string.Format("WHERE Sec_No={0}", secNo);

            return ExecuteNonQuery(CommandType.Text, cmdText);

        }

        public DataTable GetParallelApprove()
        {
            // Lists only sections with a parallel approver, joined to that employee for the full
            // name. WF_ParallelApproveStartDateFa is the start date passed through dbo.ShamsyDate.
            return ExecuteDataTable(CommandType.Text, "SELECT s.*,e.[Name]+' '+e.Family FullName,dbo.ShamsyDate(s.WF_ParallelApproveStartDate) WF_ParallelApproveStartDateFa  \n" +
                                                      "FROM Sections s \n" +
                                                      "JOIN Employee e ON e.Emp_No = s.WF_ParallelApproveEmp_No \n" +
                                                      "WHERE s.WF_ParallelApproveEmp_No IS NOT NULL");
        }

        public int SetSubstitute(int substituteId)
        {
            // Copies one Substitute record onto every section managed by its ManagerEmpNo, with
            // the dates passed through dbo.ShamsyDate. NULL fields fall back to 0 or empty text.
            // If no record has that SubstituteID, @Emp_No stays NULL, EmpManager=NULL matches no
            // rows, and nothing changes.
            string cmdText = "DECLARE @Emp_No FLOAT,@SEmp_No FLOAT,@S_FDate VARCHAR(10),@S_TDate VARCHAR(10) \n" +
                             "SELECT @Emp_No=s.ManagerEmpNo,@SEmp_No=s.SubstituteEmpNo,@S_FDate=dbo.ShamsyDate(s.StartDate),@S_TDate=dbo.ShamsyDate(s.EndDate)  \n" +
                             string.Format("  FROM Substitute AS s WHERE s.SubstituteID={0} \n", substituteId) +
                             " \n" +
                             "UPDATE SECTIONS \n" +
                             "SET  \n" +
                             "	SEmp_No = ISNULL(@SEmp_No,0), \n" +
                             "	S_FDate = ISNULL( @S_FDate,''), \n" +
                             "	S_TDate = ISNULL(@S_TDate,'')  \n" +
                             "WHERE EmpManager=@Emp_No \n";
            return ExecuteNonQuery(CommandType.Text, cmdText);
        }
        #endregion
    }
}
