using System.Data;
namespace ZENMEFEN.WorkFlows.SqlDal
{
    /// <summary>
    /// تغییر مسئول انجام درخواست به مسئول بالاتر
    /// </summary>
    public class MoveUp :BaseDAL
    {
        #region Ctor
        public MoveUp(WorkFlowsDatabase owner)
            : base(owner)
        { }
        #endregion
        #region MoveUp
        /// <summary>
        /// ثبت رکورد جدید در جدول ارجاع درخواست
        /// </summary>
        /// <param name="requestId">شماره درخواست</param>
        /// <param name="fromMgrNo">شماره پرسنلی مسئول</param>
        /// <param name="toMgrNo">شماره پرسنلی مسئول جدید</param>
        /// <param name="cardNo">شماره کارت</param>
        /// <param name="fromSecNo">شماره بخش مسئول</param>
        /// <param name="toSecNo">شماره بخش مسئول جدید</param>
        /// <returns>نتیجه اجرای کوئری</returns>
        public bool Insert(int requestId, double fromMgrNo, double toMgrNo, int cardNo, double fromSecNo, double toSecNo)
        {
            // The values are written straight into the SQL text, so the current culture's number
            // format must produce valid SQL literals for the doubles.
            string strSQL = "INSERT INTO MoveUp(RequestID,FromMgrNo,ToMgrNo,CardNo,FromSecNo,ToSecNo) "
                          + "VALUES(" + requestId + "," + fromMgrNo + "," + toMgrNo + "," + cardNo + "," 
                          + fromSecNo + "," + toSecNo + ")";
            int result = ExecuteNonQuery(CommandType.Text, strSQL);
            // Any non-negative affected-row count counts as success.
            return (result >= 0);
        }
        /// <summary>
        /// دریافت اطلاعات جدول درخواست های ارجاعی به فردی مشخص
        /// </summary>
        /// <param name="fromMgrNo">شماره پرسنلی فرد مورد نظر</param>
        /// <returns>جدول درخواست ها</returns>
        public DataTable GetByManager(double fromMgrNo)
        {
            // All escalations made from this manager are returned, whatever state the request is
            // in.
            string strSQL = "SELECT * FROM MoveUp mu WHERE mu.FromMgrNo=" + fromMgrNo;
            return ExecuteDataTable(CommandType.Text, strSQL);
        }
        /// <summary>
        /// لیست ارجاعات یک درخواست
        /// </summary>
        /// <param name="requestID">شماره درخواست</param>
        /// <returns>جدول دریافتی</returns>
        public DataTable GetFlows(int requestID)
        {
            return ExecuteDataTable("WF_RequestGetFlow", requestID);
        }
        #endregion
    }
}
