/*
 * Maps one request row onto typed properties. The DataRow constructor checks each expected column
 * by name and converts its value only when the column is present, using the shared BaseCls casts
 * or the local CastIntNullable. Because every column is optional, one class serves queries that
 * return different column sets. A property left unset keeps its type's default, such as 0, null or
 * DateTime.MinValue.
 */
using System;
using System.Data;

namespace ZENMEFEN.WorkFlows.Model
{
    /// <summary>
    /// One workflow request (Requests) with the names joined to it. Built from a DataRow of any
    /// request query: a column the query does not return leaves its property at the default.
    /// </summary>
    public class RequestRow : BaseCls
    {
        /// <summary>
        /// Leaves every property at its default, for callers that fill the request themselves.
        /// </summary>
        public RequestRow()
        {
        }

        /// <summary>
        /// dr must not be null, since its Table is read first. A column that is present but holds a
        /// value its cast can't convert throws from that line and stops the whole build.
        /// </summary>
        public RequestRow(DataRow dr)
        {
            // DataColumnCollection.Contains matches names without regard to case, so a query
            // returning TYPE or emp_no still fills Type or EmpNo.
            DataColumnCollection c = dr.Table.Columns;
            if (c.Contains("RequestsID")) RequestsId = CastInt(dr["RequestsID"]);
            if (c.Contains("EMP_NO")) EmpNo = CastDouble(dr["EMP_NO"]);
            if (c.Contains("Type")) Type = CastShort(dr["Type"]);
            if (c.Contains("OperationsID")) OperationsId = CastInt(dr["OperationsID"]);
            // StartDate is not nullable, so a DBNull value is skipped rather than passed to
            // Convert.ToDateTime, and the property keeps DateTime.MinValue.
            if (c.Contains("StartDate") && !(dr["StartDate"] is DBNull)) StartDate = Convert.ToDateTime(dr["StartDate"]);
            if (c.Contains("EndDate")) EndDate = CastDateTimeNullable(dr["EndDate"]);
            if (c.Contains("StartHour")) StartHour = CastInt(dr["StartHour"]);
            if (c.Contains("EndHour")) EndHour = CastInt(dr["EndHour"]);
            if (c.Contains("Duration")) Duration = CastString(dr["Duration"]);
            if (c.Contains("Description")) Description = CastString(dr["Description"]);
            if (c.Contains("SubmittedDate")) SubmittedDate = CastDateTimeNullable(dr["SubmittedDate"]);
            if (c.Contains("IsFinalApproved")) IsFinalApproved = CastBoolNullable(dr["IsFinalApproved"]);
            if (c.Contains("ApprovalByManagerEmp_No")) ApprovalByManagerEmpNo = CastDouble(dr["ApprovalByManagerEmp_No"]);
            if (c.Contains("ApprovalDate")) ApprovalDate = CastDateTimeNullable(dr["ApprovalDate"]);
            if (c.Contains("AcceptCode")) AcceptCode = CastIntNullable(dr["AcceptCode"]);
            if (c.Contains("CurEmp_NO")) CurEmpNo = CastDouble(dr["CurEmp_NO"]);
            if (c.Contains("CurSection")) CurSection = CastInt(dr["CurSection"]);
            if (c.Contains("MoveUpCnt")) MoveUpCnt = CastInt(dr["MoveUpCnt"]);
            // The int is cast to StatusEnum without a check, so a number with no matching enum
            // member is kept as it is.
            if (c.Contains("Status")) Status = (StatusEnum)CastInt(dr["Status"]);
            if (c.Contains("Source")) Source = CastString(dr["Source"]);
            if (c.Contains("Distination")) Distination = CastString(dr["Distination"]);
            // DeviceWent, DeviceBack and TransferCost test for DBNull here, so an empty value
            // becomes null and the non-nullable casts are reached only with a real value.
            if (c.Contains("DeviceWent")) DeviceWent = dr["DeviceWent"] is DBNull ? (short?)null : CastShort(dr["DeviceWent"]);
            if (c.Contains("DeviceBack")) DeviceBack = dr["DeviceBack"] is DBNull ? (short?)null : CastShort(dr["DeviceBack"]);
            if (c.Contains("LocationStatus")) LocationStatus = CastBool(dr["LocationStatus"]);
            if (c.Contains("TransferCost")) TransferCost = dr["TransferCost"] is DBNull ? (double?)null : CastDouble(dr["TransferCost"]);
            if (c.Contains("IsFirstTimeShift")) IsFirstTimeShift = CastBool(dr["IsFirstTimeShift"]);
            if (c.Contains("IS_DAY")) IsDay = CastBool(dr["IS_DAY"]);
            if (c.Contains("TITLE")) Title = CastString(dr["TITLE"]);
            if (c.Contains("FullName")) FullName = CastString(dr["FullName"]);
            if (c.Contains("Section")) Section = CastString(dr["Section"]);
            if (c.Contains("Postion")) Postion = CastString(dr["Postion"]);
            if (c.Contains("ManagerName")) ManagerName = CastString(dr["ManagerName"]);
            if (c.Contains("ApprovalManager")) ApprovalManager = CastString(dr["ApprovalManager"]);
            if (c.Contains("CntParallelApprove")) CntParallelApprove = CastInt(dr["CntParallelApprove"]);
            if (c.Contains("DeviceWentStr")) DeviceWentStr = CastString(dr["DeviceWentStr"]);
            if (c.Contains("DeviceBackStr")) DeviceBackStr = CastString(dr["DeviceBackStr"]);
        }

        /// <summary>
        /// DBNull and empty text give null. Any other value goes to Convert.ToInt32, so 7 or "7"
        /// gives 7, while text such as "7.5" throws FormatException.
        /// </summary>
        private int? CastIntNullable(object arg)
        {
            if (arg is DBNull || arg.ToString() == "")
                return null;
            return Convert.ToInt32(arg);
        }

        public int RequestsId { get; set; }
        public double EmpNo { get; set; }
        /// <summary>The card number (CARDS.CARD_NO) of the request.</summary>
        public short Type { get; set; }
        /// <summary>The card's operation (CardTypeEnum value).</summary>
        public int OperationsId { get; set; }
        /// <summary>
        /// DateTime.MinValue when StartDate is absent or DBNull.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int StartHour { get; set; }
        public int EndHour { get; set; }
        public string Duration { get; set; }
        public string Description { get; set; }
        public DateTime? SubmittedDate { get; set; }
        public bool? IsFinalApproved { get; set; }
        public double ApprovalByManagerEmpNo { get; set; }
        public DateTime? ApprovalDate { get; set; }
        public int? AcceptCode { get; set; }
        public double CurEmpNo { get; set; }
        public int CurSection { get; set; }
        public int MoveUpCnt { get; set; }
        public StatusEnum Status { get; set; }
        public string Source { get; set; }
        public string Distination { get; set; }
        /// <summary>
        /// Null both when the column is absent and when it held DBNull.
        /// </summary>
        public short? DeviceWent { get; set; }
        public short? DeviceBack { get; set; }
        public bool LocationStatus { get; set; }
        public double? TransferCost { get; set; }
        public bool IsFirstTimeShift { get; set; }
        public bool IsDay { get; set; }
        public string Title { get; set; }
        public string FullName { get; set; }
        public string Section { get; set; }
        public string Postion { get; set; }
        public string ManagerName { get; set; }
        public string ApprovalManager { get; set; }
        public int CntParallelApprove { get; set; }
        public string DeviceWentStr { get; set; }
        public string DeviceBackStr { get; set; }
    }
}
