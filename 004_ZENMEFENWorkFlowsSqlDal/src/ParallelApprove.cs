/*
 * Manages WFParallelApprove rows, which link an approval card, section and employee with a
 * duration limit, and reads per-request approval state through stored procedures. Inserts, updates
 * and deletes build SQL text directly, and dates are written as yyyy-MM-dd using ciEN. GetTooltip
 * builds a numbered, HTML-coloured summary from GetDataByCardNo, reached through the
 * WorkFlowsDatabase singleton.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    public class ParallelApprove : BaseDAL
    {
        #region Ctor
        public ParallelApprove(WorkFlowsDatabase owner)
            : base(owner)
        { }
        #endregion

        #region Methods

        public DataTable GetData()
        {
            return ExecuteDataTable(CommandType.Text, "SELECT * FROM WFParallelApprove wa");
        }
        /// <summary>
        /// Returns an empty list, not null, when the procedure yields no rows.
        /// </summary>
        public List<ParallelApproveRow> GetDataByCardNo(int requestId, int cardNo)
        {
            List<ParallelApproveRow> lstPA = new List<ParallelApproveRow>();
            using (SqlDataReader dr = ExecuteReader("WF_ParallelApproveGetData", requestId, cardNo))
            {
                if (dr.HasRows)
                {
                    while (dr.Read())
                    {
                        ParallelApproveRow pa = new ParallelApproveRow(dr);
                        lstPA.Add(pa);
                    }
                }
                return lstPA;
            }
        }

        /// <summary>
        /// toolTipStr is changed only when at least one row exists. The return value is the row
        /// count plus one, so two approvers give 3 and none gives 1.
        /// </summary>
        public int GetTooltip(int requestId, int cardNo, ref string toolTipStr)
        {
            List<ParallelApproveRow> l = WorkFlowsDatabase.Instance.ParallelApprove.GetDataByCardNo(requestId, cardNo);
            if (l.Count > 0)
            {
                toolTipStr = "اطلاعات تایید کارشناس ::. \n";
                int x = 0;
                foreach (ParallelApproveRow pa in l)
                {
                    x++;
                    // A RequestId above zero means a decision is recorded; a recorded row with a
                    // null FromDate adds only a line break.
                    if (pa.RequestId > 0)
                    {
                        if (pa.FromDate != null)
                        {
                            if (pa.IsApprove)
                            {
                                if (pa.IsDaily)
                                {
                                    // Daily approvals show the start date and RequestDuration; the
                                    // day unit is appended only when CardNo is not 100.
                                    toolTipStr += string.Format(
                                        "{0}: تایید شده توسط {1}({2}) از تاریخ {3} به مدت {4}",
                                        x, pa.FullName, pa.Section, pa.FromDate.Value.DateToStr(), pa.RequestDuration);
                                    if (pa.CardNo != 100)
                                    {
                                        toolTipStr += " روز";
                                    }
                                }
                                else
                                {
                                    toolTipStr += $"{x}: تایید شده توسط {pa.FullName}({pa.Section})";
                                }
                            }
                            else
                            {
                                toolTipStr += "<span style='color: red'>درخواست توسط " + pa.FullName + " رد شده است</span>";
                            }
                        }
                    }
                    else
                    {
                        // Rows without a RequestId are listed in red as still needing approval.
                        toolTipStr += string.Format("<span style='color: red'>{0}: نیاز به تایید {1}({2})</span>",
                                                    x, pa.FullName, pa.Section);
                    }
                    toolTipStr += "\n";
                }
            }
            return (l.Count + 1);
        }

        public int GetDataByEmpNo(double empNo, bool isNull)
        {
            // A null scalar returns 0.
            var foo = ExecuteScalar("WF_ParallelApproveCountAcceptState", empNo, isNull);
            if (foo != null)
            {
                return System.Convert.ToInt32(foo);
            }
            return 0;
        }

        #region Insert,Update,Delete

        public int Insert(int cardNo, double empNo, int secNo, int limitDuration, System.DateTime dateModified)
        {
            string strSQl = "INSERT INTO WFParallelApprove(CardNo,SecNo,EmpNo,LimitDuration,DateModified) \n" +
                            $"VALUES({cardNo},{secNo},{empNo},{limitDuration},'{dateModified.ToString("yyyy-MM-dd", ciEN)}')";
            return ExecuteNonQuery(CommandType.Text, strSQl);

        }
        /// <summary>
        /// The old card, section and employee triple locates the row that gets the new values.
        /// </summary>
        public int Update(int oldcardNo, double oldempNo, int oldsecNo, int cardNo, double empNo, int secNo, int limitDuration, System.DateTime dateModified)
        {
            string strSQl = "UPDATE WFParallelApprove SET " +
                             $"      CardNo = {cardNo}," +
                             $"      SecNo = {secNo}," +
                             $"      EmpNo = {empNo}," +
                             $"      LimitDuration = {limitDuration}," +
                             "      DateModified = '" + dateModified.ToString("yyyy-MM-dd", ciEN) + "'" +
                             $" where CardNo = {oldcardNo} AND SecNo = {oldsecNo} AND EmpNo = {oldempNo} ";

            return ExecuteNonQuery(CommandType.Text, strSQl);
        }
        public int Delete(int cardNo, double empNo, int secNo)
        {
            string strSQL = $"DELETE FROM WFParallelApprove WHERE CardNo = {cardNo} and SecNo = {secNo} and EmpNo = {empNo}";
            return ExecuteNonQuery(CommandType.Text, strSQL);
        }
        public DataTable GetAcceptState(int requestId, int cardNo)
        {
            return ExecuteDataTable("WF_ParallelApproveGetAcceptState", requestId, cardNo);
        }

        /// <summary>
        /// True only when the accept-state table has at least one row whose RequestID is null.
        /// </summary>
        public bool HaveNotAccept(int requestId, int cardNo)
        {
            DataTable dt = GetAcceptState(requestId, cardNo);
            return (dt != null && dt.Rows != null && dt.Rows.Count > 0 &&
                        dt.Select("RequestID IS NULL").Any());
        }

        public bool IsParallelApprove(double empNo)
        {
            // True when the employee appears in at least one WFParallelApprove row.
            var foo = ExecuteScalar(CommandType.Text, $"SELECT COUNT(1) cnt FROM WFParallelApprove wa WHERE wa.EmpNo={empNo}");
            return foo != null && System.Convert.ToInt32(foo) > 0;
        }

        public RequestCountRow CountNewRequestByApprovalEmpNo(double empNo)
        {
            //'OwnerCount:تعداد درخواست های قید شده به نام پرسنلی خود
            //'MgrCount:تعداد درخواست های قید شده به عنوان مدیر بلافصل
            //'AuditCount:تعداد درخواست های تائید شده برای ردیف حسابرس
            //'PersonnelCount:تعداد درخواست های تائید شده برای ردیف کارگزینی
            //'ModirkolCount:تعداد درخواست های تائید شده برای ردیف مدیر کل
            //'PerformanServiceReview:کارشناس ارزشیابی عملکرد خدمات
            //'PerformanManagerReview:مدیر ارزشیابی عملکرد
            DataRow dr = ExecuteDataRow("WF_CountNewRequestByApprovalEmpNo", empNo);
            // When the procedure returns no row, a default RequestCountRow is returned instead of
            // null.
            if (dr != null)
            {
                return new RequestCountRow(dr);
            }
            return new RequestCountRow();

        }

        public DataTable GetNewRequest(double empNo)
        {
            return ExecuteDataTable("WF_GetNewRequestForParallel", empNo);
        }

        #endregion
        #endregion
    }
}
