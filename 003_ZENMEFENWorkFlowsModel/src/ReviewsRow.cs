/*
 * Carries one review of a workflow request, built from explicit values, from an IOrderedDictionary
 * of named fields, or from a DataRow. The two mapping constructors read the same column names and
 * treat DBNull or null as 0, false or today's date. They convert with Convert, so a value of the
 * wrong type or out of range throws. Both ManagerEmpNo and ReviewedByEmployeeId come from the
 * ReviewedByEmployeeID column, so they match for any row mapped from data.
 */
using System;
using System.Collections.Specialized;
using System.Data;

namespace ZENMEFEN.WorkFlows.Model
{
    public class ReviewsRow
    {
        public ReviewsRow()
        { }

        /// <summary>
        /// Takes every field as given, so here ManagerEmpNo and ReviewedByEmployeeId may differ,
        /// unlike in the mapping constructors.
        /// </summary>
        public ReviewsRow(double managerEmpNo, double empNo, int id, int requestId, double reviewedByEmployeeId,
            string description, short reviewStatus, DateTime reviewDate, string employeeName, bool isShowPersonal)
        {
            ManagerEmpNo = managerEmpNo;
            EmpNo = empNo;
            Id = id;
            RequestId = requestId;
            ReviewedByEmployeeId = reviewedByEmployeeId;
            Description = description;
            ReviewStatus = reviewStatus;
            ReviewDate = reviewDate;
            EmployeeName = employeeName;
            IsShowPersonal = isShowPersonal;
        }

        /// <summary>
        /// Used where fields arrive as a name-to-value dictionary; a key whose value is null is
        /// handled like DBNull.
        /// </summary>
        public ReviewsRow(IOrderedDictionary dr)
        {
            ManagerEmpNo = Convert.ToDouble(dr["ReviewedByEmployeeID"] is System.DBNull || dr["ReviewedByEmployeeID"] == null ? 0 : dr["ReviewedByEmployeeID"]);
            EmpNo = Convert.ToDouble(dr["Emp_No"] is System.DBNull || dr["Emp_No"] == null ? 0 : dr["Emp_No"]);
            Id = Convert.ToInt32(dr["ID"] is System.DBNull || dr["ID"] == null ? 0 : dr["ID"]);
            RequestId = Convert.ToInt32(dr["RequestID"] is System.DBNull || dr["RequestID"] == null ? 0 : dr["RequestID"]);
            ReviewedByEmployeeId = Convert.ToDouble(dr["ReviewedByEmployeeID"] is System.DBNull || dr["ReviewedByEmployeeID"] == null ? 0 : dr["ReviewedByEmployeeID"]);
            Description = Convert.ToString(dr["Description"]);
            // Convert.ToInt16 throws OverflowException for a stored status outside the short range
            // instead of truncating it.
            ReviewStatus = Convert.ToInt16(dr["ReviewStatus"] is System.DBNull || dr["ReviewStatus"] == null ? 0 : dr["ReviewStatus"]);

            // A missing ReviewDate becomes today's local date at midnight, so the value depends on
            // when the row is built.
            if (dr["ReviewDate"] is System.DBNull || dr["ReviewDate"] == null)
            {
                ReviewDate = DateTime.Now.Date;
            }
            else
            {
                ReviewDate = Convert.ToDateTime(dr["ReviewDate"]);
            }
            EmployeeName = Convert.ToString(dr["FullName"]);
            // A missing flag is read as false instead of reaching Convert.ToBoolean.
            IsShowPersonal = dr["Is_ShowPersonal"] is System.DBNull || dr["Is_ShowPersonal"] == null
                ? false
                : Convert.ToBoolean(dr["Is_ShowPersonal"]);
        }

        /// <summary>
        /// Reads the same columns as the dictionary version except Emp_No, so EmpNo keeps its
        /// default 0 here. A column name that is not in the row's table makes the DataRow indexer
        /// throw ArgumentException.
        /// </summary>
        public ReviewsRow(DataRow dr)
        {
            ManagerEmpNo = Convert.ToDouble(dr["ReviewedByEmployeeID"] is System.DBNull || dr["ReviewedByEmployeeID"] == null ? 0 : dr["ReviewedByEmployeeID"]);
            Id = Convert.ToInt32(dr["ID"] is System.DBNull || dr["ID"] == null ? 0 : dr["ID"]);
            RequestId = Convert.ToInt32(dr["RequestID"] is System.DBNull || dr["RequestID"] == null ? 0 : dr["RequestID"]);
            ReviewedByEmployeeId = Convert.ToDouble(dr["ReviewedByEmployeeID"] is System.DBNull || dr["ReviewedByEmployeeID"] == null ? 0 : dr["ReviewedByEmployeeID"]);
            Description = Convert.ToString(dr["Description"]);
            ReviewStatus = Convert.ToInt16(dr["ReviewStatus"] is System.DBNull || dr["ReviewStatus"] == null ? 0 : dr["ReviewStatus"]);

            if (dr["ReviewDate"] is System.DBNull || dr["ReviewDate"] == null)
            {
                ReviewDate = DateTime.Now.Date;
            }
            else
            {
                ReviewDate = Convert.ToDateTime(dr["ReviewDate"]);
            }
            EmployeeName = Convert.ToString(dr["FullName"]);
            IsShowPersonal = dr["Is_ShowPersonal"] is System.DBNull || dr["Is_ShowPersonal"] == null
                ? false
                : Convert.ToBoolean(dr["Is_ShowPersonal"]);
        }

        public double ManagerEmpNo { get; set; }
        public double EmpNo { get; set; }
        public int Id { get; set; }
        public int RequestId { get; set; }
        public double ReviewedByEmployeeId { get; set; }
        public string Description { get; set; }
        public short ReviewStatus { get; set; }
        public DateTime ReviewDate { get; set; }
        public string EmployeeName { get; set; }
        public bool IsShowPersonal { get; set; }
    }
}
