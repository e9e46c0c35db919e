/*
 * Holds turnover figures for request workflows as plain rows, built either from query results or
 * from passed values. TurnoverEmgrRow reads its counts from the named columns of a SqlDataReader's
 * current row, turning DBNull or null into zero. It then joins each count with its Rev partner
 * into a display string. TurnoverManagerRow is a field-backed row holding an employee number and
 * name, the YD, MD and WD numbers, WDName, a request count and a derived month caption.
 */
using System;
using ZENMEFEN.Tools;
using System.Data.SqlClient;

namespace ZENMEFEN.WorkFlows.Model
{
    public class TurnoverEmgrRow : BaseRow
    {
        public TurnoverEmgrRow()
        {
        }
        /// <summary>
        /// The reader must already be positioned on a row, and every column named below must be in
        /// its result set, since a missing name makes the indexer throw. Each numeric column
        /// holding DBNull or null is read as 0 before conversion, so an empty count shows as 0
        /// instead of failing. ManagerName has no such fallback and goes straight through
        /// Convert.ToString.
        /// </summary>
        public TurnoverEmgrRow(SqlDataReader dr)
        {
            // CurEmp_NO is converted to double while the counts below use Convert.ToInt32, which
            // throws OverflowException for a stored value outside the int range.
            CurEmp_NO = Convert.ToDouble(dr["CurEmp_NO"] is System.DBNull || dr["CurEmp_NO"] == null ? 0 : dr["CurEmp_NO"]);
            ManagerName = Convert.ToString(dr["ManagerName"]);
            InKartablCount = Convert.ToInt32(dr["InKartablCount"] is System.DBNull || dr["InKartablCount"] == null ? 0 : dr["InKartablCount"]);
            AcceptCount = Convert.ToInt32(dr["AcceptCount"] is System.DBNull || dr["AcceptCount"] == null ? 0 : dr["AcceptCount"]);
            RejectCount = Convert.ToInt32(dr["RejectCount"] is System.DBNull || dr["RejectCount"] == null ? 0 : dr["RejectCount"]);
            InKartablCountRev = Convert.ToInt32(dr["InKartablCountRev"] is System.DBNull || dr["InKartablCountRev"] == null ? 0 : dr["InKartablCountRev"]);
            AcceptCountRev = Convert.ToInt32(dr["AcceptCountRev"] is System.DBNull || dr["AcceptCountRev"] == null ? 0 : dr["AcceptCountRev"]);
            RejectCountRev = Convert.ToInt32(dr["RejectCountRev"] is System.DBNull || dr["RejectCountRev"] == null ? 0 : dr["RejectCountRev"]);
            MoveUpCount = Convert.ToInt32(dr["MoveUpCount"] is System.DBNull || dr["MoveUpCount"] == null ? 0 : dr["MoveUpCount"]);
            TotalRequest = Convert.ToInt32(dr["TotalRequest"] is System.DBNull || dr["TotalRequest"] == null ? 0 : dr["TotalRequest"]);
        }
        /// <summary>
        /// Copies every value as given; no count is checked here or derived from another, so
        /// TotalRequest need not equal the sum of the others.
        /// </summary>
        public TurnoverEmgrRow(double curEmpNo, string managerName, int inKartablCount, int acceptCount, int rejectCount,int inKartablCountRev,int acceptCountRev,int rejectCountRev,int moveUpCount,int totalRequest )
        {
            CurEmp_NO=curEmpNo;
	        ManagerName=managerName;
	        InKartablCount=inKartablCount;
	        AcceptCount=acceptCount;
	        RejectCount=rejectCount;
            InKartablCountRev=inKartablCountRev;
	        AcceptCountRev=acceptCountRev;
	        RejectCountRev=rejectCountRev;
            MoveUpCount=moveUpCount;
            TotalRequest = totalRequest;
        }
        public double CurEmp_NO { get; set; }
        public string ManagerName { get; set; }
        public int InKartablCount { get; set; }
        /// <summary>
        /// Shows the count, adding the Rev count in brackets only when it is non-zero: count 5 with
        /// Rev 2 gives "5(2)", while count 5 with Rev 0 gives just "5". Accept and Reject below
        /// follow the same rule with their own pairs.
        /// </summary>
        public string InKartabl { get{ return InKartablCount.ToString()+(InKartablCountRev==0?"":"("+InKartablCountRev.ToString()+")") ;}}
        public string Accept { get { return AcceptCount.ToString()+ (AcceptCountRev==0?"":"("+AcceptCountRev.ToString()+")") ;} }
        public string Reject { get { return RejectCount.ToString() + (RejectCountRev == 0 ? "" : "(" + RejectCountRev.ToString() + ")"); } }
        public int AcceptCount { get; set; }
        public int RejectCount { get; set; }
        public int InKartablCountRev { get; set; }
        public int AcceptCountRev { get; set; }
        public int RejectCountRev { get; set; }
        public int MoveUpCount { get; set; }
        public int TotalRequest { get; set; }
    }
    public class TurnoverManagerRow : BaseRow
    {
        private int _EmpNO;
        private string _EmpName;
        private int _YD;
        private short _MD;
        private short _WD;
        private string _WDName;
        private int _CountReq;
        private int _OperationsID ;
        /// <summary>
        /// The parameter order puts CountReq before WDName, unlike the property order, so
        /// positional callers must follow it; OperationsID is not set here and stays 0 until
        /// assigned.
        /// </summary>
        public TurnoverManagerRow(int EmpNO, string EmpName, int YD, short MD, short WD,int CountReq,string WDName)
        {
	        _EmpNO= EmpNO;
            _EmpName = EmpName;
            _YD=YD;
            _MD = MD;
            _WD = WD;
            _CountReq = CountReq;
            _WDName = WDName;
        }
        public TurnoverManagerRow()
        {
         
        }
        public int EmpNO
        {
            get { return _EmpNO; }
            set { _EmpNO = value; }
        }
        public string EmpName
        {
            get { return _EmpName; }
            set { _EmpName = value; }
        }
        public int YD
        {
	        get { return _YD;}
	        set { _YD = value;}
        }

        public short MD
        {
            get { return _MD; }
            set { _MD = value; }
        }
        public short WD
        {
            get { return _WD; }
            set { _WD = value; }
        }
        public string WDName
        {
            get { return _WDName; }
            set { _WDName = value; }
        }
        public string MonthName
        {
            // Builds the caption from ShDate.MonthName for MD, then a fixed literal, then YD as
            // text; MD is passed as is, with no range check in this class.
            get { return ShDate.MonthName(MD)+" سال"+ YD.ToString(); }
        }
        public int CountReq
        {
            get { return _CountReq; }
            set { _CountReq = value; }
        }
        public int OperationsID
        {
            get { return _OperationsID; }
            set { _OperationsID = value; }
        }
    }
}
