/*
 * Reads and writes employee records in a SQL Server database for the workflow application, through
 * the ExecuteDataTable, ExecuteDataRow, ExecuteScalar, ExecuteNonQuery and ExecuteReader helpers
 * inherited from BaseDAL. Some methods call named stored procedures with an object array of
 * arguments. Others build T-SQL text, mostly by string concatenation and in one method with a
 * SqlParameter. The four login lookups each read at most one row and map it column by column into
 * a UserActiveRow, returning null when nothing matches. UpdateUserData, ChangeLogin and the two
 * password lookups pass the plain password through UtilitiesTools.EncryptPassword with the user
 * code and 12 before the database sees it, so stored and looked-up values are produced the same
 * way.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    /// <summary>
    /// Data-access class for the EMPLOYEE table and the WF_GetEmployee_VI view. It declares no
    /// fields, so each call stands alone and the methods can be called in any order.
    /// </summary>
    public class Employee : BaseDAL
    {
        #region " Constrator of Class "
        /// <summary>
        /// Passes the owning WorkFlowsDatabase to the BaseDAL constructor; nothing else is set up
        /// here.
        /// </summary>
        public Employee(WorkFlowsDatabase owner)
                : base(owner)
        {

        }
        #endregion
        #region " Public Methods "

        public DataTable GetData()
        {
            // Returns whatever the WF_EMPLOYEEGetData procedure yields; this code applies no
            // filter of its own.
            return ExecuteDataTable("WF_EMPLOYEEGetData");
        }

        public DataRow GetDataByEmpNo(Double empNo)
        {
            // Looks up a single employee by EMP_NO through WF_EMPLOYEEGetDataByEmpNO and returns
            // the row that ExecuteDataRow produces for it.
            return ExecuteDataRow("WF_EMPLOYEEGetDataByEmpNO", new object[] { empNo });
        }

        public DataTable GetPersonelData(long? empNo, string name, string family, string sectionTitle)
        {
            // Starts empty, and each supplied criterion appends one AND clause. A null empNo
            // together with null or empty strings leaves only the base active-employee conditions,
            // so every active employee comes back.
            string filter = string.Empty;
            if (empNo.HasValue)
            {
                // STR turns the number into right-justified text and LTRIM strips the padding, so
                // the value matches as a substring of either EMP_NO or PERS_NO. For example, empNo
                // 12 matches 12, 120 and 312 in either column.
                filter += string.Format(" AND (LTRIM(STR(e.EMP_NO)) LIKE '%{0}%' OR LTRIM(STR(e.PERS_NO)) LIKE '%{1}%') \n", empNo, empNo);
            }
            if (!string.IsNullOrEmpty(name))
            {
                // Single quotes are doubled so that text such as a'b becomes a''b inside the
                // N'...' literal. The N prefix keeps the comparison in Unicode, and the same
                // pattern is used for family and section title.
                filter += " AND e.[NAME] LIKE N'%" + name.Replace("'", "''") + "%' \n";
            }
            if (!string.IsNullOrEmpty(family))
            {
                filter += " AND e.FAMILY LIKE N'%" + family.Replace("'", "''") + "%' \n";
            }
            if (!string.IsNullOrEmpty(sectionTitle))
            {
                filter += " AND s.TITLE LIKE N'%" + sectionTitle.Replace("'", "''") + "%' \n";
            }

            // The base WHERE keeps only rows with IsCut 0 and SYS_ACTIVE 1. The LEFT JOIN keeps
            // employees with no matching section, in which case SECTIONS is null. StrEMP_NO
            // repeats EMP_NO under a second column name. Each filter clause ends with a newline
            // and is inserted before ORDER BY.
            string query = "SELECT   e.EMP_NO, \n       e.PERS_NO, \n       e.[NAME], \n       e.FAMILY, \n       e.EMP_NO                     StrEMP_NO, \n       s.TITLE                      SECTIONS, \n       e.SEC_NO, \n       e.SEX, \n       e.WFUserName, \n       e.WFUserPass \nFROM   EMPLOYEE e \n       LEFT OUTER JOIN SECTIONS  AS s \n            ON  s.SEC_NO = e.SEC_NO \nWHERE  e.IsCut = 0 \n       AND e.SYS_ACTIVE = 1 \n" + filter + "ORDER BY \n       EMP_NO";

            return ExecuteDataTable(CommandType.Text, query);
        }

        public DataTable GetManagersData()
        {
            // Runs the WF_EMPLOYEEGetManagersData procedure with no arguments.
            return ExecuteDataTable("WF_EMPLOYEEGetManagersData");
        }

        public bool ExistUserNameAndPassword(Double EMP_NO)
        {
            // EMP_NO is written straight into the text. COUNT(1) always returns one row, so the
            // scalar is the number of matching rows for that employee.
            string query = string.Format("SELECT Count(1) cnt \nFROM   EMPLOYEE e \nWHERE  e.EMP_NO = {0} \n       AND ( \n               e.WFUserName IS NOT NULL \n               OR e.WFUserName <> '' \n               OR e.WFUserPass IS NOT NULL \n               OR e.WFUserPass <> '' \n           )", EMP_NO);
            object obj = ExecuteScalar(CommandType.Text, query);
            // Returns true only when the scalar is non-null and the count is above zero.
            return ((obj != null) && (Convert.ToInt32(obj) > 0));
        }

        public DataTable GetUnSelect(double managerEmpNo, int operationsId)
        {
            // Passes the manager's EMP_NO and the operation id, in that order, to
            // WF_EMPLOYEEGetUnSelect.
            return ExecuteDataTable("WF_EMPLOYEEGetUnSelect", new object[] { managerEmpNo, operationsId });
        }

        public bool CheckValidUserCode(string userCode, double empNo)
        {
            // Counts other employees (EMP_NO different from empNo) that already use userCode as
            // WFUserName, so an employee's own current code does not count against them. A null
            // userCode is compared as an empty string, and quotes are doubled.
            object RowsCount = ExecuteScalar(CommandType.Text, String.Format("SELECT COUNT(1) Cnt FROM EMPLOYEE e WHERE e.WFUserName='{0}' AND EMP_NO<>{1}", (userCode ?? string.Empty).Replace("'", "''"), empNo));
            // Valid only when the count is exactly zero; a null scalar also yields false.
            return RowsCount != null && Convert.ToUInt32(RowsCount) == 0;
        }

        public DataTable GetUnWarden()
        {
            // Rows with a NULL IsWarden are treated like 0 and listed here. Rows with 1 go to
            // GetWarden instead.
            return ExecuteDataTable(CommandType.Text,
                "SELECT * FROM WF_GetEmployee_VI wgev WHERE wgev.IsWarden IS NULL OR wgev.IsWarden=0");
        }

        public DataTable GetWarden()
        {
            return ExecuteDataTable(CommandType.Text,
                "SELECT * FROM WF_GetEmployee_VI wgev WHERE wgev.IsWarden=1");
        }

        /// <summary>
        /// Builds a fixed seven-column table, so any other view columns are dropped. If the view
        /// returns no rows, the result is an empty table that still has this schema.
        /// </summary>
        public DataTable GetEmployee_VI()
        {


            DataTable resultTable = new DataTable();
            resultTable.Columns.Add("EMP_NO", typeof(Double));
            resultTable.Columns.Add("SEC_NO", typeof(Double));
            resultTable.Columns.Add("FullName", typeof(String));
            resultTable.Columns.Add("NAME", typeof(String));
            resultTable.Columns.Add("FAMILY", typeof(String));
            resultTable.Columns.Add("IS_KARMAND", typeof(String));
            resultTable.Columns.Add("TITLE", typeof(String));
            // The reader sits in a using block so it is disposed after the loop. Rows are added in
            // the view's FullName order.
            using (SqlDataReader dtRead = ExecuteReader(CommandType.Text, "SELECT * FROM WF_GetEmployee_VI ORDER BY FullName"))
            {
                if (dtRead.HasRows)
                {
                    while (dtRead.Read())
                    {
                        DataRow newRow = resultTable.NewRow();
                        // EMP_NO and SEC_NO are assigned as strings into Double columns, and the
                        // DataTable converts them on assignment.
                        newRow["EMP_NO"] = dtRead["EMP_NO"].ToString();
                        newRow["FullName"] = dtRead["FullName"];
                        newRow["NAME"] = dtRead["NAME"];
                        newRow["FAMILY"] = dtRead["FAMILY"];
                        newRow["SEC_NO"] = dtRead["SEC_NO"].ToString();
                        newRow["IS_KARMAND"] = dtRead["IS_KARMAND"];
                        newRow["TITLE"] = dtRead["TITLE"];

                        resultTable.Rows.Add(newRow);
                    }
                }
            }
            return resultTable;
        }

        public DataTable GetUnPrintViewer()
        {
            // NULL IsPrintViewer counts as 0 here, mirroring GetUnWarden. Rows with 1 go to
            // GetPrintViewer.
            return ExecuteDataTable(CommandType.Text,
                @"SELECT * FROM WF_GetEmployee_VI wgev WHERE wgev.IsPrintViewer IS NULL OR wgev.IsPrintViewer=0");
        }

        public DataTable GetPrintViewer()
        {
            return ExecuteDataTable(CommandType.Text,
                @"SELECT * FROM WF_GetEmployee_VI wgev WHERE wgev.IsPrintViewer=1");
        }
        public DataTable BySupervisor(bool isSupervisor)
        {
            // Passes the flag to WF_EmployeeBySupervisor and returns its rows unchanged.
            return ExecuteDataTable("WF_EmployeeBySupervisor", new object[] { isSupervisor });
        }
        public DataTable ByEmpMngr(double empMngr)
        {
            // The only query here that binds its value through a SqlParameter. It returns the view
            // rows whose EmpMngr equals the given number.
            return ExecuteDataTable(CommandType.Text,
                @"SELECT * FROM WF_GetEmployee_VI wgev WHERE wgev.EmpMngr = @EmpMngr ORDER BY wgev.EmpMngr DESC", new SqlParameter("@EmpMngr", empMngr));
        }
        public DataTable GetEmpMngr()
        {
            // The first SELECT adds a pseudo-row with EMP_NO 0, empty NAME and FAMILY, and a fixed
            // FullName label. The second lists every employee who appears as another employee's
            // EmpMngr, with FullName built as FAMILY - NAME - EMP_NO, for example F - N - 1024.
            // UNION removes duplicates, and ordering by FAMILY puts the empty-family pseudo-row
            // first.
            return ExecuteDataTable(CommandType.Text,
                @"SELECT * FROM (SELECT 0 EMP_NO,'' [NAME],'' FAMILY,'همه' FullName UNION SELECT e.EMP_NO,e.[NAME],e.FAMILY, 
e.FAMILY+' - '+e.[NAME]+' - '+LTRIM(str(e.EMP_NO)) FullName FROM EMPLOYEE e WHERE e.EMP_NO IN  
(SELECT e1.EmpMngr FROM EMPLOYEE e1 WHERE e1.EmpMngr IS NOT NULL))dt ORDER BY dt.FAMILY");
        }

        public DataTable GetDataForSignature()
        {
            // Keeps only employees with IsCut 0 and an END_DATE not earlier than the server's
            // current time, and includes SignatureImg for display or editing.
            return ExecuteDataTable(CommandType.Text,
                @"SELECT e.EMP_NO, e.NAME, e.FAMILY,e.SignatureImg FROM EMPLOYEE e WHERE e.IsCut=0 AND e.END_DATE>=GETDATE() ORDER BY e.EMP_NO");
        }

        public UserActiveRow GetDataByEmpNoForLogin(double empNo)
        {
            // Stays null unless the procedure returns a row, so callers must check for null.
            UserActiveRow empRow = null;
            using (SqlDataReader dtRead = ExecuteReader("WF_EMPLOYEEGetDataByEmpNoForLogin", new object[] { empNo }))
            {
                // Only the first row is read; any further rows are ignored.
                if (dtRead.Read())
                {
                    empRow = new UserActiveRow();
                    empRow.Section = Convert.ToString(dtRead["TITLE"]);
                    // Guarded columns fall back to 0 or false when DBNull. Supervisor, Manager,
                    // IsConferment, Substitute, IsEmpMngr, IS_UNIQ, IsParallelApprove and
                    // IsParallelSectionKartabl are converted directly, so they must be non-null
                    // because Convert.ToBoolean throws InvalidCastException on DBNull.
                    empRow.EmpNo = Convert.ToDouble(dtRead["EMP_NO"] is DBNull || dtRead["EMP_NO"] == null ? 0 : dtRead["EMP_NO"]);
                    empRow.SecNo = Convert.ToInt32(dtRead["SEC_NO"] is DBNull || dtRead["SEC_NO"] == null ? 0 : dtRead["SEC_NO"]);
                    empRow.IsSupervisor = Convert.ToBoolean(dtRead["Supervisor"]);
                    empRow.IsManager = Convert.ToBoolean(dtRead["Manager"]);
                    empRow.IsConferment = Convert.ToBoolean(dtRead["IsConferment"]);
                    empRow.IsSubstitute = Convert.ToBoolean(dtRead["Substitute"]);
                    empRow.IsEmpMngr = Convert.ToBoolean(dtRead["IsEmpMngr"]);
                    empRow.Name = Convert.ToString(dtRead["NAME"]);
                    empRow.Family = Convert.ToString(dtRead["FAMILY"]);
                    empRow.GrpNo = Convert.ToInt16(dtRead["GRP_NO"] is DBNull || dtRead["GRP_NO"] == null ? 0 : dtRead["GRP_NO"]);
                    // A missing END_DATE becomes the current local time at the moment of reading,
                    // not a fixed value.
                    empRow.EndDate = dtRead["END_DATE"] is DBNull || dtRead["END_DATE"] == null ? DateTime.Now : Convert.ToDateTime(dtRead["END_DATE"]);
                    empRow.IsUniq = Convert.ToBoolean(dtRead["IS_UNIQ"]);
                    empRow.IsWarden = Convert.ToBoolean(dtRead["IsWarden"] is DBNull || dtRead["IsWarden"] == null ? false : dtRead["IsWarden"]);
                    empRow.WardenDayCount = Convert.ToInt32(dtRead["WardenDayCount"] is DBNull || dtRead["WardenDayCount"] == null ? 0 : dtRead["WardenDayCount"]);
                    empRow.WardenJustInShift = Convert.ToBoolean(dtRead["WardenJustInShift"] is DBNull || dtRead["WardenJustInShift"] == null ? false : dtRead["WardenJustInShift"]);
                    empRow.WardenIsShowRequest = Convert.ToBoolean(dtRead["WardenIsShowRequest"] is DBNull || dtRead["WardenJustInShift"] == null ? false : dtRead["WardenIsShowRequest"]);
                    empRow.WardenIsShowReview = Convert.ToBoolean(dtRead["WardenIsShowReview"] is DBNull || dtRead["WardenIsShowReview"] == null ? false : dtRead["WardenIsShowReview"]);
                    // A DBNull image becomes null; otherwise the value is cast to byte[], so the
                    // column must hold binary data.
                    empRow.EmpImg = dtRead["Img"] is DBNull ? null : (byte[])dtRead["Img"];
                    empRow.IsPrintViewer = Convert.ToBoolean(dtRead["IsPrintViewer"] is DBNull || dtRead["IsPrintViewer"] == null ? false : dtRead["IsPrintViewer"]);
                    empRow.IsParallelApprove = Convert.ToBoolean(dtRead["IsParallelApprove"]);
                    empRow.SysActive = Convert.ToBoolean(dtRead["SYS_ACTIVE"] is DBNull || dtRead["SYS_ACTIVE"] == null ? false : dtRead["SYS_ACTIVE"]);
                    empRow.IsCut = Convert.ToBoolean(dtRead["IsCut"] is DBNull || dtRead["IsCut"] == null ? false : dtRead["IsCut"]);
                    empRow.IsParallelSectionKartabl = Convert.ToBoolean(dtRead["IsParallelSectionKartabl"]);
                }
            }
            return empRow;
        }

        public UserActiveRow GetByIdAndPassword(string WFUserName, string WFUserPass)
        {
            // The procedure receives the user name and the transformed password. The stored
            // WFUserPass must therefore have been produced by the same EncryptPassword call with
            // that user name and 12, as UpdateUserData and ChangeLogin do.
            WFUserPass = UtilitiesTools.EncryptPassword(WFUserPass, WFUserName, 12);
            UserActiveRow empRow = null;
            // Field mapping is the same as in GetDataByEmpNoForLogin. Any change to UserActiveRow
            // columns has to be repeated in all four login readers.
            using (SqlDataReader dtRead = ExecuteReader("WF_EMPLOYEEGetDataByIdAndPassword", new object[] { WFUserName, WFUserPass }))
            {
                if (dtRead.Read())
                {
                    empRow = new UserActiveRow();
                    empRow.Section = Convert.ToString(dtRead["TITLE"]);
                    empRow.EmpNo = Convert.ToDouble(dtRead["EMP_NO"] is DBNull || dtRead["EMP_NO"] == null ? 0 : dtRead["EMP_NO"]);
                    empRow.SecNo = Convert.ToInt32(dtRead["SEC_NO"] is DBNull || dtRead["SEC_NO"] == null ? 0 : dtRead["SEC_NO"]);
                    empRow.IsSupervisor = Convert.ToBoolean(dtRead["Supervisor"]);
                    empRow.IsManager = Convert.ToBoolean(dtRead["Manager"]);
                    empRow.IsConferment = Convert.ToBoolean(dtRead["IsConferment"]);
                    empRow.IsSubstitute = Convert.ToBoolean(dtRead["Substitute"]);
                    empRow.IsEmpMngr = Convert.ToBoolean(dtRead["IsEmpMngr"]);
                    empRow.Name = Convert.ToString(dtRead["NAME"]);
                    empRow.Family = Convert.ToString(dtRead["FAMILY"]);
                    empRow.GrpNo = Convert.ToInt16(dtRead["GRP_NO"] is DBNull || dtRead["GRP_NO"] == null ? 0 : dtRead["GRP_NO"]);
                    empRow.EndDate = dtRead["END_DATE"] is DBNull || dtRead["END_DATE"] == null ? DateTime.Now : Convert.ToDateTime(dtRead["END_DATE"]);
                    empRow.IsUniq = Convert.ToBoolean(dtRead["IS_UNIQ"]);
                    empRow.IsWarden = Convert.ToBoolean(dtRead["IsWarden"] is DBNull || dtRead["IsWarden"] == null ? false : dtRead["IsWarden"]);
                    empRow.WardenDayCount = Convert.ToInt32(dtRead["WardenDayCount"] is DBNull || dtRead["WardenDayCount"] == null ? 0 : dtRead["WardenDayCount"]);
                    empRow.WardenJustInShift = Convert.ToBoolean(dtRead["WardenJustInShift"] is DBNull || dtRead["WardenJustInShift"] == null ? false : dtRead["WardenJustInShift"]);
                    empRow.WardenIsShowRequest = Convert.ToBoolean(dtRead["WardenIsShowRequest"] is DBNull || dtRead["WardenJustInShift"] == null ? false : dtRead["WardenIsShowRequest"]);
                    empRow.WardenIsShowReview = Convert.ToBoolean(dtRead["WardenIsShowReview"] is DBNull || dtRead["WardenIsShowReview"] == null ? false : dtRead["WardenIsShowReview"]);
                    empRow.EmpImg = dtRead["Img"] is DBNull ? null : (byte[])dtRead["Img"];
                    empRow.IsParallelApprove = Convert.ToBoolean(dtRead["IsParallelApprove"]);
                    empRow.IsPrintViewer = Convert.ToBoolean(dtRead["IsPrintViewer"] is DBNull || dtRead["IsPrintViewer"] == null ? false : dtRead["IsPrintViewer"]);
                    empRow.SysActive = Convert.ToBoolean(dtRead["SYS_ACTIVE"] is DBNull || dtRead["SYS_ACTIVE"] == null ? false : dtRead["SYS_ACTIVE"]);
                    empRow.IsCut = Convert.ToBoolean(dtRead["IsCut"] is DBNull || dtRead["IsCut"] == null ? false : dtRead["IsCut"]);
                    empRow.IsParallelSectionKartabl = Convert.ToBoolean(dtRead["IsParallelSectionKartabl"]);
                }
            }
            return empRow;
        }

        public UserActiveRow GetPwkaraUsers(string usersId, string usersPassword)
        {
            // The password is transformed with usersId exactly as in GetByIdAndPassword before it
            // is sent to WF_GetZaltavelUsers.
            usersPassword = UtilitiesTools.EncryptPassword(usersPassword, usersId, 12);
            UserActiveRow empRow = null;
            using (SqlDataReader dtRead = ExecuteReader("WF_GetZaltavelUsers", new object[] { usersId, usersPassword }))
            {
                if (dtRead.Read())
                {
                    // Unlike the other three readers, this one does not assign IsConferment, so
                    // that property keeps whatever value UserActiveRow gives it by default.
                    empRow = new UserActiveRow
                                 {
                                     Section = Convert.ToString(dtRead["TITLE"]),
                                     EmpNo =
                                         Convert.ToDouble(dtRead["EMP_NO"] is DBNull || dtRead["EMP_NO"] == null
                                                              ? 0
                                                              : dtRead["EMP_NO"]),
                                     SecNo =
                                         Convert.ToInt32(dtRead["SEC_NO"] is DBNull || dtRead["SEC_NO"] == null
                                                             ? 0
                                                             : dtRead["SEC_NO"]),
                                     IsSupervisor = Convert.ToBoolean(dtRead["Supervisor"]),
                                     IsManager = Convert.ToBoolean(dtRead["Manager"]),
                                     IsSubstitute = Convert.ToBoolean(dtRead["Substitute"]),
                                     IsEmpMngr = Convert.ToBoolean(dtRead["IsEmpMngr"]),
                                     Name = Convert.ToString(dtRead["NAME"]),
                                     Family = Convert.ToString(dtRead["FAMILY"]),
                                     GrpNo =
                                         Convert.ToInt16(dtRead["GRP_NO"] is DBNull || dtRead["GRP_NO"] == null
                                                             ? 0
                                                             : dtRead["GRP_NO"]),
                                     EndDate = dtRead["END_DATE"] is DBNull || dtRead["END_DATE"] == null
                                                   ? DateTime.Now
                                                   : Convert.ToDateTime(dtRead["END_DATE"]),
                                     IsUniq = Convert.ToBoolean(dtRead["IS_UNIQ"]),
                                     IsWarden =
                                         Convert.ToBoolean(dtRead["IsWarden"] is DBNull || dtRead["IsWarden"] == null
                                                               ? false
                                                               : dtRead["IsWarden"]),
                                     WardenDayCount =
                                         Convert.ToInt32(dtRead["WardenDayCount"] is DBNull ||
                                                         dtRead["WardenDayCount"] == null
                                                             ? 0
                                                             : dtRead["WardenDayCount"]),
                                     WardenJustInShift =
                                         Convert.ToBoolean(dtRead["WardenJustInShift"] is DBNull ||
                                                           dtRead["WardenJustInShift"] == null
                                                               ? false
                                                               : dtRead["WardenJustInShift"]),
                                     WardenIsShowRequest =
                                         Convert.ToBoolean(dtRead["WardenIsShowRequest"] is DBNull ||
                                                           dtRead["WardenJustInShift"] == null
                                                               ? false
                                                               : dtRead["WardenIsShowRequest"]),
                                     WardenIsShowReview =
                                         Convert.ToBoolean(dtRead["WardenIsShowReview"] is DBNull ||
                                                           dtRead["WardenIsShowReview"] == null
                                                               ? false
                                                               : dtRead["WardenIsShowReview"]),
                                     EmpImg = dtRead["Img"] is DBNull ? null : (byte[])dtRead["Img"],
                                     IsParallelApprove = Convert.ToBoolean(dtRead["IsParallelApprove"]),
                                     IsPrintViewer =
                                         Convert.ToBoolean(dtRead["IsPrintViewer"] is DBNull ||
                                                           dtRead["IsPrintViewer"] == null
                                                               ? false
                                                               : dtRead["IsPrintViewer"]),
                                     SysActive =
                                         Convert.ToBoolean(dtRead["SYS_ACTIVE"] is DBNull ||
                                                           dtRead["SYS_ACTIVE"] == null
                                                               ? false
                                                               : dtRead["SYS_ACTIVE"]),
                                     IsCut =
                                         Convert.ToBoolean(dtRead["IsCut"] is DBNull || dtRead["IsCut"] == null
                                                               ? false
                                                               : dtRead["IsCut"]),
                                     IsParallelSectionKartabl =
                                         Convert.ToBoolean(dtRead["IsParallelSectionKartabl"])
                                 };
                }
            }
            // Returns null when the procedure finds no matching user.
            return empRow;
        }

        public UserActiveRow GetByNationalId(string nationalId)
        {
            UserActiveRow empRow = null;
            // The national id is passed as given, with no password step, so a match depends on the
            // id alone.
            using (SqlDataReader dtRead = ExecuteReader("WF_EMPLOYEEGetDataByNationalIDForLogin", new object[] { nationalId }))
            {
                if (dtRead.Read())
                {
                    empRow = new UserActiveRow();
                    empRow.Section = Convert.ToString(dtRead["TITLE"]);
                    empRow.EmpNo = Convert.ToDouble(dtRead["EMP_NO"] is DBNull || dtRead["EMP_NO"] == null ? 0 : dtRead["EMP_NO"]);
                    empRow.SecNo = Convert.ToInt32(dtRead["SEC_NO"] is DBNull || dtRead["SEC_NO"] == null ? 0 : dtRead["SEC_NO"]);
                    empRow.IsSupervisor = Convert.ToBoolean(dtRead["Supervisor"]);
                    empRow.IsManager = Convert.ToBoolean(dtRead["Manager"]);
                    empRow.IsConferment = Convert.ToBoolean(dtRead["IsConferment"]);
                    empRow.IsSubstitute = Convert.ToBoolean(dtRead["Substitute"]);
                    empRow.IsEmpMngr = Convert.ToBoolean(dtRead["IsEmpMngr"]);
                    empRow.Name = Convert.ToString(dtRead["NAME"]);
                    empRow.Family = Convert.ToString(dtRead["FAMILY"]);
                    empRow.GrpNo = Convert.ToInt16(dtRead["GRP_NO"] is DBNull || dtRead["GRP_NO"] == null ? 0 : dtRead["GRP_NO"]);
                    empRow.EndDate = dtRead["END_DATE"] is DBNull || dtRead["END_DATE"] == null ? DateTime.Now : Convert.ToDateTime(dtRead["END_DATE"]);
                    empRow.IsUniq = Convert.ToBoolean(dtRead["IS_UNIQ"]);
                    empRow.IsWarden = Convert.ToBoolean(dtRead["IsWarden"] is DBNull || dtRead["IsWarden"] == null ? false : dtRead["IsWarden"]);
                    empRow.WardenDayCount = Convert.ToInt32(dtRead["WardenDayCount"] is DBNull || dtRead["WardenDayCount"] == null ? 0 : dtRead["WardenDayCount"]);
                    empRow.WardenJustInShift = Convert.ToBoolean(dtRead["WardenJustInShift"] is DBNull || dtRead["WardenJustInShift"] == null ? false : dtRead["WardenJustInShift"]);
                    empRow.WardenIsShowRequest = Convert.ToBoolean(dtRead["WardenIsShowRequest"] is DBNull || dtRead["WardenJustInShift"] == null ? false : dtRead["WardenIsShowRequest"]);
                    empRow.WardenIsShowReview = Convert.ToBoolean(dtRead["WardenIsShowReview"] is DBNull || dtRead["WardenIsShowReview"] == null ? false : dtRead["WardenIsShowReview"]);
                    empRow.EmpImg = dtRead["Img"] is DBNull ? null : (byte[])dtRead["Img"];
                    empRow.IsParallelApprove = Convert.ToBoolean(dtRead["IsParallelApprove"]);
                    empRow.IsPrintViewer = Convert.ToBoolean(dtRead["IsPrintViewer"] is DBNull || dtRead["IsPrintViewer"] == null ? false : dtRead["IsPrintViewer"]);
                    empRow.SysActive = Convert.ToBoolean(dtRead["SYS_ACTIVE"] is DBNull || dtRead["SYS_ACTIVE"] == null ? false : dtRead["SYS_ACTIVE"]);
                    empRow.IsCut = Convert.ToBoolean(dtRead["IsCut"] is DBNull || dtRead["IsCut"] == null ? false : dtRead["IsCut"]);
                    empRow.IsParallelSectionKartabl = Convert.ToBoolean(dtRead["IsParallelSectionKartabl"]);
                }
            }
            return empRow;
        }

        public DataTable GetAccessManager(double empNo, int actionId)
        {
            // Passes the employee number and action id, in that order, to WF_GetAccessManager.
            return ExecuteDataTable("WF_GetAccessManager", new object[] { empNo, actionId });
        }

        public int UpdateSignatureImg(double empNo, Byte[] signatureImg)
        {
            // Sends the image bytes with the employee number and returns the count that
            // ExecuteNonQuery reports.
            return ExecuteNonQuery("WF_UpdateSignatureImg", new object[] { empNo, signatureImg });
        }

        public int UpdateUserData(Double empNo)
        {
            // Invariant culture keeps the number free of group separators, so empNo 1024 gives
            // user code "1024".
            string userCode = empNo.ToString(CultureInfo.InvariantCulture);
            // The password is EncryptPassword("1024", "1024", 12) for that example, which is what
            // GetByIdAndPassword will produce when the user logs in with 1024 and 1024.
            string pass = UtilitiesTools.EncryptPassword(empNo.ToString(CultureInfo.InvariantCulture), empNo.ToString(CultureInfo.InvariantCulture), 12);
            return ExecuteNonQuery("WF_EMPLOYEEUpdateEmployeeUserData", new object[] { empNo, userCode, pass });
        }

        public int UpdateUserData(double empNo, double persNo)
        {
            // Same scheme as the other overload, but keyed by persNo. For empNo 7 and persNo 3051,
            // row 7 gets user code "3051" and a password derived from "3051".
            string userCode = persNo.ToString(CultureInfo.InvariantCulture);
            string pass = UtilitiesTools.EncryptPassword(persNo.ToString(CultureInfo.InvariantCulture), persNo.ToString(CultureInfo.InvariantCulture), 12);
            return ExecuteNonQuery("WF_EMPLOYEEUpdateEmployeeUserData", new object[] { empNo, userCode, pass });
        }

        public int RemoveUsernameAndPassword()
        {
            // Has no WHERE clause, so it clears the credentials of every employee row.
            return ExecuteNonQuery(CommandType.Text, "UPDATE EMPLOYEE SET WFUserName = NULL,WFUserPass = NULL");
        }

        public int SetAllPasword()
        {
            // Runs WF_EMPLOYEESetPasword with no arguments; this code does not apply any password
            // transformation.
            return ExecuteNonQuery("WF_EMPLOYEESetPasword");
        }

        public bool ChangeLogin(double empNo, string userCode, string pass)
        {
            // The new password is transformed with the new user code, so a later
            // GetByIdAndPassword must be given that same user code.
            pass = UtilitiesTools.EncryptPassword(pass, userCode, 12);
            // Any non-negative affected-row count counts as success; a result of -1 yields false.
            return (ExecuteNonQuery("WF_EMPLOYEE_ChangeLogin", new object[] { empNo, userCode, pass }) >= 0);
        }

        public int SetIskarmand(double ifEmpNo, short isKarmand)
        {
            // Writes the short isKarmand value for the employee given by ifEmpNo through
            // WF_EMPLOYEE_SetISKARMAND.
            return ExecuteNonQuery("WF_EMPLOYEE_SetISKARMAND", new object[] { ifEmpNo, isKarmand });
        }

        public int SetSEmp(double empNo, double sEmpNo, string sFDate, string sTDate)
        {
            // The two dates are passed as strings exactly as supplied; no parsing or validation
            // happens here.
            return ExecuteNonQuery("WF_EMPLOYEESetSEmp", new object[] { empNo, sEmpNo, sFDate, sTDate });
        }

        public int SetWarden(double ifEmpNo, bool isWarden)
        {
            // Convert.ToByte turns true into 1 and false into 0, which is concatenated into the
            // SET clause.
            return ExecuteNonQuery(CommandType.Text, @"UPDATE EMPLOYEE SET IsWarden = " + Convert.ToByte(isWarden) + @" WHERE EMP_NO=" + ifEmpNo);
        }

        public int SetPrintViewer(double ifEmpNo, bool isPrintViewer)
        {
            // Uses the same 1/0 encoding as SetWarden, applied to the IsPrintViewer column.
            return ExecuteNonQuery(CommandType.Text,
                @"UPDATE EMPLOYEE SET IsPrintViewer = " + Convert.ToByte(isPrintViewer) + @" WHERE EMP_NO=" + ifEmpNo);
        }

        public int UpdateEmpMngr(double? empMngr, double empNo, int leave, int leaveOut, int duty)
        {
            // Leave, leaveOut or duty values below 1 are written as SQL null. For example, leave 0
            // and duty 3 give LEAVE = null and DUTY = 3. A null empMngr clears EmpMngr.
            return ExecuteNonQuery(CommandType.Text,
                @"UPDATE EMPLOYEE SET EmpMngr=" + (empMngr.HasValue ? empMngr.ToString() : "null") +
                ",LEAVE = " + (leave < 1 ? "null" : leave.ToString(CultureInfo.InvariantCulture)) +
                ",LeaveOut = " + (leaveOut < 1 ? "null" : leaveOut.ToString(CultureInfo.InvariantCulture)) +
                ",DUTY = " + (duty < 1 ? "null" : duty.ToString(CultureInfo.InvariantCulture)) +
                @" WHERE EMP_NO=" + empNo);
        }

        public int UpdateAllEmpMngr(double? empMngr, bool isReset, int leave, int leaveOut, int duty)
        {
            // A reset, or a null empMngr, writes EmpMngr as null.
            string query = @"UPDATE EMPLOYEE SET EmpMngr=" + (isReset || !empMngr.HasValue ? "null" : empMngr.ToString());
            if (isReset)
            {
                // A reset nulls all three limits regardless of the leave, leaveOut and duty
                // arguments.
                query += @",LEAVE = null,LeaveOut = null,DUTY = null";
            }
            else
            {
                // Without a reset, the three values are written as given. Unlike UpdateEmpMngr,
                // values below 1 are not turned into null.
                query += @",LEAVE = " + leave.ToString() +
                         @",LeaveOut = " + leaveOut.ToString() +
                         @",DUTY = " + duty.ToString();
            }
            // Only rows whose EmpMngr is NULL or already equals empMngr are touched, so employees
            // assigned to another manager keep their settings. For example, empMngr 500 updates
            // rows where EmpMngr is NULL or 500. Under the default ANSI_NULLS setting, the = null
            // form matches nothing, so a null empMngr reaches only the NULL rows.
            query += "\n WHERE EMP_NO IN (SELECT e.EMP_NO FROM EMPLOYEE e  WHERE e.EmpMngr IS NULL OR e.EmpMngr=" + (empMngr.HasValue ? empMngr.ToString() : "null") + " )";
            return ExecuteNonQuery(CommandType.Text, query);
        }



        public int Update_AccessTimeGroupID(int? accessTimeGroupId, double empNo)
        {
            // A null group id clears AccessTimeGroupID for the one employee instead of writing a
            // value.
            if (!accessTimeGroupId.HasValue)
            {
                return ExecuteNonQuery(CommandType.Text,
                    "UPDATE EMPLOYEE SET AccessTimeGroupID =null WHERE EMP_NO=" + empNo);
            }
            return ExecuteNonQuery(CommandType.Text,
                "UPDATE EMPLOYEE SET AccessTimeGroupID =" + accessTimeGroupId + " WHERE EMP_NO=" + empNo);
        }

        public int Update_AccessTimeGroupID(int? accessTimeGroupId)
        {
            // Without an employee number there is no WHERE clause, so every employee row gets the
            // same group id, or null.
            if (!accessTimeGroupId.HasValue)
            {
                return ExecuteNonQuery(CommandType.Text,
                    "UPDATE EMPLOYEE SET AccessTimeGroupID =null");
            }
            return ExecuteNonQuery(CommandType.Text, "UPDATE EMPLOYEE SET AccessTimeGroupID =" + accessTimeGroupId);
        }

        public DataTable SelectByAccessTimeGroupId(int accessTimeGroupId, bool free)
        {
            string query;

            // When free is true, active employees outside the group are listed, including those
            // with no group at all. When free is false, the else branch lists only the group's
            // members.
            if (free)
            {
                // Both queries keep IsCut 0 and an END_DATE not earlier than now. The inner JOIN
                // on SECTIONS drops employees without a matching section, and GroupName is null
                // for those with no group.
                query =
                    @"SELECT e.EMP_NO,e.[NAME],e.FAMILY,e.SEC_NO,s.TITLE,wtg.GroupName 
  FROM EMPLOYEE e 
JOIN SECTIONS s ON  s.SEC_NO = e.SEC_NO 
LEFT JOIN WFAccessTimeGroup wtg ON e.AccessTimeGroupID=wtg.AccessTimeGroupID 
WHERE  (e.IsCut = 0) AND (e.END_DATE >= GETDATE()) AND (e.AccessTimeGroupID IS NULL OR e.AccessTimeGroupID <> " + accessTimeGroupId + ")";
            }
            else
            {
                query =
                    @"SELECT e.EMP_NO,e.[NAME],e.FAMILY,e.SEC_NO,s.TITLE,wtg.GroupName 
  FROM EMPLOYEE e 
JOIN SECTIONS s ON  s.SEC_NO = e.SEC_NO 
LEFT JOIN WFAccessTimeGroup wtg ON e.AccessTimeGroupID=wtg.AccessTimeGroupID 
WHERE  (e.IsCut = 0) AND (e.END_DATE >= GETDATE()) AND e.AccessTimeGroupID = " + accessTimeGroupId;
            }
            return ExecuteDataTable(CommandType.Text, query);
        }

        /// <summary>
        /// Sets KVCurrentMonth to 0 for the employee when the range sDate to eDate overlaps the
        /// current pay period; otherwise it changes nothing. sDate and eDate must be OLE Automation
        /// date numbers, because they are compared with ToOADate values.
        /// </summary>
        internal void UpdateKVCurrentMonth(double empNo, double sDate, double eDate)
        {
            // The period start day is read through WorkFlowsDatabase.Instance rather than through
            // the owner passed to this object.
            ParmfileRow parmfileRow = WorkFlowsDatabase.Instance.Parmfile.GetDataRow();


            DateTime now = DateTime.Now;

            DateTime startDate, endDate;
            // The period runs from StartDay of one month to the day before StartDay of the next.
            // Whether today's day is below StartDay decides which month the period starts in.
            if (ShDate.DayOf(now) < parmfileRow.StartDay)
            {
                // With StartDay 21 and today on day 10 of month 5, the period is 04/21 to 05/20 of
                // the current ShDate year.
                startDate = ShDate.StrToDate(UtilitiesTools.ConvertToFourDigitNumber(ShDate.YearOf(now).ToString(CultureInfo.InvariantCulture)) + "/" +
                    UtilitiesTools.ConvertToTowDigitNumber(ShDate.MonthOf(now) - 1) + "/" +
                    UtilitiesTools.ConvertToTowDigitNumber(parmfileRow.StartDay));

                endDate = ShDate.StrToDate(UtilitiesTools.ConvertToFourDigitNumber((ShDate.YearOf(now)).ToString(CultureInfo.InvariantCulture)) + "/" +
                    UtilitiesTools.ConvertToTowDigitNumber(ShDate.MonthOf(now)) + "/" +
                    UtilitiesTools.ConvertToTowDigitNumber(parmfileRow.StartDay)).AddDays(-1);
            }
            else
            {
                // With StartDay 21 and today on day 25 of month 5, the period is 05/21 to 06/20.
                startDate = ShDate.StrToDate(UtilitiesTools.ConvertToFourDigitNumber(ShDate.YearOf(now).ToString(CultureInfo.InvariantCulture)) + "/" +
                    UtilitiesTools.ConvertToTowDigitNumber(ShDate.MonthOf(now)) + "/" +
                    UtilitiesTools.ConvertToTowDigitNumber(parmfileRow.StartDay));

                endDate = ShDate.StrToDate(UtilitiesTools.ConvertToFourDigitNumber(ShDate.YearOf(now).ToString(CultureInfo.InvariantCulture)) + "/" +
                    UtilitiesTools.ConvertToTowDigitNumber((ShDate.MonthOf(now) + 1)) + "/" +
                    UtilitiesTools.ConvertToTowDigitNumber(parmfileRow.StartDay)).AddDays(-1);
            }



            // The later of the two starts minus the earlier of the two ends is at most zero
            // exactly when the ranges share a day. For a period of 45000 to 45029, sDate 45020 and
            // eDate 45040 give 45020 minus 45029, which is -9, so they overlap. An sDate of 45030
            // gives 1, so they do not.
            double isOverlap =
                    Math.Max(startDate.ToOADate(), sDate) -
                    Math.Min(endDate.ToOADate(), eDate);
            // A value of exactly 0, where the ranges touch at a single point, still counts as
            // overlapping and triggers the update.
            if (isOverlap <= 0)
            {
                ExecuteNonQuery(CommandType.Text, "UPDATE EMPLOYEE SET KVCurrentMonth = 0 WHERE EMP_NO=" + empNo);
            }
        }

        #endregion

    }
}
