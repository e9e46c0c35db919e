/*
 * Reads an employee's number, section and name from a DataRow or a SqlDataReader, and exposes the
 * number and section joined as one EmpVal string.
 */
using System.Data;
using System.Data.SqlClient;

namespace ZENMEFEN.WorkFlows.Model
{
    public class EmployeeRow : BaseCls
    {
        public EmployeeRow()
        {
        }

        public EmployeeRow(DataRow dr)
        {
            this.EmpNo = CastDouble(dr["EMP_NO"]);
            this.SecNo = CastInt(dr["SEC_NO"]);
            // EmpName is read with ToString directly, so DBNull becomes an empty string, but a
            // missing column still throws.
            this.EmpName = dr["EmpName"].ToString();
        }

        public EmployeeRow(SqlDataReader dr)
        {
            this.EmpNo = CastDouble(dr["EMP_NO"]);
            this.SecNo = CastInt(dr["SEC_NO"]);
            this.EmpName = dr["EmpName"].ToString();
        }

        public double EmpNo { get; set; }
        public int SecNo { get; set; }
        public string EmpName { get; set; }

        /// <summary>
        /// EmpNo 1234 and SecNo 5 give "1234#5".
        /// </summary>
        public string EmpVal
        {
            get { return this.EmpNo.ToString() + "#" + this.SecNo.ToString(); }
        }
    }
}
