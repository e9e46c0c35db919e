/*
 * Reads, writes and processes workflow requests in the Requests table and applies approved ones to
 * the attendance tables. The list readers build a DataTable with a fixed schema and copy each
 * reader row into it. Along the way they format dates and hours, derive an approval state, and
 * pass duration, requested time and title to GetDuration before adding the row. Insert and Update
 * check the card limit, the allowed start-date window and the approving manager, then run a named
 * command. SaveToPwKara checks the approver's limits through CheckAccess, then revokes or applies
 * the request by card type and operation, and records the outcome with AcceptRequest. Many helpers
 * catch every exception and return 0, null or zero counts instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using ZENMEFEN.Tools;
using ZENMEFEN.Tools.Tools;
using ZENMEFEN.WorkFlows.Model;
using ZENMEFEN.WorkFlows;

namespace ZENMEFEN.WorkFlows.SqlDal
{
   /// <summary>
   /// Every database call goes through the Execute* helpers inherited from BaseDAL. Calls that
   /// reach other tables (employees, sections, cards, attendance data) go through
   /// WorkFlowsDatabase.Instance, including calls back into its own Requests member rather than
   /// this instance.
   /// </summary>
   public  class Requests : BaseDAL
    {
       public Requests(WorkFlowsDatabase owner) : base(owner) { }

       /// <summary>
       /// Returns the affected-row count from WF_RequestsDelete. Any exception becomes 0, so a
       /// caller cannot tell a failed call from an id that matched no row.
       /// </summary>
       public int Delete(int requestsId)
       {
           try
           {
               int result = base.ExecuteNonQuery("WF_RequestsDelete",
                                                 requestsId);
               return result;
           }
           catch
           {
               return 0;

           }
       }

       /// <summary>
       /// Returns the table exactly as WF_RequestsGetDataByDate produces it. Unlike the readers
       /// below, it does no date formatting, no approval labelling and no GetDuration pass.
       /// </summary>
       public DataTable GetDataByDate(double empNo, DateTime startDate)
       {
           return base.ExecuteDataTable("WF_RequestsGetDataByDate", empNo, startDate);
       }

       /// <summary>
       /// Builds one formatted row per request of the given employee. Date columns hold display
       /// text rather than DateTime, IsApproved is computed here rather than read, and Duration,
       /// Requested_Time and TITLE hold whatever GetDuration leaves in them.
       /// </summary>
       public DataTable GetDataByEmployeeNumber(double empNo)
       {
           // Each name added here must match a name assigned below, because assigning to a column
           // the table lacks throws. StartHour is a string column because it receives formatted
           // time text, while EndHour stays an int copied straight from the reader.
           DataTable dt = new DataTable();
           dt.Columns.Add("ApprovalByManagerEmp_No", typeof(double));
           dt.Columns.Add("ApprovalDate", typeof(string));
           dt.Columns.Add("Duration", typeof(string));
           dt.Columns.Add("EMP_NO", typeof(double));
           dt.Columns.Add("EndDate", typeof(string));
           dt.Columns.Add("EndHour", typeof(int));
           dt.Columns.Add("IsFinalApproved", typeof(bool));
           dt.Columns.Add("IsApproved", typeof(string));
           dt.Columns.Add("OperationsID", typeof(int));
           dt.Columns.Add("RequestsID", typeof(int));
           dt.Columns.Add("StartDate", typeof(string));
           dt.Columns.Add("StartHour", typeof(string));
           dt.Columns.Add("SubmittedByEmployeeID", typeof(double));
           dt.Columns.Add("SubmittedDate", typeof(string));
           dt.Columns.Add("Type", typeof(short));
           dt.Columns.Add("EmployeeName", typeof(string));
           dt.Columns.Add("Description", typeof(string));
           dt.Columns.Add("TITLE", typeof(string));
           dt.Columns.Add("ReviewsCount", typeof(int));
           dt.Columns.Add("ApprovalName", typeof(string));
           dt.Columns.Add("CurEmp_NO", typeof(double));
           dt.Columns.Add("Requested_Time", typeof(string));
           dt.Columns.Add("ManagerName", typeof(string));
           dt.Columns.Add("AcceptCode", typeof(short));

           // The reader is disposed when the using block ends. If the command returns no rows, the
           // method still returns the empty table with its full schema, never null.
           using (SqlDataReader reader = this.ExecuteReader("WF_RequestsGetDataByEmployeeNumber", empNo))
           {
               if (reader.HasRows)
               {
                   while (reader.Read())
                   {
                       DataRow row = dt.NewRow();
                       row["ApprovalByManagerEmp_No"] = reader["ApprovalByManagerEmp_No"];
                       row["ApprovalDate"] = reader["ApprovalDate"];
                       // Duration is captured as text before the row is filled, because
                       // GetDuration may rewrite it through its ref parameter before it is stored.
                       string duration = reader["Duration"].ToString();
                       string reqTime = reader["Requested_Time"].ToString();
                       // A DBNull Requested_Time turns into "" through ToString, so this default
                       // makes GetDuration always receive at least "0" rather than empty text.
                       if (reqTime == "")
                       {
                           reqTime = "0";
                       }

                       row["EMP_NO"] = reader["EMP_NO"];
                       row["AcceptCode"] = reader["AcceptCode"];
                       // DBNull.ToString() gives "", so an empty string here means no end date and
                       // the cell gets "". Any other value is cast to DateTime and formatted by
                       // the DateToStr extension.
                       row["EndDate"] = (reader["EndDate"].ToString() != "" ? ((DateTime)reader["EndDate"]).DateToStr() : "");
                       row["EndHour"] = reader["EndHour"];
                       row["IsFinalApproved"] = reader["IsFinalApproved"];

                       // isFinalApproved is three-way. It stays null while the stored flag is
                       // DBNull or empty text, and becomes true or false otherwise. That null
                       // state drives both the IsApproved label and the GetDuration call.
                       bool? isFinalApproved = null;
                       if ((reader["IsFinalApproved"] is DBNull == false) && !string.IsNullOrEmpty(reader["IsFinalApproved"].ToString()))
                           isFinalApproved = System.Convert.ToBoolean(reader["IsFinalApproved"]);
                       row["OperationsID"] = reader["OperationsID"];
                       row["RequestsID"] = reader["RequestsID"];
                       row["StartDate"] = (reader["StartDate"].ToString() != "" ? ((DateTime)reader["StartDate"]).DateToStr() : "");
                       // The start hour is turned into time text by
                       // UtilitiesTools.ConvertToTimeFormat. GetDuration later receives this
                       // formatted text, not the raw number, because it reads the value back from
                       // the row.
                       row["StartHour"] = UtilitiesTools.ConvertToTimeFormat(reader["StartHour"].ToString());
                       row["SubmittedByEmployeeID"] = reader["SubmittedByEmployeeID"];
                       // The submitted date cell combines the DateToStr date text with a 24-hour
                       // clock time. A value at 14:05 therefore ends with " 14:05".
                       row["SubmittedDate"] = (reader["SubmittedDate"].ToString() != "" ? ((DateTime)reader["SubmittedDate"]).DateToStr() + " " + ((DateTime)reader["SubmittedDate"]).ToString("HH:mm") : "");
                       bool isDay;
                       // bool.TryParse only accepts "True" or "False", case-insensitively. Any
                       // other text, including "" from DBNull, leaves isDay false, so a missing
                       // IS_DAY is treated like a time-based card.
                       bool.TryParse(reader["IS_DAY"].ToString(), out isDay);

                       row["Type"] = reader["Type"];
                       // Type must be present in every row, because Convert.ToInt16 throws on
                       // DBNull. The short value is the action code handed to GetDuration.
                       var action = System.Convert.ToInt16(reader["Type"]);

                       row["EmployeeName"] = reader["EmployeeName"];
                       row["Description"] = reader["Description"];
                       string title = reader["TITLE"].ToString();
                       row["ReviewsCount"] = reader["ReviewsCount"];
                       row["ApprovalName"] = reader["ApprovalName"];
                       row["CurEmp_NO"] = reader["CurEmp_NO"];
                       row["ManagerName"] = reader["ManagerName"];

                       // The pending, approved and rejected states each map to one of three fixed
                       // text labels. A null flag always gets the first label, whatever the other
                       // columns hold.
                       if (isFinalApproved == null)
                           row["IsApproved"] = "ارسالی";
                       else row["IsApproved"] = (bool)isFinalApproved ? "تایید" : "رد";

                       // GetDuration reads OperationsID, StartHour and EndHour back from the row,
                       // so it must run after those cells are set. The three ref values it may
                       // change are written into the row only after it returns.
                       GetDuration(System.Convert.ToInt32(row["OperationsID"]), action, isDay, isFinalApproved, row["StartHour"].ToString(), row["EndHour"].ToString(), ref duration, ref reqTime, ref title);

                       row["TITLE"] = title;
                       row["Duration"] = duration;
                       row["Requested_Time"] = reqTime;
                       dt.Rows.Add(row);
                   }
               }
           }
           return dt;
       }

       /// <summary>
       /// Fills the same schema and per-row formatting as GetDataByEmployeeNumber, from
       /// WF_RequestsGetDataBySupervisor. Apart from the command, only the order of a few
       /// assignments differs, and none of those changes the result.
       /// </summary>
       public DataTable GetDataBySupervisor(double empNo)
       {
           DataTable dt = new DataTable();
           dt.Columns.Add("ApprovalByManagerEmp_No", typeof(double));
           dt.Columns.Add("ApprovalDate", typeof(string));
           dt.Columns.Add("Duration", typeof(string));
           dt.Columns.Add("EMP_NO", typeof(double));
           dt.Columns.Add("EndDate", typeof(string));
           dt.Columns.Add("EndHour", typeof(int));
           dt.Columns.Add("IsFinalApproved", typeof(bool));
           dt.Columns.Add("IsApproved", typeof(string));
           dt.Columns.Add("OperationsID", typeof(int));
           dt.Columns.Add("RequestsID", typeof(int));
           dt.Columns.Add("StartDate", typeof(string));
           dt.Columns.Add("StartHour", typeof(string));
           dt.Columns.Add("SubmittedByEmployeeID", typeof(double));
           dt.Columns.Add("SubmittedDate", typeof(string));
           dt.Columns.Add("Type", typeof(short));
           dt.Columns.Add("EmployeeName", typeof(string));
           dt.Columns.Add("Description", typeof(string));
           dt.Columns.Add("TITLE", typeof(string));
           dt.Columns.Add("ReviewsCount", typeof(int));
           dt.Columns.Add("ApprovalName", typeof(string));
           dt.Columns.Add("CurEmp_NO", typeof(double));
           dt.Columns.Add("Requested_Time", typeof(string));
           dt.Columns.Add("ManagerName", typeof(string));
           dt.Columns.Add("AcceptCode", typeof(short));

           // The supervisor number is the only argument. An empty result again yields the empty,
           // fully shaped table.
           using (SqlDataReader reader = this.ExecuteReader("WF_RequestsGetDataBySupervisor", empNo))
           {
               if (reader.HasRows)
               {
                   while (reader.Read())
                   {
                       DataRow row = dt.NewRow();
                       row["ApprovalByManagerEmp_No"] = reader["ApprovalByManagerEmp_No"];
                       row["ApprovalDate"] = reader["ApprovalDate"];
                       string duration = reader["Duration"].ToString();

                       row["EMP_NO"] = reader["EMP_NO"];

                       row["EndDate"] = (reader["EndDate"].ToString() != "" ? ((DateTime)reader["EndDate"]).DateToStr() : "");
                       row["EndHour"] = reader["EndHour"];
                       row["IsFinalApproved"] = reader["IsFinalApproved"];
                       bool? isFinalApproved = null;
                       if ((reader["IsFinalApproved"] is DBNull == false) && !string.IsNullOrEmpty(reader["IsFinalApproved"].ToString()))
                           isFinalApproved = System.Convert.ToBoolean(reader["IsFinalApproved"]);
                       row["OperationsID"] = reader["OperationsID"];
                       row["RequestsID"] = reader["RequestsID"];
                       row["StartDate"] = (reader["StartDate"].ToString() != "" ? ((DateTime)reader["StartDate"]).DateToStr() : "");
                       row["StartHour"] = UtilitiesTools.ConvertToTimeFormat(reader["StartHour"].ToString());
                       row["SubmittedByEmployeeID"] = reader["SubmittedByEmployeeID"];
                       row["SubmittedDate"] = (reader["SubmittedDate"].ToString() != "" ? ((DateTime)reader["SubmittedDate"]).DateToStr() + " " + ((DateTime)reader["SubmittedDate"]).ToString("HH:mm") : "");
                       row["Type"] = reader["Type"];
                       var action = System.Convert.ToInt16(reader["Type"]);
                       bool isDay;
                       bool.TryParse(reader["IS_DAY"].ToString(), out isDay);

                       row["EmployeeName"] = reader["EmployeeName"];
                       row["Description"] = reader["Description"];
                       string title = reader["TITLE"].ToString();
                       row["ReviewsCount"] = reader["ReviewsCount"];
                       row["ApprovalName"] = reader["ApprovalName"];
                       row["CurEmp_NO"] = reader["CurEmp_NO"];
                       row["ManagerName"] = reader["ManagerName"];
                       row["AcceptCode"] = reader["AcceptCode"];

                       // This produces the same three labels as the ternary in
                       // GetDataByEmployeeNumber, written as an if/else chain.
                       if (isFinalApproved == null)
                           row["IsApproved"] = "ارسالی";
                       else if ((bool)isFinalApproved)
                           row["IsApproved"] = "تایید";
                       else row["IsApproved"] = "رد";
                       // Requested_Time is read here, after the labels, but it gets the same "0"
                       // default for empty text before GetDuration.
                       string reqTime = reader["Requested_Time"].ToString();
                       if (reqTime == "")
                       {
                           reqTime = "0";
                       }
                       // The same order rule holds here: OperationsID, StartHour and EndHour must
                       // already be in the row, and title, duration and reqTime are stored after
                       // the call.
                       GetDuration(System.Convert.ToInt32(row["OperationsID"]), action, isDay, isFinalApproved, row["StartHour"].ToString(), row["EndHour"].ToString(), ref duration, ref reqTime, ref title);

                       row["TITLE"] = title;
                       row["Duration"] = duration;
                       row["Requested_Time"] = reqTime;
                       dt.Rows.Add(row);
                   }
               }
           }
           return dt;
       }

       /// <summary>
       /// Reads the requests awaiting a manager within a date range. The table has no IsApproved or
       /// Requested_Time column, and it adds DurationOrg next to the GetDuration result. Unlike the
       /// readers above, the approval flag handed to GetDuration comes from the isFinalApprove
       /// argument, not from each row.
       /// </summary>
       public DataTable GetByManagerEmpNo(double empManager, DateTime startDate,DateTime endDate, short? isFinalApprove)
       {
           DataTable dt = new DataTable();
           dt.Columns.Add("ApprovalByManagerEmp_No", typeof(double));
           dt.Columns.Add("ApprovalDate", typeof(string));
           dt.Columns.Add("Duration", typeof(string));
           // DurationOrg keeps the raw stored Duration, while Duration below holds the text
           // GetDuration returns, so both values stay available to the caller.
           dt.Columns.Add("DurationOrg", typeof(string));
           dt.Columns.Add("EMP_NO", typeof(double));
           dt.Columns.Add("EndDate", typeof(string));
           dt.Columns.Add("EndHour", typeof(int));
           dt.Columns.Add("IsFinalApproved", typeof(bool));
           dt.Columns.Add("OperationsID", typeof(int));
           dt.Columns.Add("RequestsID", typeof(int));
           dt.Columns.Add("StartDate", typeof(string));
           dt.Columns.Add("StartHour", typeof(string));
           dt.Columns.Add("SubmittedByEmployeeID", typeof(double));
           dt.Columns.Add("SubmittedDate", typeof(string));
           dt.Columns.Add("Type", typeof(short));
           dt.Columns.Add("EmployeeName", typeof(string));
           dt.Columns.Add("Description", typeof(string));
           dt.Columns.Add("TITLE", typeof(string));
           dt.Columns.Add("ManagerName", typeof(string));
           dt.Columns.Add("EmpManager", typeof(double));
           dt.Columns.Add("SEC_NO", typeof(double));
           dt.Columns.Add("SECTIONS", typeof(string));
           dt.Columns.Add("CurEmp_NO", typeof(double));
           dt.Columns.Add("SEmp_No", typeof(double));
           dt.Columns.Add("S_FDate", typeof(string));
           dt.Columns.Add("S_TDate", typeof(string));
           dt.Columns.Add("AcceptCode", typeof(short));
           dt.Columns.Add("CurSection", typeof(int));
           dt.Columns.Add("MoveUpCnt", typeof(int));
           dt.Columns.Add("ReqStatus", typeof(string));
           dt.Columns.Add("ParallelCount", typeof(int));
           dt.Columns.Add("EmpSecTitle", typeof(string));
           dt.Columns.Add("EmpSecNo", typeof(double));
           dt.Columns.Add("NeedParallelCount", typeof(int));
           dt.Columns.Add("SubmittedFullName", typeof(string));
           

           // A null isFinalApprove is passed on as null along with the manager number and both
           // dates. The shown code does not decide which rows come back.
           using (SqlDataReader reader = this.ExecuteReader("WF_RequestGetByManagerEmpNo", empManager, startDate, endDate, isFinalApprove))
           {
               if (reader.HasRows)
               {
                   while (reader.Read())
                   {
                       DataRow row = dt.NewRow();
                       row["ApprovalByManagerEmp_No"] = reader["ApprovalByManagerEmp_No"];
                       row["ApprovalDate"] = reader["ApprovalDate"];
                       // Duration is read twice: once as the raw cell value for DurationOrg, and
                       // once as text for GetDuration to rewrite.
                       row["DurationOrg"] = reader["Duration"];
                       string duration = reader["Duration"].ToString();
                       row["EMP_NO"] = reader["EMP_NO"];
                       row["AcceptCode"] = reader["AcceptCode"];
                       row["EndDate"] = (reader["EndDate"].ToString() != "" ? ((DateTime)reader["EndDate"]).DateToStr() : "");
                       row["EndHour"] = reader["EndHour"];
                       row["IsFinalApproved"] = reader["IsFinalApproved"];
                       row["OperationsID"] = reader["OperationsID"];
                       row["RequestsID"] = reader["RequestsID"];
                       row["StartDate"] = (reader["StartDate"].ToString() != "" ? ((DateTime)reader["StartDate"]).DateToStr() : "");
                       row["StartHour"] = UtilitiesTools.ConvertToTimeFormat(reader["StartHour"].ToString());
                       row["SubmittedByEmployeeID"] = reader["SubmittedByEmployeeID"];
                       row["SubmittedDate"] = (reader["SubmittedDate"].ToString() != "" ? ((DateTime)reader["SubmittedDate"]).DateToStr() + " " + ((DateTime)reader["SubmittedDate"]).ToString("HH:mm") : "");
                       row["Type"] = reader["Type"];
                       var action = System.Convert.ToInt16(reader["Type"]);

                       row["EmployeeName"] = reader["EmployeeName"];
                       row["Description"] = reader["Description"];
                       bool isDay;
                       bool.TryParse(reader["IS_DAY"].ToString(), out isDay);
                       string title = reader["TITLE"].ToString();
                       row["ManagerName"] = reader["ManagerName"];
                       row["EmpManager"] = reader["EmpManager"];
                       row["SEC_NO"] = reader["SEC_NO"];
                       row["SECTIONS"] = reader["SECTIONS"];
                       row["CurEmp_NO"] = reader["CurEmp_NO"];
                       row["SEmp_No"] = reader["SEmp_No"];
                       row["S_FDate"] = reader["S_FDate"];
                       row["S_TDate"] = reader["S_TDate"];
                       row["CurSection"] = reader["CurSection"];
                       row["MoveUpCnt"] = reader["MoveUpCnt"];
                       row["ReqStatus"] = reader["ReqStatus"];
                       row["ParallelCount"] = reader["ParallelCount"];
                       row["EmpSecNo"] = reader["EmpSecNo"];
                       row["EmpSecTitle"] = reader["EmpSecTitle"];
                       row["NeedParallelCount"] = reader["NeedParallelCount"];
                       row["SubmittedFullName"] = reader["SubmittedFullName"];
                       
                       // The flag comes from the argument: null stays null, 0 becomes false, and
                       // any other value becomes true. For example, isFinalApprove 2 gives true.
                       // Every row in one call therefore gets the same flag, whatever its own
                       // IsFinalApproved column holds.
                       bool? isFinalApproved = null;
                       if (isFinalApprove != null)
                           isFinalApproved = isFinalApprove != 0;
                       // reqTime starts empty here, not "0", and is dropped after GetDuration
                       // because this table has no Requested_Time column.
                       string reqTime=string.Empty;
                       GetDuration(System.Convert.ToInt32(row["OperationsID"]), action, isDay, isFinalApproved, row["StartHour"].ToString(), row["EndHour"].ToString(), ref duration, ref reqTime, ref title);

                       row["Duration"] = duration;
                       row["TITLE"] = title;
                       dt.Rows.Add(row);
                   }
               }
           }
           return dt;
       }

       /// <summary>
       /// Has the same schema and formatting as GetByManagerEmpNo, from
       /// WF_RequestGetMoveUpByManagerEmpNo. It takes a nullable start date and no end date, and it
       /// reads the approval flag from each row instead of taking it as an argument.
       /// </summary>
       public DataTable GetMoveUpByManagerEmpNo(double empManager, DateTime? startDate)
       {
           DataTable dt = new DataTable();
           dt.Columns.Add("ApprovalByManagerEmp_No", typeof(double));
           dt.Columns.Add("ApprovalDate", typeof(string));
           dt.Columns.Add("Duration", typeof(string));
           dt.Columns.Add("DurationOrg", typeof(string));
           dt.Columns.Add("EMP_NO", typeof(double));
           dt.Columns.Add("EndDate", typeof(string));
           dt.Columns.Add("EndHour", typeof(int));
           dt.Columns.Add("IsFinalApproved", typeof(bool));
           dt.Columns.Add("OperationsID", typeof(int));
           dt.Columns.Add("RequestsID", typeof(int));
           dt.Columns.Add("StartDate", typeof(string));
           dt.Columns.Add("StartHour", typeof(string));
           dt.Columns.Add("SubmittedByEmployeeID", typeof(double));
           dt.Columns.Add("SubmittedDate", typeof(string));
           dt.Columns.Add("Type", typeof(short));
           dt.Columns.Add("EmployeeName", typeof(string));
           dt.Columns.Add("Description", typeof(string));
           dt.Columns.Add("TITLE", typeof(string));
           dt.Columns.Add("ManagerName", typeof(string));
           dt.Columns.Add("EmpManager", typeof(double));
           dt.Columns.Add("SEC_NO", typeof(double));
           dt.Columns.Add("SECTIONS", typeof(string));
           dt.Columns.Add("CurEmp_NO", typeof(double));
           dt.Columns.Add("SEmp_No", typeof(double));
           dt.Columns.Add("S_FDate", typeof(string));
           dt.Columns.Add("S_TDate", typeof(string));
           dt.Columns.Add("AcceptCode", typeof(short));
           dt.Columns.Add("CurSection", typeof(int));
           dt.Columns.Add("MoveUpCnt", typeof(int));
           dt.Columns.Add("ReqStatus", typeof(string));
           dt.Columns.Add("ParallelCount", typeof(int));
           dt.Columns.Add("NeedParallelCount", typeof(int));
           dt.Columns.Add("EmpSecTitle", typeof(string));
           dt.Columns.Add("EmpSecNo", typeof(double));
           dt.Columns.Add("SubmittedFullName", typeof(string));



           // startDate may be null and is passed on unchanged with the manager number.
           using (SqlDataReader reader = this.ExecuteReader("WF_RequestGetMoveUpByManagerEmpNo", empManager, startDate))
           {
               if (reader.HasRows)
               {
                   while (reader.Read())
                   {
                       DataRow row = dt.NewRow();
                       row["ApprovalByManagerEmp_No"] = reader["ApprovalByManagerEmp_No"];
                       row["ApprovalDate"] = reader["ApprovalDate"];
                       row["DurationOrg"] = reader["Duration"];
                       string duration = reader["Duration"].ToString();
                       row["EMP_NO"] = reader["EMP_NO"];
                       row["AcceptCode"] = reader["AcceptCode"];
                       row["EndDate"] = (reader["EndDate"].ToString() != "" ? ((DateTime)reader["EndDate"]).DateToStr() : "");
                       row["EndHour"] = reader["EndHour"];
                       row["IsFinalApproved"] = reader["IsFinalApproved"];
                       // This is the per-row three-way flag, as in the employee reader: DBNull or
                       // empty text leaves it null.
                       bool? isFinalApproved = null;
                       if ((reader["IsFinalApproved"] is DBNull == false) && !string.IsNullOrEmpty(reader["IsFinalApproved"].ToString()))
                           isFinalApproved = System.Convert.ToBoolean(reader["IsFinalApproved"]);
                       row["OperationsID"] = reader["OperationsID"];
                       row["RequestsID"] = reader["RequestsID"];
                       row["StartDate"] = (reader["StartDate"].ToString() != "" ? ((DateTime)reader["StartDate"]).DateToStr() : "");
                       row["StartHour"] = UtilitiesTools.ConvertToTimeFormat(reader["StartHour"].ToString());
                       row["SubmittedByEmployeeID"] = reader["SubmittedByEmployeeID"];
                       row["SubmittedDate"] = (reader["SubmittedDate"].ToString() != "" ? ((DateTime)reader["SubmittedDate"]).DateToStr() + " " + ((DateTime)reader["SubmittedDate"]).ToString("HH:mm") : "");
                       row["Type"] = reader["Type"];
                       var action = System.Convert.ToInt16(reader["Type"]);

                       row["EmployeeName"] = reader["EmployeeName"];
                       row["Description"] = reader["Description"];
                       bool isDay;
                       bool.TryParse(reader["IS_DAY"].ToString(), out isDay);
                       string title = reader["TITLE"].ToString();
                       row["ManagerName"] = reader["ManagerName"];
                       row["EmpManager"] = reader["EmpManager"];
                       row["SEC_NO"] = reader["SEC_NO"];
                       row["SECTIONS"] = reader["SECTIONS"];
                       row["CurEmp_NO"] = reader["CurEmp_NO"];
                       row["SEmp_No"] = reader["SEmp_No"];
                       row["S_FDate"] = reader["S_FDate"];
                       row["S_TDate"] = reader["S_TDate"];
                       row["CurSection"] = reader["CurSection"];
                       row["MoveUpCnt"] = reader["MoveUpCnt"];
                       row["ReqStatus"] = reader["ReqStatus"];
                       row["ParallelCount"] = reader["ParallelCount"];
                       row["EmpSecNo"] = reader["EmpSecNo"];
                       row["EmpSecTitle"] = reader["EmpSecTitle"];
                       row["NeedParallelCount"] = reader["NeedParallelCount"];
                       row["SubmittedFullName"] = reader["SubmittedFullName"];
                       
                       
                       // As in GetByManagerEmpNo, the requested time is only a scratch value for
                       // GetDuration and is never stored.
                       string reqTime = string.Empty;
                       GetDuration(System.Convert.ToInt32(row["OperationsID"]), action, isDay, isFinalApproved, row["StartHour"].ToString(), row["EndHour"].ToString(), ref duration, ref reqTime, ref title);

                       row["TITLE"] = title;
                       row["Duration"] = duration;
                       dt.Rows.Add(row);
                   }
               }
           }
           return dt;
       }

       /// <summary>
       /// Has the same schema, formatting and per-row approval flag as GetMoveUpByManagerEmpNo, but
       /// runs WF_RequestGetReviews with a nullable start date and a required end date.
       /// </summary>
       public DataTable GetReviews(double empManager, DateTime? startDate, DateTime endDate)
       {
           DataTable dt = new DataTable();
           dt.Columns.Add("ApprovalByManagerEmp_No", typeof(double));
           dt.Columns.Add("ApprovalDate", typeof(string));
           dt.Columns.Add("Duration", typeof(string));
           dt.Columns.Add("DurationOrg", typeof(string));
           dt.Columns.Add("EMP_NO", typeof(double));
           dt.Columns.Add("EndDate", typeof(string));
           dt.Columns.Add("EndHour", typeof(int));
           dt.Columns.Add("IsFinalApproved", typeof(bool));
           dt.Columns.Add("OperationsID", typeof(int));
           dt.Columns.Add("RequestsID", typeof(int));
           dt.Columns.Add("StartDate", typeof(string));
           dt.Columns.Add("StartHour", typeof(string));
           dt.Columns.Add("SubmittedByEmployeeID", typeof(double));
           dt.Columns.Add("SubmittedDate", typeof(string));
           dt.Columns.Add("Type", typeof(short));
           dt.Columns.Add("EmployeeName", typeof(string));
           dt.Columns.Add("Description", typeof(string));
           dt.Columns.Add("TITLE", typeof(string));
           dt.Columns.Add("ManagerName", typeof(string));
           dt.Columns.Add("EmpManager", typeof(double));
           dt.Columns.Add("SEC_NO", typeof(double));
           dt.Columns.Add("SECTIONS", typeof(string));
           dt.Columns.Add("CurEmp_NO", typeof(double));
           dt.Columns.Add("SEmp_No", typeof(double));
           dt.Columns.Add("S_FDate", typeof(string));
           dt.Columns.Add("S_TDate", typeof(string));
           dt.Columns.Add("AcceptCode", typeof(short));
           dt.Columns.Add("CurSection", typeof(int));
           dt.Columns.Add("MoveUpCnt", typeof(int));
           dt.Columns.Add("ReqStatus", typeof(string));
           dt.Columns.Add("ParallelCount", typeof(int));
           dt.Columns.Add("NeedParallelCount", typeof(int));
           dt.Columns.Add("EmpSecTitle", typeof(string));
           dt.Columns.Add("EmpSecNo", typeof(double));
           dt.Columns.Add("SubmittedFullName", typeof(string));



           // The start date may be null, while the end date is always supplied.
           using (SqlDataReader reader = this.ExecuteReader("WF_RequestGetReviews", empManager, startDate, endDate))
           {
               if (reader.HasRows)
               {
                   while (reader.Read())
                   {
                       DataRow row = dt.NewRow();
                       row["ApprovalByManagerEmp_No"] = reader["ApprovalByManagerEmp_No"];
                       row["ApprovalDate"] = reader["ApprovalDate"];
                       row["DurationOrg"] = reader["Duration"];
                       string duration = reader["Duration"].ToString();
                       row["EMP_NO"] = reader["EMP_NO"];
                       row["AcceptCode"] = reader["AcceptCode"];
                       row["EndDate"] = (reader["EndDate"].ToString() != "" ? ((DateTime)reader["EndDate"]).DateToStr() : "");
                       row["EndHour"] = reader["EndHour"];
                       row["IsFinalApproved"] = reader["IsFinalApproved"];
                       // The flag is derived per row here too, so GetDuration sees each request's
                       // own approval state.
                       bool? isFinalApproved = null;
                       if ((reader["IsFinalApproved"] is DBNull == false) && !string.IsNullOrEmpty(reader["IsFinalApproved"].ToString()))
                           isFinalApproved = System.Convert.ToBoolean(reader["IsFinalApproved"]);
                       row["OperationsID"] = reader["OperationsID"];
                       row["RequestsID"] = reader["RequestsID"];
                       row["StartDate"] = (reader["StartDate"].ToString() != "" ? ((DateTime)reader["StartDate"]).DateToStr() : "");
                       row["StartHour"] = UtilitiesTools.ConvertToTimeFormat(reader["StartHour"].ToString());
                       row["SubmittedByEmployeeID"] = reader["SubmittedByEmployeeID"];
                       row["SubmittedDate"] = (reader["SubmittedDate"].ToString() != "" ? ((DateTime)reader["SubmittedDate"]).DateToStr() + " " + ((DateTime)reader["SubmittedDate"]).ToString("HH:mm") : "");
                       row["Type"] = reader["Type"];
                       var action = System.Convert.ToInt16(reader["Type"]);

                       row["EmployeeName"] = reader["EmployeeName"];
                       row["Description"] = reader["Description"];
                       bool isDay;
                       bool.TryParse(reader["IS_DAY"].ToString(), out isDay);
                       string title = reader["TITLE"].ToString();
                       row["ManagerName"] = reader["ManagerName"];
                       row["EmpManager"] = reader["EmpManager"];
                       row["SEC_NO"] = reader["SEC_NO"];
                       row["SECTIONS"] = reader["SECTIONS"];
                       row["CurEmp_NO"] = reader["CurEmp_NO"];
                       row["SEmp_No"] = reader["SEmp_No"];
                       row["S_FDate"] = reader["S_FDate"];
                       row["S_TDate"] = reader["S_TDate"];
                       row["CurSection"] = reader["CurSection"];
                       row["MoveUpCnt"] = reader["MoveUpCnt"];
                       row["ReqStatus"] = reader["ReqStatus"];
                       row["ParallelCount"] = reader["ParallelCount"];
                       row["EmpSecNo"] = reader["EmpSecNo"];
                       row["EmpSecTitle"] = reader["EmpSecTitle"];
                       row["NeedParallelCount"] = reader["NeedParallelCount"];
                       row["SubmittedFullName"] = reader["SubmittedFullName"];


                       // Only title and duration come back into the row. The requested time
                       // GetDuration may produce is discarded.
                       string reqTime = string.Empty;
                       GetDuration(System.Convert.ToInt32(row["OperationsID"]), action, isDay, isFinalApproved, row["StartHour"].ToString(), row["EndHour"].ToString(), ref duration, ref reqTime, ref title);

                       row["TITLE"] = title;
                       row["Duration"] = duration;
                       dt.Rows.Add(row);
                   }
               }
           }
           return dt;
       }

       /// <summary>
       /// Never returns null. When no row matches, the caller gets a RequestRow built by its
       /// parameterless constructor and must inspect its fields to tell it apart from a real
       /// request.
       /// </summary>
       public RequestRow GetDataById(int requestId)
       {
           DataRow dr = this.ExecuteDataRow("WF_RequestsGetDataByID", requestId);
           if (dr != null)
           {
               return new RequestRow(dr);
           }
           return new RequestRow();
       }

       /// <summary>
       /// On success returns the new request id from WF_RequestsInsert. Otherwise returns a
       /// negative code: the limit result from EnoughLimitValue, -3 when the start date is older
       /// than the allowed window, -5 when the action's request count is exceeded, or -2 when no
       /// manager is found. It returns 0 when the insert gives no id. curSec and curEmpNo are
       /// assigned only once the count check passes.
       /// </summary>
       public int Insert(ref int curSec, ref double curEmpNo, double empNo, short cardNo, ActionEnum actionE, DateTime startDate, double submittedByEmployeeId, int operationsId, string duration = null, DateTime? endDate = null, string description = null, int? startHour = null, int? endHour = null, StatusEnum status = new StatusEnum(), IoStatusEnum ioStatus = new IoStatusEnum(), string source = null, string distination = null, short? deviceWent = null, short? deviceBack = null, bool? locationStatus = null, double? transferCost = null,bool isFirstTimeShift=false)
       {
          
           // Cards 100 to 105 skip EnoughLimitValue. The card number's text is compared with the
           // listed values: cardNo 103 becomes "103", which is found, so result is 0.
           int result =
               "100,101,102,103,104,105".Split(',').Contains(cardNo.ToString()) ? 0 : this.EnoughLimitValue(empNo, startDate, cardNo, duration);
           // Only negative limit results stop the insert here. A 0 falls through and is
           // overwritten later by the new id or by another code.
           if (result < 0)
               return result;

           // The action row supplies both RequestValidDays for the date window and LimitCount for
           // the count check below.
           ActionRow actionRow = WorkFlowsDatabase.Instance.Action.Get(actionE);
           DateTime durationDate;
           // The cutoff is now minus RequestValidDays, truncated to midnight. Example: now is 10
           // March 15:00 and RequestValidDays is 3, so durationDate is 7 March 00:00. A start date
           // of 7 March passes, and 6 March passes only when duration contains '-'.
           DateTime reqDate = DateTime.Now.AddDays((actionRow.RequestValidDays) * -1);
           durationDate = reqDate.Date;

           if (startDate >= durationDate || duration.Contains('-'))
           {

               // Equal counts still pass: a LimitCount of 2 with 2 existing requests proceeds.
               // GetRequestsCount returns -1 when it gets no value and 0 on an exception, so both
               // of those pass whenever LimitCount is not negative.
               if (actionRow.LimitCount >= GetRequestsCount(empNo, actionE))
               {
                   // curSec starts as the employee's SEC_NO. GetManagerOfSection may change it
                   // through ref, so the section stored with the request is the one the manager
                   // was found in.
                   curSec = WorkFlowsDatabase.Instance.Employee.GetDataByEmpNo(empNo)["SEC_NO"].CastInt();
                   curEmpNo = WorkFlowsDatabase.Instance.Sections.GetManagerOfSection(empNo, ref curSec);

                   // The manager check comes before the conferment lookup here, so a conferment
                   // cannot stand in for a missing manager. In Update the lookup runs first.
                   if (curEmpNo > 0)
                   {
                       // When a conferment row exists for this manager, action and section, its
                       // EMP_NO replaces the manager as the current approver.
                       var dr = WorkFlowsDatabase.Instance.Conferment.GetConferment(curEmpNo, (int)actionE,
                                                                                    System.Convert.ToInt32(curSec));
                       if (dr != null)
                       {
                           curEmpNo = System.Convert.ToDouble(dr["EMP_NO"]);
                       }

                       // The None values of both enums become null arguments. Any other value is
                       // sent as its short number.
                       short? stat = null;
                       if (status != StatusEnum.None)
                           stat = (short)status;
                       short? ioSt = null;
                       if (ioStatus != IoStatusEnum.None)
                           ioSt = (short)ioStatus;


                       // The arguments are positional, so their order must match
                       // WF_RequestsInsert. DateTime.Now is sent as the submitted time, and the
                       // three nulls follow submittedByEmployeeId.
                       var requestsId =
                           this.ExecuteScalar("WF_RequestsInsert",
                                              empNo,
                                              DateTime.Now,
                                              cardNo,
                                              startDate,
                                              endDate,
                                              startHour,
                                              endHour,
                                              duration,
                                              submittedByEmployeeId,
                                              null,
                                              null,
                                              null,
                                              operationsId,
                                              description,
                                              curEmpNo,
                                              curSec,
                                              stat,
                                              ioSt,
                                              source,
                                              distination,
                                              deviceWent,
                                              deviceBack,
                                              locationStatus,
                                              transferCost,
                                              isFirstTimeShift);
                       // A null scalar leaves result at 0, the value it held after the limit
                       // check. A caller therefore gets 0 rather than a negative code when no id
                       // came back.
                       if (requestsId != null)
                           result = System.Convert.ToInt32(requestsId);

                   }
                   else { result = -2; }

               }
               else
               {
                   result = -5;
               }
           }
           else
           {
               result = -3;
           }
           return result;
       }

       /// <summary>
       /// Returns the single row from WF_GetRequestDuration. EnoughLimitValue reads its TotalValues
       /// column for day-based cards.
       /// </summary>
       public DataRow GetRequestDuration(double empNo, DateTime sdate, short? cType)
       {
           return this.ExecuteDataRow("WF_GetRequestDuration", empNo, sdate, cType);
       }

       /// <summary>
       /// Runs the same limit and date-window checks as Insert, without the LimitCount check. It
       /// returns the affected-row count or the codes -4, -3 or -2. Status and ioStatus are always
       /// sent as their short values, so None is passed as a number, not as null.
       /// </summary>
       public int Update(int requestsId, double empNo, DateTime submittedDate, short type, DateTime startDate, DateTime? endDate, int? startHour, int? endHour, string duration, double submittedByEmployeeId, int operationsId, string description, ActionEnum actionE, StatusEnum status, IoStatusEnum ioStatus, string source, string distination, short? deviceWent, short? deviceBack, bool? locationStatus, double? transferCost,bool isFirstTimeShift)
       {
           // Cards 100 to 105 skip the limit check here too, using the same text comparison as
           // Insert.
           int result = "100,101,102,103,104,105".Split(',').Contains(type.ToString()) ? 0 : this.EnoughLimitValue(empNo, startDate, type, duration);
           if (result < 0)
               return result;

           DateTime durationDate;
           // This computes the same midnight cutoff as Insert, from the action's RequestValidDays.
           DateTime reqDate = DateTime.Now.AddDays((WorkFlowsDatabase.Instance.Action.Get(actionE).RequestValidDays) * -1);
           durationDate = reqDate.Date;

           if (startDate >= durationDate || duration.Contains('-'))
           {

               // The approver is looked up again on each update, so an edit moves the request to
               // whoever manages the employee's section at that moment.
               int curSec = WorkFlowsDatabase.Instance.Employee.GetDataByEmpNo(empNo)["SEC_NO"].CastInt();
               double curEmpNo = WorkFlowsDatabase.Instance.Sections.GetManagerOfSection(empNo, ref curSec);
               // Here the conferment lookup runs before the manager check, so a conferment row can
               // supply a positive approver even when GetManagerOfSection returned 0 or less.
               var dr = WorkFlowsDatabase.Instance.Conferment.GetConferment(curEmpNo, System.Convert.ToInt32(actionE),
                                                                                  System.Convert.ToInt32(curSec));
               if (dr != null)
               {
                   curEmpNo = System.Convert.ToDouble(dr["EMP_NO"]);
               }
               if (curEmpNo > 0)
               {
                   // The section is converted to int again before it is sent. The argument order
                   // must match WF_RequestsUpdate, which takes the approver and section after
                   // locationStatus.
                   result =
                       this.ExecuteNonQuery("WF_RequestsUpdate",
                                            requestsId,
                                            empNo,
                                            submittedDate,
                                            type,
                                            startDate,
                                            endDate,
                                            startHour,
                                            endHour,
                                            duration,
                                            submittedByEmployeeId,
                                            operationsId,
                                            description,
                                            (short)status,
                                            (short)ioStatus,
                                            source,
                                            distination,
                                            deviceWent,
                                            deviceBack,
                                            locationStatus,
                                            curEmpNo,
                                            System.Convert.ToInt32(curSec),
                                            transferCost,
                                            isFirstTimeShift);
               }
               else
               {
                   result = -2;
               }


           }
           else
           {
               result = -3;
           }
           return result;
       }

       /// <summary>
       /// Sends empty source and destination, null devices and location status, and no transfer
       /// cost to the full overload.
       /// </summary>
       public int Update(int requestsId, double empNo, DateTime submittedDate, short type, DateTime startDate, DateTime? endDate, int? startHour, int? endHour, string duration, double submittedByEmployeeId, int operationsId, string description, ActionEnum actionE, StatusEnum status, IoStatusEnum ioStatus,bool isFirstTimeShift=false)
       {
           return Update(requestsId, empNo, submittedDate, type, startDate, endDate, startHour, endHour, duration, submittedByEmployeeId, operationsId, description, actionE, status, ioStatus, string.Empty, string.Empty, null, null, null, null, isFirstTimeShift);
       }

       /// <summary>
       /// Fills in None for both status enums, plus the same empty and null defaults as the
       /// overload above.
       /// </summary>
       public int Update(int requestsId, double empNo, DateTime submittedDate, short type, DateTime startDate, DateTime? endDate, int? startHour, int? endHour, string duration, double submittedByEmployeeId, int operationsId, string description, ActionEnum actionE,bool isFirstTimeShift=false)
       {
           return Update(requestsId, empNo, submittedDate, type, startDate, endDate, startHour, endHour, duration,
                         submittedByEmployeeId, operationsId, description, actionE, StatusEnum.None, IoStatusEnum.None,
                         string.Empty, string.Empty, null, null, null, null,isFirstTimeShift);
       }

       /// <summary>
       /// Behaves like the previous overload, except that transferCost is passed through.
       /// </summary>
       public int Update(int requestsId, double empNo, DateTime submittedDate, short type, DateTime startDate, DateTime? endDate, int? startHour, int? endHour, string duration, double submittedByEmployeeId, int operationsId, string description, ActionEnum actionE, double? transferCost,bool isFirstTimeShift=false)
       {
           return Update(requestsId, empNo, submittedDate, type, startDate, endDate, startHour, endHour, duration,
                         submittedByEmployeeId, operationsId, description, actionE, StatusEnum.None, IoStatusEnum.None,
                         string.Empty, string.Empty, null, null, null, transferCost,isFirstTimeShift);
       }

       /// <summary>
       /// Passes the travel fields through and fixes status and ioStatus to None.
       /// </summary>
       public int Update(int requestsId, double empNo, DateTime submittedDate, short type, DateTime startDate, DateTime? endDate, int? startHour, int? endHour, string duration, double submittedByEmployeeId, int operationsId, string description, ActionEnum actionE, string source, string distination, short? deviceWent, short? deviceBack, bool? locationStatus, double? transferCost,bool isFirstTimeShift=false)
       {
           return Update(requestsId, empNo, submittedDate, type, startDate, endDate, startHour, endHour, duration,
                         submittedByEmployeeId, operationsId, description, actionE, StatusEnum.None, IoStatusEnum.None,
                         source, distination, deviceWent, deviceBack, locationStatus, transferCost,isFirstTimeShift);
       }

       /// <summary>
       /// Sets only StartHour, with no limit, window or approver checks, and returns the
       /// affected-row count.
       /// </summary>
       public int Update(int requestsId,short startHour)
       {
           string cmd = "UPDATE Requests SET StartHour = " + startHour + " WHERE RequestsID=" + requestsId;
           return this.ExecuteNonQuery(CommandType.Text, cmd);
       }

       public int UpdateIsWardenCheck(int requestsId)
       {
           // Flips the IsWardenCheck bit on every call, so two calls restore the original value.
           // In SQL, ~NULL stays NULL.
           string cmd = "UPDATE Requests SET IsWardenCheck = ~IsWardenCheck WHERE RequestsID=" + requestsId;
           return this.ExecuteNonQuery(CommandType.Text, cmd);
       }

       /// <summary>
       /// Writes the accept code directly, without going through WF_RequestsAcceptRequest.
       /// </summary>
       public int UpdateAcceptCode(int requestsId, short acceptCode)
       {
           string cmd = "UPDATE Requests SET AcceptCode = " + acceptCode + " WHERE RequestsID=" + requestsId;
           return this.ExecuteNonQuery(CommandType.Text, cmd);
       }

       /// <summary>
       /// Passes an empty requested time and null IOTime and Tolerance to the full overload.
       /// </summary>
       public bool AcceptRequest(bool isFinalApproved, double approvalByManagerEmpNo, int requestsId,
                                 string managerIdea, short acceptCode)
       {
           return this.AcceptRequest(isFinalApproved, approvalByManagerEmpNo, requestsId,
                                 managerIdea, acceptCode,"",null,null);
       }

       /// <summary>
       /// Returns true for any non-negative row count, so a call that matched no row still reports
       /// success. Only a negative count gives false.
       /// </summary>
       public bool AcceptRequest(bool isFinalApproved, double approvalByManagerEmpNo, int requestsId,
                                 string managerIdea, short acceptCode, string requestedTime, int? IOTime, int? Tolerance)
       {
           int temp =
               this.ExecuteNonQuery("WF_RequestsAcceptRequest", isFinalApproved, approvalByManagerEmpNo, requestsId,
                                    managerIdea, acceptCode,requestedTime, IOTime, Tolerance);
           return temp >= 0;
       }

       /// <summary>
       /// Returns the row count from WF_SetManagerKartabl, which takes no arguments.
       /// </summary>
       public int SetManagerKartabl()
       {
           int result = this.ExecuteNonQuery("WF_SetManagerKartabl");
           return result;
       }

       /// <summary>
       /// Passes the section and both manager numbers to WF_RequestChangeCurEmp_NO in that order.
       /// </summary>
       public int ChangeCurEmp_NO(int secNo, double empManager, double oldEmpManager)
       {
           int result = this.ExecuteNonQuery("WF_RequestChangeCurEmp_NO", secNo, empManager, oldEmpManager);
           return result;
       }

       /// <summary>
       /// Moves the request to a new approver and section and adds one to MoveUpCnt, counting NULL
       /// as 0: NULL becomes 1, and 2 becomes 3. Returns true for any non-negative count.
       /// </summary>
       public bool MoveUp(double curEmpNo, int curSection, int requestId)
       {
           int temp =
               this.ExecuteNonQuery(
                   CommandType.Text,
                   "UPDATE Requests SET CurEmp_NO = " + curEmpNo +
                   ", MoveUpCnt =ISNULL(MoveUpCnt,0)+1 , CurSection = " + curSection + " WHERE RequestsID=" +
                   requestId);

           return temp >= 0;
       }

       /// <summary>
       /// Returns the row from WF_GetRequestInfo for the employee as it comes.
       /// </summary>
       public DataRow GetRequestInfo(double empNo)
       {
           DataRow dr = this.ExecuteDataRow("WF_GetRequestInfo", empNo);
           return dr;
       }

       /// <summary>
       /// Returns 0 when the request fits the card's LimitValue and -4 when it does not. Day cards
       /// add the requested days to TotalValues already recorded for that date. Time cards compare
       /// only the requested duration, in hours, with the limit and ignore earlier usage.
       /// </summary>
       public int EnoughLimitValue(double empNo, DateTime sdate, short? type, string duration)
       {
           int result = 0;
           // The card row must exist and have IS_DAY and LimitValue, because both are converted
           // with no null check.
           var cardRow = WorkFlowsDatabase.Instance.Cards.GetDataByCardNo(type);
           var isDay = System.Convert.ToBoolean(cardRow["IS_DAY"]);
           var limetValue = System.Convert.ToInt32(cardRow["LimitValue"]);
           if (isDay)
           {
               int durationd = 0;
               // Duration text that does not parse counts as 0 days. Example: TotalValues 8 and
               // duration "3" give 11, which is within a limit of 12 and returns 0. Duration "5"
               // gives 13 and returns -4.
               int.TryParse(duration, out durationd);
               if (System.Convert.ToInt32(this.GetRequestDuration(empNo, sdate, type)["TotalValues"]) + durationd <= limetValue)
               result = 0;
           else
               result = -4;
           }
           else
           {
               // The duration is read as four digits HHMM: the first two are hours and the last
               // two minutes. "0230" becomes 2 h 30 m, a TotalHours of 2.5, which passes a
               // LimitValue of 3.
               string strDuration=UtilitiesTools.ConvertToFourDigitNumber(duration);
               TimeSpan ts = new TimeSpan(System.Convert.ToInt32(strDuration.Substring(0, 2)), System.Convert.ToInt32(strDuration.Substring(2, 2)), 0);
               if(ts.TotalHours <= limetValue)
               result = 0;
               else
               result = -4;
           }
           return result;
       }

       /// <summary>
       /// Checks a day request for card code 60 against two caps from the parameter row: the yearly
       /// MyEste and the per-period EmpEste. Usage comes from MorMam.UsedMorMam. It returns false
       /// with a message in msg on failure, and sets remain whenever both caps are present.
       /// </summary>
       public bool CheckEsteh(double empNo, DateTime startDate, DateTime endDate, ref string remain, ref string msg)
       {
           bool result = true;

           var rowParam = WorkFlowsDatabase.Instance.Parmfile.GetDataRow();
           // If either cap is missing or converts to empty text, no usage is read and remain is
           // left untouched.
           if (rowParam.MyEste.ToString() == "" || rowParam.EmpEste.ToString() == "")
           {
               msg = "سقف مرخصی استعلاجی نا مشخص می باشد";
               return false;
           }
           else
           {
               // The yearly window runs from day 1 of month 1 in the start date's year to day 29
               // of month 12 in the end date's year, converted to OLE Automation day numbers for
               // UsedMorMam.
               double fromday = ShDate.StrToDate(ShDate.YearOf(startDate).ToString() + "/01/01").Date.ToOADate();
               double today = ShDate.StrToDate(ShDate.YearOf(endDate).ToString() + "/12/29").Date.ToOADate();
               double dayUse = WorkFlowsDatabase.Instance.MorMam.UsedMorMam(empNo, 60, fromday, today);

               // One is added so the start day counts: if endDate.DifDays(startDate) is 2, reqDay
               // is 3.
               int reqDay = endDate.DifDays(startDate) + 1;
               // The yearly check allows exactly reaching the cap. With MyEste 15 and 10 days
               // used, a 5-day request passes and a 6-day request fails.
               if (rowParam.MyEste >= dayUse + reqDay)
               {
                   DateTime startdate, enddate;
                   // Periods begin on StartDay of a month. A start date whose day is before
                   // StartDay belongs to the period from StartDay of the previous month to the day
                   // before StartDay of its own month. Example: with StartDay 21, day 10 of month
                   // 5 falls in 21/04 to 20/05.
                   if (ShDate.DayOf(startDate) < rowParam.StartDay)
                   {
                       startdate =
                           ShDate.StrToDate(string.Format("{0}/{1}/{2}",
                                                                    ShDate.YearOf(startDate).ToString()
                                                                    .ConvertToFourDigitNumber(),
                                                                    (ShDate.MonthOf(startDate) - 1).ConvertToTowDigitNumber(),
                                                                    ((int)rowParam.StartDay).ConvertToTowDigitNumber()));
                       enddate =
                          ShDate.StrToDate(string.Format("{0}/{1}/{2}",
                                                                    ShDate.YearOf(startDate).ToString()
                                                                    .ConvertToFourDigitNumber(),
                                                                    ((int)ShDate.MonthOf(startDate))
                                                                    .ConvertToTowDigitNumber(),
                                                                    ((int)rowParam.StartDay).ConvertToTowDigitNumber()))
                               .AddDays(-1);
                   }
                   else
                   {
                       // On or after StartDay, the period runs from StartDay of the start date's
                       // month to the day before StartDay of the next month.
                       startdate =
                           ShDate.StrToDate(string.Format("{0}/{1}/{2}",
                                                                    ShDate.YearOf(startDate).ToString()
                                                                    .ConvertToFourDigitNumber(),
                                                                    ((int)ShDate.MonthOf(startDate))
                                                                    .ConvertToTowDigitNumber(),
                                                                    ((int)rowParam.StartDay).ConvertToTowDigitNumber()));
                       enddate =
                           ShDate.StrToDate(string.Format("{0}/{1}/{2}",
                                                                    ShDate.YearOf(startDate).ToString()
                                                                    .ConvertToFourDigitNumber(),
                                                                    (ShDate.MonthOf(startDate) + 1).ConvertToTowDigitNumber(),
                                                                   ((int)rowParam.StartDay).ConvertToTowDigitNumber()))
                               .AddDays(-1);
                   }

                   // A request that ends inside the period is checked once: period usage plus
                   // reqDay must not exceed EmpEste.
                   if (endDate <= enddate)
                   {
                       double myDayUse = WorkFlowsDatabase.Instance.MorMam.UsedMorMam(empNo, 60, startdate.Date.ToOADate(),
                                                                    enddate.Date.ToOADate());
                       if (rowParam.EmpEste < myDayUse + reqDay)
                       {
                           msg = "مدت در خواست استعلاجی بیشتر از سقف مجاز است";
                           result = false;
                       }
                   }
                   else
                   {
                       // A request that crosses the period end is split. The first part counts the
                       // days from the request start through enddate, inclusive, and its usage is
                       // also read from the request start rather than the period start.
                       int remainDayUse = startDate.DifDays(enddate) + 1;
                       double myDayUse = WorkFlowsDatabase.Instance.MorMam.UsedMorMam(empNo, 60, startDate.ToOADate(),
                                                                                        enddate.ToOADate());
                       if (rowParam.EmpEste >= myDayUse + remainDayUse)
                       {
                           // The second part counts enddate.DifDays(endDate) days with no +1, and
                           // reads usage in the next period, found by moving both bounds forward
                           // one month with DateTime.AddMonths.
                           int remainDayUse2 = enddate.DifDays(endDate);
                           double myDayUse2 = WorkFlowsDatabase.Instance.MorMam.UsedMorMam(empNo, 60,
                                                                                         startdate.AddMonths(1).ToOADate(),
                                                                                         enddate.AddMonths(1).ToOADate());
                           if (rowParam.EmpEste < myDayUse2 + remainDayUse2)
                           {
                               msg = "مدت در خواست استعلاجی بیشتر از سقف مجاز است";
                               result = false;
                           }
                       }
                       else
                       {
                           msg = "مدت در خواست استعلاجی بیشتر از سقف مجاز است";
                           result = false;
                       }
                   }
               }
               else
               {
                   msg = "مدت در خواست استعلاجی بیشتر از سقف مجاز است";
                   result = false;
               }
               // remain is always set once the caps exist. It is computed from the yearly cap MyEste
               // and the yearly usage plus the requested days, so it can be negative.
               remain = string.Format("مانده مرخصی استعلاجی برابر {0} روز می باشد.", (rowParam.MyEste - (dayUse + reqDay)));
               return result;
           }
       }

       /// <summary>
       /// Counts the employee's requests between two dates, split into pending, approved and
       /// rejected, and returns the counts in a RequestExistCountRow.
       /// </summary>
       public RequestExistCountRow RequestsIsExist(DateTime startDate, DateTime endDate, double empNo)
    {
        // Setting 23:59:59 has no effect on what is sent, because .Date below drops the time
        // again. The command always receives midnight of each day.
        var startDate1 = new DateTime(startDate.Year, startDate.Month, startDate.Day, 23, 59, 59);
        var endDate1 = new DateTime(endDate.Year, endDate.Month, endDate.Day, 23, 59, 59);
        DataTable result = this.ExecuteDataTable("WF_RequestsIsExist", startDate1.Date, endDate1.Date, empNo);
        RequestExistCountRow row = new RequestExistCountRow();
        // The result is grouped by IsFinalApproved. A missing group makes the Select return no
        // rows, and the resulting exception leaves that count at 0. NullTrueCount is pending plus
        // approved.
        try
        {
            row.NullCount = System.Convert.ToInt32(result.Select("IsFinalApproved is null")[0]["cnt"]);
        }
        catch { row.NullCount = 0; }
        try
        {
            row.TrueCount = System.Convert.ToInt32(result.Select("IsFinalApproved=1")[0]["cnt"]);
        }
        catch { row.TrueCount = 0; }
        try
        {
            row.FalseCount = System.Convert.ToInt32(result.Select("IsFinalApproved=0")[0]["cnt"]);
        }
        catch { row.FalseCount = 0; }
        try
        {
            row.NullTrueCount = row.NullCount + row.TrueCount;
        }
        catch { row.NullTrueCount = 0; }
        return row;
    }


       /// <summary>
       /// Splits the counts the same way as RequestsIsExist, but for one request type, operation
       /// and time range on a single start date. Missing groups again give 0.
       /// </summary>
       public RequestExistCountRow RequestsIsExistByType(DateTime startDate, double empNo, short rType,int operationsId,int startTime,int endTime)
       {
           DataTable result = this.ExecuteDataTable("WF_RequestsIsExistByType", startDate, empNo, rType, operationsId,startTime,endTime);
           RequestExistCountRow row = new RequestExistCountRow();
           try
           {
               row.NullCount = System.Convert.ToInt32(result.Select("IsFinalApproved is null")[0]["cnt"]);
           }
           catch { row.NullCount = 0; }
           try
           {
               row.TrueCount = System.Convert.ToInt32(result.Select("IsFinalApproved=1")[0]["cnt"]);
           }
           catch { row.TrueCount = 0; }
           try
           {
               row.FalseCount = System.Convert.ToInt32(result.Select("IsFinalApproved=0")[0]["cnt"]);
           }
           catch { row.FalseCount = 0; }
           try
           {
               row.NullTrueCount = row.NullCount + row.TrueCount;
           }
           catch { row.NullTrueCount = 0; }
           return row;
       }

       /// <summary>
       /// Splits the counts the same way for hourly requests in a time range. requestsID is sent as
       /// given and defaults to 0 when the caller names no request.
       /// </summary>
       public RequestExistCountRow RequestsHourlyIsExist(DateTime startDate, double empNo, int startTime, int endTime,int requestsID = 0)
       {
           DataTable result = this.ExecuteDataTable("WF_RequestsHourlyIsExist",startDate, empNo, startTime, endTime,requestsID);
           RequestExistCountRow row = new RequestExistCountRow();
           try
           {
               row.NullCount = System.Convert.ToInt32(result.Select("IsFinalApproved is null")[0]["cnt"]);
           }
           catch { row.NullCount = 0; }
           try
           {
               row.TrueCount = System.Convert.ToInt32(result.Select("IsFinalApproved=1")[0]["cnt"]);
           }
           catch { row.TrueCount = 0; }
           try
           {
               row.FalseCount = System.Convert.ToInt32(result.Select("IsFinalApproved=0")[0]["cnt"]);
           }
           catch { row.FalseCount = 0; }
           try
           {
               row.NullTrueCount = row.NullCount + row.TrueCount;
           }
           catch { row.NullTrueCount = 0; }
           return row;
       }

       /// <summary>
       /// Both arguments arrive as text. curEmpNo is parsed as a double, and startDate as an OLE
       /// Automation day number reduced to its date part; text that does not parse throws here. A
       /// missing row yields an empty RequestCountRow instead of null.
       /// </summary>
       public RequestCountRow GetSubmitCount(string curEmpNo, string startDate)
       {
           DataRow result =
               this.ExecuteDataRow("WF_GetSubmitCountRequest",
                                   System.Convert.ToDouble(curEmpNo), DateTime.FromOADate(System.Convert.ToDouble(startDate)).Date);
           return result != null ? new RequestCountRow(result) : new RequestCountRow();
       }

       /// <summary>
       /// Returns the count from WF_RequestsCountByEmpNO for the action's numeric value. It returns
       /// -1 when the scalar is null and 0 on any exception, and Insert's count check treats both
       /// as within the limit.
       /// </summary>
       public int GetRequestsCount(double curEmpNo,ActionEnum actionStatus)
       {
           try
           {
               int actionStatusInt = System.Convert.ToInt32(actionStatus);
               object temp = this.ExecuteScalar("WF_RequestsCountByEmpNO",
                                   curEmpNo, actionStatusInt);
               return temp != null ? System.Convert.ToInt32(temp) : -1;
           }
           catch
           {
               return 0;
           }
       }

       /// <summary>
       /// Returns WF_GetNewRequest's table for the approver and start date unchanged.
       /// </summary>
       public DataTable GetNewRequest(double curEmpNo, DateTime startDate)
       {
           return this.ExecuteDataTable("WF_GetNewRequest", curEmpNo, startDate);
       }

       /// <summary>
       /// Selects pending requests for this approver that were submitted in the last 20 seconds by
       /// the database server's clock, with the card title and the employee's name fields joined
       /// in.
       /// </summary>
       public DataTable GetNewRequestWithRequestId(double curEmpNo)
       {
           string cmd = @"SELECT r.*,c.TITLE,e.[NAME],e.FAMILY FROM Requests r 
JOIN CARDS c ON  r.[Type] = c.CARD_NO 
JOIN EMPLOYEE e ON  e.EMP_NO = r.EMP_NO 
WHERE  r.IsFinalApproved IS NULL AND r.SubmittedDate >= DATEADD(second,-20, GETDATE()) AND  
       r.CurEmp_NO = " + curEmpNo;

           return this.ExecuteDataTable(CommandType.Text, cmd);
       }

       /// <summary>
       /// Returns WF_RequestGetNotExecute's rows for one employee. ManageNotExecuteRequest applies
       /// each of them.
       /// </summary>
       public DataTable GetNotExecute(DateTime startDate, double empNo)
       {
           return this.ExecuteDataTable("WF_RequestGetNotExecute", startDate, empNo);
       }

       /// <summary>
       /// Returns the same kind of rows as GetNotExecute, but for every employee.
       /// </summary>
       public DataTable GetAllNotExecute(DateTime startDate)
       {
           return this.ExecuteDataTable("WF_RequestGetAllNotExecute", startDate);
       }

       /// <summary>
       /// Finds pending requests whose CurSection no longer matches any SECTIONS row, together with
       /// the employee's present section and that section's EmpManager, for RepairRequest to
       /// reassign.
       /// </summary>
       public DataTable GetNeedRepairRequest()
       {
           string cmd = @"SELECT r.RequestsID,r.EMP_NO,e.SEC_NO,s.EmpManager  FROM Requests r  
 JOIN EMPLOYEE e ON e.EMP_NO = r.EMP_NO 
 JOIN SECTIONS s ON s.SEC_NO = e.SEC_NO 
WHERE r.IsFinalApproved IS NULL AND r.CurSection NOT IN(SELECT s.SEC_NO FROM SECTIONS s)";
           return this.ExecuteDataTable(CommandType.Text, cmd);
       }

       /// <summary>
       /// Applies each not-executed request through SaveToPwKara. The request's own
       /// ApprovalByManagerEmpNo is used as the approver and "WF" as the password argument.
       /// currentEmpNo only selects the rows, and every message is discarded.
       /// </summary>
       public void ManageNotExecuteRequest(DateTime startDate,double currentEmpNo,short registerTolerance)
       {
           DataTable dt = (WorkFlowsDatabase.Instance.Requests.GetNotExecute(startDate, currentEmpNo));
           foreach (DataRow row in dt.Rows)
           {
               RequestRow reqInc = new RequestRow(row);
                   string msg = "";
                   WorkFlowsDatabase.Instance.Requests.SaveToPwKara(reqInc, reqInc.ApprovalByManagerEmpNo, "WF", ref msg,registerTolerance);
           }
           
       }

       /// <summary>
       /// Does the same as ManageNotExecuteRequest for all employees, but collects each message
       /// followed by a newline. A request that produced no message still adds one empty line.
       /// </summary>
       public string ManageAllNotExecuteRequest(DateTime startDate,short registerTolerance)
       {
           string msgErr = string.Empty;
           DataTable dt = (WorkFlowsDatabase.Instance.Requests.GetAllNotExecute(startDate));
           foreach (DataRow row in dt.Rows)
           {
               RequestRow reqInc = new RequestRow(row);
               string msg = "";
               WorkFlowsDatabase.Instance.Requests.SaveToPwKara(reqInc, reqInc.ApprovalByManagerEmpNo, "WF", ref msg,registerTolerance);
               msgErr += msg + "\n";
           }
           return msgErr;
       }

       /// <summary>
       /// Writes the approver and section directly and returns the affected-row count. The
       /// parameterless overload below calls it for each request it reassigns.
       /// </summary>
       public int RepairRequest(double curEmpNo, int curSection, int requestsId)
       {
           string cmd = "UPDATE Requests SET CurEmp_NO = " + curEmpNo + " , CurSection = " + curSection +
                        " WHERE RequestsID=" + requestsId;
           return this.ExecuteNonQuery(CommandType.Text, cmd);
       }

       /// <summary>
       /// Reassigns each request found by GetNeedRepairRequest. The employee's section manager is
       /// used when it is set and at least 1. Otherwise GetManagerOfSection looks one up, and it
       /// may also change secNo through ref before both are written.
       /// </summary>
       public void RepairRequest()
       {
           DataTable dt = GetNeedRepairRequest();
           foreach (DataRow row in dt.Rows)
           {
               var secNo = row["SEC_NO"].CastInt();
               var requestsId = System.Convert.ToInt32(row["RequestsID"]);
               double empManager;
               if ((row["EmpManager"] is DBNull || System.Convert.ToDouble(row["EmpManager"]) < 1))
               {
                   var empNo = System.Convert.ToDouble(row["EMP_NO"]);
                   empManager = WorkFlowsDatabase.Instance.Sections.GetManagerOfSection(empNo, ref secNo);
               }
               else
               {
                   empManager = System.Convert.ToDouble(row["EmpManager"]);
               }
               WorkFlowsDatabase.Instance.Requests.RepairRequest(empManager,
                                                                 secNo, requestsId);

           }
       }

       /// <summary>
       /// Applies an approved request to the attendance data and marks it accepted. It returns
       /// false early when access is denied or a required write fails, and then the request record
       /// is not touched. Otherwise it returns AcceptRequest's result. msg always has the form
       /// "RequestsId#text".
       /// </summary>
       public bool SaveToPwKara(RequestRow reqInc, double currentEmpNo, string userPassword, ref string msg,short registerTolerance)
       {
           string erroAccess = string.Empty;
           // A denied check stops here, before any attendance write. erroAccess is filled only
           // when a monthly or section sum was exceeded, and is empty otherwise.
           if (!this.CheckAccess(reqInc, currentEmpNo, ref erroAccess))
           {
               msg = reqInc.RequestsId + "#" + string.Format("شما مجاز به تایید مجوز " + reqInc.Title + " نمی باشید.") +
                     erroAccess;
               return false;
           }
           DataRow dtTaradod = null;
           string remain = "";
           AcceptCodeEnum acceptCode = 0;
           bool isDay = System.Convert.ToBoolean(reqInc.IsDay);
           
               // Accept code 21 undoes the request instead of applying it. The method returns true
               // only when RevokeRequest reports no failed step, and AcceptRequest below is not
               // reached.
               if (reqInc.AcceptCode == 21)
               {
                   var r = WorkFlowsDatabase.Instance.Requests.RevokeRequest(reqInc, isDay, ref dtTaradod, currentEmpNo);
                   return r < 1;
               }

           string duration = reqInc.Duration;

           // While parallel approvals are still open, no attendance data is written. The request
           // is accepted with code NeedACcept, and its duration is cleared at the end.
           if(WorkFlowsDatabase.Instance.ParallelApprove.HaveNotAccept(reqInc.RequestsId,reqInc.Type))
           {
               acceptCode = AcceptCodeEnum.NeedACcept;
               msg = reqInc.RequestsId + "#نیاز به تایید کارشناس دارد";
           }else
           {
               switch ((WFCardNoEnum)reqInc.Type)
               {
                   case WFCardNoEnum.Service:
                       // An empty Duration is inserted as 0. Any other text must parse as a short,
                       // or short.Parse throws. Only a false result from DataFile.Insert returns
                       // false.
                       if (WorkFlowsDatabase.Instance.DataFile.Insert(reqInc.Duration == "" ? (short)0 : short.Parse(reqInc.Duration),
                                                                      reqInc.StartDate.ToOADate(), (short)reqInc.StartHour,
                                                                      reqInc.EmpNo, true, 0))
                           break;
                       msg = reqInc.RequestsId + "#خطا در ثبت تردد وجود دارد";
                       return false;

                   // The existing attendance record at the start date and hour is required. An
                   // EndHour below 1 deletes it. Otherwise UpdateByModify moves it from StartHour
                   // to EndHour, using the DATE_ of the first row found.
                   case WFCardNoEnum.ServiceLeave:


                       DataTable dt =
                           WorkFlowsDatabase.Instance.DataFile.GetDataByDateAndTime(reqInc.EmpNo,
                                                                                               reqInc.StartDate.ToOADate(),
                                                                                               (short)reqInc.StartHour);
                       if (dt != null && dt.Rows.Count > 0)
                       {

                           if (reqInc.EndHour < 1)
                           {
                               WorkFlowsDatabase.Instance.DataFile.Delete(reqInc.StartDate.ToOADate(),
                                                                          (short)reqInc.StartHour,
                                                                          reqInc.EmpNo);

                           }
                           else
                           {

                               WorkFlowsDatabase.Instance.DataFile.UpdateByModify(
                                   System.Convert.ToDateTime(dt.Rows[0]["DATE_"]).Date.ToOADate(), (short)reqInc.StartHour,
                                   (short)reqInc.EndHour,
                                   reqInc.EmpNo, reqInc.Duration == "" ? (short)0 : short.Parse(reqInc.Duration), true);
                           }

                           break;
                       }
                       msg = reqInc.RequestsId + "#در تاریخ " +
                                 ShDate.CompleteDateName(reqInc.StartDate) +
                                 " ترددی برای " + reqInc.FullName + " وجود ندارد";
                       return false;

                   // Both card types keep the record's hour, passing StartHour as both the old and
                   // the new hour, and store the request Type as the record's value with the flag
                   // set to false.
                   case WFCardNoEnum.ServiceLeaveMission:
                   case WFCardNoEnum.LegalPoliceLeaveUntaxed:
                       DataTable dt1 =
                           WorkFlowsDatabase.Instance.DataFile.GetDataByDateAndTime(reqInc.EmpNo,
                                                                                               reqInc.StartDate.ToOADate(),
                                                                                               (short)reqInc.StartHour);
                       if (dt1 != null && dt1.Rows.Count > 0)
                       {
                           WorkFlowsDatabase.Instance.DataFile.UpdateByModify(
                               System.Convert.ToDateTime(dt1.Rows[0]["DATE_"]).Date.ToOADate(), (short)reqInc.StartHour,
                               (short)reqInc.StartHour,
                               reqInc.EmpNo, reqInc.Type, false);
                           break;
                       }
                       msg = reqInc.RequestsId + "#در تاریخ " +
                                 ShDate.CompleteDateName(reqInc.StartDate) +
                                 " ترددی برای " + reqInc.FullName + " وجود ندارد";
                       return false;

                   // Writes a group record on the start date. When that succeeds and Duration is
                   // not "0", a second record with the two hours swapped goes on the start date
                   // plus Duration days: Duration "3" from day 1 lands on day 4. Only a failing
                   // second write returns false.
                   case WFCardNoEnum.Transfer:
                       if (WorkFlowsDatabase.Instance.EmpGrps.Insert(reqInc.EmpNo,
                                                                                 reqInc.StartDate.Date.ToOADate(),
                                                                                 reqInc.EndHour,
                                                                                 reqInc.StartHour) &&
                           reqInc.Duration != "0")
                       {
                           if (!WorkFlowsDatabase.Instance.EmpGrps.Insert(reqInc.EmpNo,
                                                                          reqInc.StartDate.AddDays(
                                                                              double.Parse(reqInc.Duration)).ToOADate(),
                                                                          reqInc.StartHour, reqInc.EndHour))
                           {
                               msg = reqInc.RequestsId + "#در برنامه حضور غیاب اعمال نشد!!";
                               return false;
                           }

                       }

                       break;
                   // Writes one Overs entry per day from StartDate to EndDate inclusive: days 3 to
                   // 5 give j = 0, 1 and 2. An existing row for the day is updated and keeps its
                   // TIME_, and a missing one is inserted. A null EndDate writes nothing and still
                   // reaches AcceptRequest.
                   case WFCardNoEnum.ConferenceWithTax:

                       if (reqInc.EndDate != null)
                       {

                           TimeSpan timeSpan = ((DateTime)reqInc.EndDate).Date.Subtract(reqInc.StartDate.Date);
                           for (int j = 0; j <= timeSpan.Days; j++)
                           {
                               DataTable dt2 = WorkFlowsDatabase.Instance.Overs.GetDataByEmpNo(reqInc.EmpNo,
                                                                                               reqInc.StartDate.AddDays(j).ToOADate());
                               if (dt2 != null && dt2.Rows.Count > 0)
                               {
                                   if (!WorkFlowsDatabase.Instance.Overs.Update(reqInc.EmpNo,
                                                                                System.Convert.ToDateTime(dt2.Rows[0]["DATE_"])
                                                                                    .ToOADate(),
                                                                                short.Parse(reqInc.Duration),
                                                                                (DateTime.Now).Date.ToOADate(),
                                                                                currentEmpNo.ToString(ciEN),
                                                                                System.Convert.ToInt16(dt2.Rows[0]["TIME_"])))
                                   {
                                       msg = reqInc.RequestsId + "#" + reqInc.Title + " برای " + reqInc.FullName + "در برنامه حضور غیاب اعمال نشد!!";
                                       return false;
                                   }
                               }
                               else
                               {
                                   if (!WorkFlowsDatabase.Instance.Overs.Insert(reqInc.EmpNo, reqInc.StartDate.AddDays(j).ToOADate(),
                                                                                short.Parse(reqInc.Duration), DateTime.Now.Date.ToOADate(), currentEmpNo.ToString(ciEN)))
                                   {
                                       msg = reqInc.RequestsId + "#" + reqInc.Title + " برای " + reqInc.FullName + "در برنامه حضور غیاب اعمال نشد!!";
                                       return false;
                                   }
                               }
                           }
                       }
                       break;
                   case WFCardNoEnum.ConferenceWithoutTax:
                       // StartHour 0 selects operation value 7, StartHour 1 selects 4, and any
                       // other hour leaves 0, which is then passed to MorMam.Insert with code 57.
                       short tempOperationsIdKara = 0;
                       if (reqInc.StartHour == 0)
                       {
                           tempOperationsIdKara = 7;
                       }
                       else if (reqInc.StartHour == 1)
                       {
                           tempOperationsIdKara = 4;
                       }
                       // The approver number, password and current time each pass through
                       // UtilitiesTools.ConvertXorToString. The date 1899-12-30 converts to OLE
                       // Automation day 0.
                       if (WorkFlowsDatabase.Instance.MorMam.Insert(
                           reqInc.EmpNo, null, double.Parse(reqInc.Duration), null, 57, reqInc.Description,
                           null, UtilitiesTools.ConvertXorToString(currentEmpNo.ToString(ciEN)),
                           UtilitiesTools.ConvertXorToString(userPassword), null,
                           UtilitiesTools.ConvertXorToString(DateTime.Now.ToShortTimeString()), null, tempOperationsIdKara,
                           DateTime.Now.Date.ToOADate(), reqInc.StartDate.Date.ToOADate(),
                           new DateTime(1899, 12, 30).ToOADate(),
                           DateTime.Now.Date.ToOADate()))
                           break;
                       msg = reqInc.RequestsId + "#" + reqInc.Title + " برای " + reqInc.FullName + "در برنامه حضور غیاب اعمال نشد!!";
                       return false;

                   default:
                   {
                       // Day-based cards refuse the request when MorMam already has an entry
                       // overlapping its dates. That check runs only when EndDate is set.
                       if (isDay)
                       {
                           if (reqInc.EndDate != null)
                           {
                               if (WorkFlowsDatabase.Instance.MorMam.IsExist(reqInc.StartDate.ToOADate(), ((DateTime)reqInc.EndDate).ToOADate(), reqInc.EmpNo) > 0)
                               {
                                   msg = reqInc.RequestsId + "#شما مجاز به تایید نمی باشید." + "\n در تاریخ " + ShDate.CompleteDateName(reqInc.StartDate) + " درخواست روزانه برای " + reqInc.FullName + " وجود دارد.";
                                   return false;
                               }
                           }

                           // Card 60 must also pass CheckEsteh. Its message is prefixed with the
                           // request id before the method returns false.
                           if (reqInc.Type == 60)
                           {
                               if (reqInc.EndDate != null)
                               {
                                   if (!WorkFlowsDatabase.Instance.Requests.CheckEsteh(reqInc.EmpNo, reqInc.StartDate.Date,
                                                                                       ((DateTime)reqInc.EndDate).Date, ref remain, ref msg))
                                   {
                                       msg = reqInc.RequestsId + "#" + msg;
                                       return false;
                                   }
                               }
                           }


                           int resultInsert = 0;
                           // Operations 3 and 5 both insert through MorMam.Insert. Only operation
                           // 5 also inspects resultInsert, for -2 and -3. Any other operation
                           // writes nothing and the request is still accepted.
                           switch (reqInc.OperationsId)
                           {
                               case 3:
                                   if (!WorkFlowsDatabase.Instance.MorMam.Insert(reqInc,
                                                                                 UtilitiesTools.ConvertXorToString(
                                                                                     currentEmpNo.ToString(ciEN)),
                                                                                 UtilitiesTools.ConvertXorToString(userPassword),
                                                                                 reqInc.StartDate.DateToStr(),
                                                                                 ShDate.IsLeapYear(ShDate.CurrentYear()),
                                                                                 ref resultInsert))
                                   {
                                       msg = reqInc.RequestsId + "#مشکل ثبت در حضور و غیاب";
                                       return false;
                                   }


                                   break;
                               case 5:
                                   if (!WorkFlowsDatabase.Instance.MorMam.Insert(reqInc,
                                                                                 UtilitiesTools.ConvertXorToString(
                                                                                     currentEmpNo.ToString(ciEN)),
                                                                                 UtilitiesTools.ConvertXorToString(userPassword),
                                                                                 reqInc.StartDate.DateToStr(),
                                                                                 ShDate.IsLeapYear(ShDate.CurrentYear()),
                                                                                 ref resultInsert))
                                   {
                                       msg = reqInc.RequestsId + "#مشکل ثبت در حضور و غیاب";
                                       return false;
                                   }
                                   if (resultInsert == -2)
                                   {
                                       msg = reqInc.RequestsId + "#گروه چرخشي براي گروه جاری تعريف نشده";
                                       return false;
                                   }
                                   if (resultInsert == -3)
                                   {
                                       msg = reqInc.RequestsId + "#گروه چرخشي براي " + reqInc.FullName + " تعريف نشده";
                                       return false;
                                   }
                                   break;


                           }
                       }
                       else
                       {
                           // The card type is copied so UpdateTimeStatus can change it through
                           // ref. A value of -1 after a failure selects ErrNoTraffic instead of
                           // Err.
                           short cashtype = reqInc.Type;
                           switch (reqInc.OperationsId)
                           {
                               case 3:
                               case 5:
                                   // The time write waits until registerTolerance minutes have
                                   // passed since StartDate, unless the tolerance is 0. With
                                   // tolerance 30, a start of 09:00 and now 09:20, 20 is below 30,
                                   // so the code becomes NeedPostponed and nothing is written.
                                   if((DateTime.Now.Subtract(reqInc.StartDate).TotalMinutes >= registerTolerance) || registerTolerance==0)
                                   {
                                   if (!WorkFlowsDatabase.Instance.DataFile.UpdateTimeStatus(reqInc.StartDate.Date.ToOADate(), (short)
                                                                                  reqInc.StartHour,
                                                                             (short)reqInc.EndHour,
                                                                             reqInc.EmpNo, ref cashtype,
                                                                             out dtTaradod, reqInc.Duration,reqInc.IsFirstTimeShift))
                                   {
                                       // A failed time write does not return early. The request is
                                       // still accepted below, with the error code and the message
                                       // set here.
                                       if (cashtype == -1)
                                       {
                                           acceptCode = AcceptCodeEnum.ErrNoTraffic;
                                           msg = reqInc.RequestsId + "#در تاریخ " +
                                                 ShDate.CompleteDateName(reqInc.StartDate) +
                                                 " ترددی در بازه درخواستی برای " + reqInc.FullName + " وجود ندارد";
                                       }
                                       else
                                       {
                                           acceptCode = AcceptCodeEnum.Err;
                                           msg = reqInc.RequestsId + "#در برنامه حضور غیاب ثبت نشد!!";
                                       }
                                   }
                                   }
                                   else
                                   {
                                       acceptCode = AcceptCodeEnum.NeedPostponed;
                                       msg = reqInc.RequestsId + "#در برنامه حضور غیاب ثبت نشد!!مدت انتظار تایید";
                                   }
                                   break;
                               case 4:
                                   // A request whose status is End updates the time status and
                                   // then adds two 0 records at EndHour and EndHour+1. Any other
                                   // status writes four records, with the card type at
                                   // StartHour+1. These insert results are not checked, and
                                   // RevokeRequest deletes the same hours.
                                   if (reqInc.Status == StatusEnum.End)
                                   {
                                       if (!WorkFlowsDatabase.Instance.DataFile.UpdateTimeStatus(reqInc.StartDate.Date.ToOADate(), (short)
                                                                                  reqInc.StartHour,
                                                                             (short)reqInc.EndHour,
                                                                             reqInc.EmpNo, ref cashtype,
                                                                             out dtTaradod, reqInc.Duration))
                                       {
                                           if (cashtype == -1)
                                           {
                                               acceptCode = AcceptCodeEnum.ErrNoTraffic;
                                               msg = reqInc.RequestsId + "#در تاریخ " +
                                                     ShDate.CompleteDateName(reqInc.StartDate) +
                                                     " ترددی در بازه درخواستی برای " + reqInc.FullName + " وجود ندارد";
                                           }
                                           else
                                           {
                                               acceptCode = AcceptCodeEnum.Err;
                                               msg = reqInc.RequestsId + "#در برنامه حضور غیاب ثبت نشد!!";
                                           }
                                       }
                                       else
                                       {
                                           WorkFlowsDatabase.Instance.DataFile.Insert(0, reqInc.StartDate.ToOADate(), (short)reqInc.EndHour,
                                                                             reqInc.EmpNo, true, 1);
                                           WorkFlowsDatabase.Instance.DataFile.Insert(0, reqInc.StartDate.ToOADate(), (short)(reqInc.EndHour + 1),
                                                                             reqInc.EmpNo, true, 1);
                                       }
                                   }
                                   else
                                   {
                                       WorkFlowsDatabase.Instance.DataFile.Insert(0, reqInc.StartDate.ToOADate(), (short)reqInc.StartHour,
                                                                        reqInc.EmpNo, true, 1);
                                       WorkFlowsDatabase.Instance.DataFile.Insert(reqInc.Type, reqInc.StartDate.ToOADate(), (short)(reqInc.StartHour + 1),
                                                                        reqInc.EmpNo, true, 1);
                                       WorkFlowsDatabase.Instance.DataFile.Insert(0, reqInc.StartDate.ToOADate(), (short)reqInc.EndHour,
                                                                         reqInc.EmpNo, true, 1);
                                       WorkFlowsDatabase.Instance.DataFile.Insert(0, reqInc.StartDate.ToOADate(), (short)(reqInc.EndHour + 1),
                                                                         reqInc.EmpNo, true, 1);
                                   }

                                   break;
                           }

                       }
                       break;
                   }
               }
           }

           // duration is set again from the request, then cleared only for NeedACcept, so
           // AcceptRequest stores an empty requested time in that case.
           duration = reqInc.Duration;
           if (acceptCode == AcceptCodeEnum.NeedACcept)
               duration = string.Empty;

           // dtTaradod is set only through UpdateTimeStatus's out parameter. When it holds a row,
           // that row's TIME_ and Tolerance are sent with the acceptance.
           if (dtTaradod != null)
               return WorkFlowsDatabase.Instance.Requests.AcceptRequest(true, currentEmpNo,
                                                                    reqInc.RequestsId, "", (short)acceptCode, duration, System.Convert.ToInt32(dtTaradod["TIME_"]), System.Convert.ToInt32(dtTaradod["Tolerance"]));
           return WorkFlowsDatabase.Instance.Requests.AcceptRequest(true, currentEmpNo,
                                                          reqInc.RequestsId, "", (short)acceptCode,duration,null,null);
       }

       /// <summary>
       /// When currentEmpNo matches the requester's EmpMngr text, formatted with ciEN, the limits
       /// are built from the employee's Duty, Leave and LeaveOut (DBNull counts as 0) plus large
       /// fixed values. Otherwise they come from LimitedManager for the request's current approver
       /// and section. The per-request check runs before the monthly one.
       /// </summary>
       private bool CheckAccess(RequestRow reqRow, double currentEmpNo, ref string erroAccess)
       {
           LimitedManagerRow lmRow = null;
           DataRow dr = WorkFlowsDatabase.Instance.Employee.GetDataByEmpNo(reqRow.EmpNo);
           if (dr != null && dr["EmpMngr"].ToString().Equals(currentEmpNo.ToString(ciEN)))
           {
               lmRow = new LimitedManagerRow();
               lmRow.LimitDailyDuty = dr["Duty"] is DBNull ? 0 : System.Convert.ToInt16(dr["Duty"]);
               lmRow.LimitDailyLeave = dr["Leave"] is DBNull ? 0 : System.Convert.ToInt16(dr["Leave"]);
               lmRow.LimitDailyLeaveOut = dr["LeaveOut"] is DBNull ? 0 : System.Convert.ToInt16(dr["LeaveOut"]);
               lmRow.LimitForgottenInOut = true;
               lmRow.LimitInOutCorrection = true;
               lmRow.LimitLeaveAddition = 9999;
               lmRow.LimitOverTime = 9999;
               // These fixed values decide which monthly queries run. 999 is not below 31, and
               // 99959 is not below 22000, so those sums are skipped. The 9999 values for overtime
               // and leave addition are below 22000, so those two monthly queries still run with a
               // limit of 9999.
               lmRow.LimitShiftReplace = 999;
               lmRow.LimitTimeDuty = 2359;
               lmRow.LimitTimeLeave = 2359;
               lmRow.LimitTimeDutyNoReturn = true;
               lmRow.LimitDailyDutyPerMonth = 999;
               lmRow.LimitDailyLeavePerMonth = 999;
               lmRow.LimitDailyLeaveOutPerMonth = 999;
               lmRow.LimitForgottenInOutPerMonth = true;
               lmRow.LimitInOutCorrectionPerMonth = true;
               lmRow.LimitLeaveAdditionPerMonth = 9999;
               lmRow.LimitOverTimePerMonth = 9999;
               lmRow.LimitShiftReplacePerMonth = 999;
               lmRow.LimitTimeDutyPerMonth = 99959;
               lmRow.LimitTimeLeavePerMonth = 99959;
               lmRow.LimitTimeDutyNoReturnPerMonth = true;
           }

           if (lmRow == null)
               lmRow = WorkFlowsDatabase.Instance.LimitedManager.GetData(reqRow.CurEmpNo, reqRow.CurSection);

           if (!HaveAccessLimitManagerPerRequest(lmRow, reqRow))
           {
               return false;
           }
           else
               return this.HaveAccessLimitManagerPerMonthAndSection(lmRow, reqRow, ref erroAccess);
       }

       /// <summary>
       /// Maps the request to an action with GetActionIdByCard and applies that action's monthly
       /// limit. A day limit below 31 or a time limit below 22000 triggers a WF_IsManagerAccess
       /// query. Any row it returns means the limit was reached, and that row's text goes into
       /// erroAccess.
       /// </summary>
       private bool HaveAccessLimitManagerPerMonthAndSection(LimitedManagerRow lmRow, RequestRow reqRow, ref string erroAccess)
       {
           ActionEnum reqStatus = WorkFlowsDatabase.Instance.Action.GetActionIdByCard(reqRow.Type, (short)reqRow.OperationsId, reqRow.IsDay);
           DataTable dt;
           switch (reqStatus)
           {
               case ActionEnum.ManualInOut:
                   if (lmRow.LimitDailyDutyPerMonth < 31)
                   {
                       dt = GetSumRequestInCurrentMonth(reqRow.EmpNo, (int)reqStatus, reqRow.IsDay, lmRow.LimitDailyDutyPerMonth);
                       if (dt != null && dt.Rows.Count > 0)
                       {
                           erroAccess = GetErroAccess(dt);
                           return false;
                       }
                   }
                   break;
               case ActionEnum.ClockedOut:
                   if (lmRow.LimitDailyLeavePerMonth < 31)
                   {
                       dt = GetSumRequestInCurrentMonth(reqRow.EmpNo, (int)reqStatus, reqRow.IsDay, lmRow.LimitDailyLeavePerMonth);
                       if (dt != null && dt.Rows.Count > 0)
                       {
                           erroAccess = GetErroAccess(dt);
                           return false;
                       }
                   }
                   break;
               case ActionEnum.OfficialDuty1:
                   if (lmRow.LimitTimeDutyPerMonth < 22000)
                   {
                       dt = GetSumRequestInCurrentMonth(reqRow.EmpNo, (int)reqStatus, reqRow.IsDay, lmRow.LimitTimeDutyPerMonth);
                       if (dt != null && dt.Rows.Count > 0)
                       {
                           erroAccess = GetErroAccess(dt);
                           return false;
                       }
                   }
                   break;
               case ActionEnum.Train:
                   if (lmRow.LimitTimeLeavePerMonth < 22000)
                   {
                       dt = GetSumRequestInCurrentMonth(reqRow.EmpNo, (int)reqStatus, reqRow.IsDay, lmRow.LimitTimeLeavePerMonth);
                       if (dt != null && dt.Rows.Count > 0)
                       {
                           erroAccess = GetErroAccess(dt);
                           return false;
                       }
                   }
                   break;
               case ActionEnum.ConferenceWithTax:
                   if (lmRow.LimitOverTimePerMonth < 22000)
                   {
                       dt = GetSumRequestInCurrentMonth(reqRow.EmpNo, (int)reqStatus, reqRow.IsDay, lmRow.LimitOverTimePerMonth);
                       if (dt != null && dt.Rows.Count > 0)
                       {
                           erroAccess = GetErroAccess(dt);
                           return false;
                       }
                   }

                   // The overtime action is also checked against its section. A missing section
                   // row denies access with no message. A DBNull or unparsable WF_LimitOverTime
                   // counts as 0, and any returned row denies access with the section title in the
                   // message.
                   var drEmp = WorkFlowsDatabase.Instance.Sections.GetByEmpNo(reqRow.EmpNo);
                   if (drEmp == null)
                       return false;

                   int wfLimitOverTime = 0;
                   if (!(drEmp["WF_LimitOverTime"] is DBNull))
                       int.TryParse(drEmp["WF_LimitOverTime"].ToString(), out wfLimitOverTime);


                   int secNo;
                   int.TryParse(drEmp["SEC_NO"].ToString(), out secNo);
                   dt = GetSectionOverTimeAccess(secNo, wfLimitOverTime, DateTime.Now);
                   if (dt != null && dt.Rows.Count > 0)
                   {
                       erroAccess = GetErroAccess(dt, "بخش");
                       return false;
                   }
                   break;
               // Boolean limits deny access when false, and leave erroAccess empty.
               case ActionEnum.ForgottenInOut:
                   if (!lmRow.LimitForgottenInOutPerMonth)
                   {
                       return false;
                   }
                   break;
               case ActionEnum.TrainAddition:
                   if (lmRow.LimitLeaveAdditionPerMonth < 22000)
                   {
                       dt =
                           GetSumRequestInCurrentMonth(reqRow.EmpNo, (int)reqStatus, reqRow.IsDay,
                                                                 lmRow.LimitLeaveAdditionPerMonth);
                       if (dt != null && dt.Rows.Count > 0)
                       {
                           erroAccess = GetErroAccess(dt);
                           return false;
                       }
                   }
                   break;
               case ActionEnum.ShiftReplace:
                   if (lmRow.LimitShiftReplacePerMonth < 31)
                   {
                       dt =
                           GetSumRequestInCurrentMonth(reqRow.EmpNo, (int)reqStatus, reqRow.IsDay,
                                                                 lmRow.LimitShiftReplacePerMonth);
                       if (dt != null && dt.Rows.Count > 0)
                       {
                           erroAccess = GetErroAccess(dt);
                           return false;
                       }
                   }
                   break;
               case ActionEnum.OfficialDuty2:
                   if (!lmRow.LimitTimeDutyNoReturnPerMonth)
                   {
                       return false;
                   }
                   break;
               case ActionEnum.ClockedOutOut:
                   if (lmRow.LimitDailyLeaveOutPerMonth < 31)
                   {
                       dt = GetSumRequestInCurrentMonth(reqRow.EmpNo, (int)reqStatus, reqRow.IsDay, lmRow.LimitDailyLeaveOutPerMonth);
                       if (dt != null && dt.Rows.Count > 0)
                       {
                           erroAccess = GetErroAccess(dt);
                           return false;
                       }
                   }
                   break;
               case ActionEnum.EntranceErr:
               case ActionEnum.ExitErr:
                   if (!lmRow.LimitInOutCorrectionPerMonth)
                   {
                       return false;
                   }
                   break;
           }
           // Actions with no case here are always allowed by the monthly check.
           return true;
       }



       /// <summary>
       /// Card types with their own case are decided here and never reach the operation switch. All
       /// other cards are checked by OperationsId. Duration is converted with Convert.ToInt32, so
       /// text that is not numeric throws.
       /// </summary>
       private static bool HaveAccessLimitManagerPerRequest(LimitedManagerRow lmRow, RequestRow reqRow)
       {
           switch ((WFCardNoEnum)reqRow.Type)
           {
               case WFCardNoEnum.ServiceLeaveMission:
               case WFCardNoEnum.ServiceLeave:
                   if (lmRow.LimitInOutCorrection)
                   {
                       return true;
                   }
                   else
                   {
                       return false;
                   }
               case WFCardNoEnum.Service:
                   if (!lmRow.LimitForgottenInOut)
                   {
                       return false;
                   }
                   // For this card, a Duration of "9" or "10" needs a LimitTimeDuty of at least 1,
                   // and "17" or "26" needs a LimitTimeLeave of at least 1. Other durations need
                   // only LimitForgottenInOut.
                   if ("9,10".Split(',').Contains(reqRow.Duration)
                          && lmRow.LimitTimeDuty < 1)
                   {
                       return false;
                   }
                   if ("17,26".Split(',').Contains(reqRow.Duration)
                          && lmRow.LimitTimeLeave < 1)
                   {
                       return false;
                   }
                   return true;
               case WFCardNoEnum.ConferenceWithoutTax:
                   if (lmRow.LimitLeaveAddition >= System.Convert.ToInt32(reqRow.Duration))
                   {
                       return true;
                   }
                   else
                   {
                       return false;
                   }
               case WFCardNoEnum.ConferenceWithTax:
                   if (lmRow.LimitOverTime >= System.Convert.ToInt32(reqRow.Duration))
                   {
                       return true;
                   }
                   else
                   {
                       return false;
                   }
               case WFCardNoEnum.Transfer:
                   if (lmRow.LimitShiftReplace >= System.Convert.ToInt32(reqRow.Duration))
                   {
                       return true;
                   }
                   else
                   {
                       return false;
                   }
           }
           switch (reqRow.OperationsId)
           {
               // For day requests, cards 59 and 70 are checked against LimitDailyLeaveOut and
               // other cards against LimitDailyLeave. Time requests use LimitTimeLeave. Example:
               // LimitDailyLeave 3 and Duration "4" is denied.
               case 5:
                   if (reqRow.IsDay)
                   {
                       if (reqRow.Type == 59 || reqRow.Type == 70)
                       {
                           return lmRow.LimitDailyLeaveOut >= System.Convert.ToInt32(reqRow.Duration);
                       }
                       return lmRow.LimitDailyLeave >= System.Convert.ToInt32(reqRow.Duration);
                   }
                   return lmRow.LimitTimeLeave >= System.Convert.ToInt32(reqRow.Duration);

               case 3:
                   if (reqRow.IsDay)
                   {
                       return lmRow.LimitDailyDuty >= System.Convert.ToInt32(reqRow.Duration);
                   }
                   return lmRow.LimitTimeDuty >= System.Convert.ToInt32(reqRow.Duration);

               // Operation 4 depends only on the boolean limit, not on the duration.
               case 4:
                   return System.Convert.ToBoolean(lmRow.LimitTimeDutyNoReturn);

           }
           return true;
       }

       /// <summary>
       /// Each row replaces msg, so only the last row's period and sum reach the caller. sumreq is
       /// padded to five digits and turned into time text, and the title defaults to the monthly
       /// label.
       /// </summary>
       private static string GetErroAccess(DataTable SumRequestInCurrentMonth, string title = "ماهیانه")
       {
           string msg = string.Empty;
           foreach (DataRow row in SumRequestInCurrentMonth.Rows)
           {
               msg = string.Format("دوره {0} مصرفی {2} {1} \n", row["Period"], UtilitiesTools.ConvertToTimeFormat(UtilitiesTools.ConvertToFiveDigitNumber(row["sumreq"].ToString())), title);
           }
           return msg;
       }

       /// <summary>
       /// Undoes what SaveToPwKara wrote and returns how many steps failed. Zero means every undo
       /// step and the final revoke acceptance succeeded. Types below 100 are undone by day flag
       /// and operation, and types 100, 101 and 103 have their own undo. Other types of 100 or more
       /// only get the final acceptance.
       /// </summary>
       public int RevokeRequest(RequestRow reqInc, bool isDay, ref DataRow dtTaradod, double currentEmpNo)
       {
           int sworkCnt = 0;
           if (reqInc.Type < 100)
           {
               if (isDay)
               {
                   switch (reqInc.OperationsId)
                   {
                       case 5:
                       case 3:
                           if (reqInc.EndDate != null)
                           {
                               // A deleted MorMam row is logged to LogMorMam, and a null result
                               // counts as one failure. A null EndDate skips the delete without
                               // counting a failure.
                               DataRow drMorMam = WorkFlowsDatabase.Instance.MorMam.Delete(reqInc.EmpNo,
                                                                                              reqInc.Type, UtilitiesTools.ConvertXorToString(currentEmpNo.ToString(ciEN)),
                                                                                              reqInc.StartDate.ToOADate(),
                                                                                              System.Convert.ToDateTime(reqInc.EndDate).
                                                                                                 ToOADate());
                               if (drMorMam != null)
                               {
                                   WorkFlowsDatabase.Instance.LogMorMam.Insert(drMorMam, currentEmpNo);
                               }
                               else
                               {
                                   sworkCnt += 1;
                               }
                           }
                           break;

                   }

               }
               else
               {
                   switch (reqInc.OperationsId)
                   {
                       case 5:
                       case 3:
                           // Time operations 3 and 5 use the UpdateTimeStatus overload without a
                           // ref card type, and its result is not counted.
                           WorkFlowsDatabase.Instance.DataFile.UpdateTimeStatus(reqInc.StartDate.Date.ToOADate(), (short)reqInc.StartHour, (short)reqInc.EndHour,
                                                                            reqInc.EmpNo, reqInc.Duration, reqInc.IsFirstTimeShift);
                           break;
                       case 4:
                           // For a status of End, the time status is updated and then the two
                           // records at EndHour and EndHour+1 are removed. Any other status
                           // removes all four hours that SaveToPwKara inserted.
                           if (reqInc.Status == StatusEnum.End)
                           {
                               short cashtype = 0;
                               if (!WorkFlowsDatabase.Instance.DataFile.UpdateTimeStatus(reqInc.StartDate.Date.ToOADate(), (short)reqInc.StartHour,
                                                                          (short)reqInc.EndHour,
                                                                     reqInc.EmpNo, ref cashtype,
                                                                     out dtTaradod, reqInc.Duration))
                               {

                                   sworkCnt += 1;
                               }
                               else
                               {
                                   WorkFlowsDatabase.Instance.DataFile.Delete(reqInc.StartDate.ToOADate(), (short)reqInc.EndHour,
                                                                     reqInc.EmpNo);
                                   WorkFlowsDatabase.Instance.DataFile.Delete(reqInc.StartDate.ToOADate(), (short)(reqInc.EndHour + 1),
                                                                     reqInc.EmpNo);
                               }
                           }
                           else
                           {
                               WorkFlowsDatabase.Instance.DataFile.Delete(reqInc.StartDate.ToOADate(), (short)reqInc.StartHour,
                                                                reqInc.EmpNo);
                               WorkFlowsDatabase.Instance.DataFile.Delete(reqInc.StartDate.ToOADate(), (short)(reqInc.StartHour + 1),
                                                                reqInc.EmpNo);
                               WorkFlowsDatabase.Instance.DataFile.Delete(reqInc.StartDate.ToOADate(), (short)reqInc.EndHour,
                                                                 reqInc.EmpNo);
                               WorkFlowsDatabase.Instance.DataFile.Delete(reqInc.StartDate.ToOADate(), (short)(reqInc.EndHour + 1),
                                                                 reqInc.EmpNo);
                           }
                           break;
                   }
               }
           }
           else
           {
               // Card 101 is undone in reverse: the record is looked up at EndHour. An EndHour
               // below 1 re-inserts a 0 record at StartHour, and otherwise UpdateByModify moves it
               // back to StartHour with value 0. A missing record counts as a failure.
               if (reqInc.Type == 101)
               {
                   var dt = WorkFlowsDatabase.Instance.DataFile.GetDataByDateAndTime(reqInc.EmpNo,
                                                                                               reqInc.StartDate.ToOADate(),
                                                                                               (short)reqInc.EndHour);
                   if (dt != null && dt.Rows.Count > 0)
                   {
                       if (reqInc.EndHour < 1)
                       {
                           if (!WorkFlowsDatabase.Instance.DataFile.Insert(0, reqInc.StartDate.ToOADate(), (short)reqInc.StartHour,
                                                              reqInc.EmpNo, true, 0))
                           {
                               sworkCnt += 1;
                           }
                       }
                       else
                       {
                           WorkFlowsDatabase.Instance.DataFile.UpdateByModify(
                               System.Convert.ToDateTime(dt.Rows[0]["DATE_"]).Date.ToOADate(), (short)reqInc.EndHour,
                               (short)reqInc.StartHour,
                               reqInc.EmpNo, 0, true);
                       }
                   }
                   else
                   {
                       sworkCnt += 1;
                   }
               }
               else if (reqInc.Type == 100)
               {
                   // Card 100 removes the single record written for it. A failed delete counts as
                   // one failure.
                   if (!WorkFlowsDatabase.Instance.DataFile.Delete(reqInc.StartDate.ToOADate(), (short)reqInc.StartHour,
                                                              reqInc.EmpNo))
                   {
                       sworkCnt += 1;
                   }
               }
               else if (reqInc.Type == 103)
               {
                   // Card 103 removes its Overs entries by request id, employee and start date.
                   if (!WorkFlowsDatabase.Instance.Overs.Delete(reqInc.RequestsId, reqInc.EmpNo, reqInc.StartDate))
                   {
                       sworkCnt += 1;
                   }
               }
           }

           // The revoke acceptance runs only when no earlier step failed. It records
           // reqInc.CurEmpNo, not currentEmpNo, as the approver.
           if (sworkCnt == 0 && !WorkFlowsDatabase.Instance.Requests.AcceptRequest(true, reqInc.CurEmpNo,
                                                                       reqInc.RequestsId, "", (short)AcceptCodeEnum.RevokeApprove))
           {
               sworkCnt += 1;
           }
           return sworkCnt;
       }

       /// <summary>
       /// Sums the pending durations of type 57 for the employee. A sum with no rows comes back as
       /// DBNull, and both DBNull and null give 0.
       /// </summary>
       public int GetSumDailyLeaveDurationByEmpNo(double empNo)
       {
           string cmd = @"SELECT SUM(CAST(r.Duration AS INT)) SumDuration FROM Requests r WHERE r.IsFinalApproved IS NULL AND r.[Type]=57 AND r.EMP_NO=" + empNo;
           object result = this.ExecuteScalar(CommandType.Text, cmd);
           if (!(result is DBNull) && result != null)
               return System.Convert.ToInt32(result);
           return 0;
       }

       /// <summary>
       /// Sums the pending durations of type 17 after each passes through dbo.Time2Min. No rows
       /// gives 0.
       /// </summary>
       public int GetSumTimeLeaveDurationByEmpNo(double empNo)
       {
           string cmd =
               @"SELECT SUM(dbo.Time2Min(CAST(r.Duration AS INT))) SumDuration FROM Requests r WHERE r.IsFinalApproved IS NULL AND r.[Type]=17 AND r.EMP_NO=" + empNo;
           object result = this.ExecuteScalar(CommandType.Text, cmd);
           if (!(result is DBNull) && result != null)
               return System.Convert.ToInt32(result);
           return 0;
       }

       /// <summary>
       /// Passes the limit to WF_IsManagerAccess. The access checks treat any returned row as the
       /// limit being exceeded.
       /// </summary>
       public DataTable GetSumRequestInCurrentMonth(double empNo, int actionId, bool isDay, int limitValue)
       {
           return this.ExecuteDataTable("WF_IsManagerAccess", empNo, actionId, isDay, limitValue);
       }

       /// <summary>
       /// The section number is sent as a double, and the current time is passed as startDate by
       /// its only caller shown here.
       /// </summary>
       public DataTable GetSectionOverTimeAccess(double secNo, int limitValue, DateTime startDate)
       {

           return this.ExecuteDataTable("WF_SectionOverTimeAccess", secNo, limitValue, startDate);
       }

       /// <summary>
       /// Returns WF_RequestGetStatistic's table for the manager, date range and section unchanged.
       /// </summary>
       public DataTable GetStatistic(double managerEmpNo, DateTime startDate, DateTime endDate, int secNo)
       {
           var temp = this.ExecuteDataTable("WF_RequestGetStatistic", managerEmpNo, startDate, endDate, secNo);
           return temp;
       }

       /// <summary>
       /// Returns WF_RequestGetRemoveByPwkara's rows for the current approver.
       /// </summary>
       public DataTable GetRemoveByPwkara(double curEmpNo)
       {
           var dt = this.ExecuteDataTable("WF_RequestGetRemoveByPwkara", curEmpNo);
           return dt;
       }

       /// <summary>
       /// Returns WF_RequestsGetDifrenceDuration's rows for the current approver.
       /// </summary>
       public DataTable GetDifrenceDuration(double curEmpNo)
       {
           DataTable dt = this.ExecuteDataTable("WF_RequestsGetDifrenceDuration", curEmpNo);
           return dt;
       }

       /// <summary>
       /// Returns WF_RequestsGetPrintViewer's rows for the manager.
       /// </summary>
       public DataTable GetPrintViewer(double managerEmpNo)
       {
           DataTable dt = this.ExecuteDataTable("WF_RequestsGetPrintViewer", managerEmpNo);
           return dt;
       }

       /// <summary>
       /// Paging_Request must return two tables: the page of rows first, and a single row with
       /// TotalRecords second. Any exception, including a missing second table, gives TotalRecords
       /// 0 and a null result.
       /// </summary>
       public DataTable GetPagingRequests(int pageNumber, int pageSize, out int TotalRecords)
       {
           try
           {
               DataSet ds = this.ExecuteDataset("Paging_Request", pageNumber, pageSize);
               TotalRecords = ds.Tables[1].Rows[0]["TotalRecords"] is DBNull ? 0 : System.Convert.ToInt32(ds.Tables[1].Rows[0]["TotalRecords"]);
               return ds.Tables[0];
           }
           catch
           {
               TotalRecords = 0;
               return null;
           }
       }

       public List<int> GetSummaryOverTime(double empNo, DateTime startDate, DateTime endDate)
       {
           // Sums Duration, StartHour and EndHour of approved ConferenceWithTax requests whose
           // StartDate lies between the two dates inclusive. Each value is converted with
           // dbo.Time2Min before summing and back with dbo.Min2Time. ISNULL makes each sum 0 when
           // nothing matches, and the dates are written as yyyy-MM-dd with ciEN.
           string cmd = String.Format(@"SELECT dbo.Min2Time(ISNULL(SUM(dbo.Time2Min(ISNULL(r.Duration, 0))),0)) OverTime, 
dbo.Min2Time(ISNULL(SUM(dbo.Time2Min(ISNULL(r.StartHour, 0))),0)) BeforOverTime, 
dbo.Min2Time(ISNULL(SUM(dbo.Time2Min(ISNULL(r.EndHour, 0))),0)) AfterOverTime  
FROM   Requests r 
WHERE  r.[Type] = {0} 
       AND r.EMP_NO = {1}
        AND r.StartDate BETWEEN '{2}' AND '{3}' 
        AND r.IsFinalApproved = 1", (int)WFCardNoEnum.ConferenceWithTax,
        empNo, startDate.ToString("yyyy-MM-dd", ciEN), endDate.ToString("yyyy-MM-dd", ciEN));

           DataRow dr = this.ExecuteDataRow(CommandType.Text, cmd);
           // The list holds OverTime, BeforOverTime and AfterOverTime in that order. It stays
           // empty only when no row comes back.
           List<int> result = new List<int>();
           if (dr != null)
           {
               result.Add(System.Convert.ToInt32(dr["OverTime"]));
               result.Add(System.Convert.ToInt32(dr["BeforOverTime"]));
               result.Add(System.Convert.ToInt32(dr["AfterOverTime"]));
           }
           return result;
       }

       /// <summary>
       /// Returns pending requests for the employee whose StartDate lies in the range, with the
       /// card title joined. Any exception returns null instead of a table.
       /// </summary>
       public DataTable GetNewInRightClick(double empNo, DateTime startDate, DateTime endDate)
       {
           try
           {
               string cmd = String.Format(@"SELECT wr.*,wc.Title  
 FROM   Requests wr 
JOIN CARDS wc ON wc.Card_No = wr.[Type]
WHERE  (wr.IsFinalApproved IS NULL) 
       AND wr.Emp_No = {0} 
       AND wr.StartDate BETWEEN '{1}' AND '{2}' 
", empNo, startDate.ToString("yyyy-MM-dd", ciEN), endDate.ToString("yyyy-MM-dd", ciEN));

                  return this.ExecuteDataTable(CommandType.Text, cmd);
           }
           catch
           {
               return null;
           }
       }
   }
}
