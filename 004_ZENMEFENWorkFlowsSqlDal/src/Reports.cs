using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using ZENMEFEN.Tools;
using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    /// <summary>
    /// Workflow reports. Dates bound whole days: from the start of fromDate to the end of toDate.
    /// Lists of numbers go to the procedures as comma-separated text.
    /// </summary>
    public class Reports : BaseDAL
    {
        public Reports(WorkFlowsDatabase owner)
            : base(owner)
        {
        }

        private static string JoinNumbers<T>(IEnumerable<T> numbers) where T : IFormattable
        {
            return string.Join(",", numbers.Select(n => n.ToString(null, CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Per manager (Line, Emp_No, NameFamily): requests in his cartable, approved, rejected,
        /// moved up, revoked, failed and in total. managers is a comma-separated list of manager
        /// numbers, null for all managers; operationId 0 takes every operation; showRev counts the
        /// requests he reviewed as well; only requests from start on count.
        /// </summary>
        public DataTable GetTurnoverManager(DateTime fromDate, DateTime toDate, string managers, int operationId, bool showRev, DateTime start)
        {
            return ExecuteDataTable("WF_ReportTurnoverManager", fromDate.Date, toDate.Date, managers, operationId, showRev, start.Date);
        }

        /// <summary>
        /// The requests of one action submitted for dates in the range. The action of a request
        /// follows from its card, operation and day flag as Action.GetActionIdByCard gives it.
        /// </summary>
        public List<RequestReport> GetRequest(DateTime fromDate, DateTime toDate, int actionId)
        {
            var list = new List<RequestReport>();
            DataTable dt = ExecuteDataTable("WF_ReportRequest", fromDate.Date, toDate.Date);
            foreach (DataRow row in dt.Rows)
            {
                bool isDay;
                bool.TryParse(row["IS_DAY"].ToString(), out isDay);
                short type = Convert.ToInt16(row["Type"]);
                int operationsId = Convert.ToInt32(row["OperationsID"]);
                if ((int)Database.Action.GetActionIdByCard(type, (short)operationsId, isDay) != actionId)
                    continue;

                bool? isFinalApproved = null;
                if (!(row["IsFinalApproved"] is DBNull) && !string.IsNullOrEmpty(row["IsFinalApproved"].ToString()))
                    isFinalApproved = Convert.ToBoolean(row["IsFinalApproved"]);
                string duration = row["Duration"].ToString();
                string reqTime = "0";
                string title = row["CardTitle"].ToString();
                GetDuration(operationsId, type, isDay, isFinalApproved, UtilitiesTools.ConvertToTimeFormat(row["StartHour"].ToString()),
                    row["EndHour"].ToString(), ref duration, ref reqTime, ref title);

                list.Add(new RequestReport
                {
                    EmpNo = Convert.ToDouble(row["EMP_NO"]),
                    FullName = row["FullName"].ToString(),
                    Title = row["Section"].ToString(),
                    ShamsyStartDate = row["StartDate"] is DBNull ? "" : ShDate.DateToStr(Convert.ToDateTime(row["StartDate"])),
                    DurationStr = duration,
                    Status = isFinalApproved == null ? "ارسالی" : (isFinalApproved.Value ? "تایید" : "رد"),
                    CardTitle = title,
                    Source = row["Source"].ToString(),
                    Distination = row["Distination"].ToString(),
                    Description = row["Description"].ToString()
                });
            }
            return list;
        }

        /// <summary>
        /// Request counts by kind for each of the given employees.
        /// </summary>
        public List<RequestByEmpRow> GetRequestByEmp(DateTime fromDate, DateTime toDate, List<double> empNos)
        {
            DataTable dt = ExecuteDataTable("WF_ReportRequestByEmp", fromDate.Date, toDate.Date, JoinNumbers(empNos));
            return dt.Rows.Cast<DataRow>().Select(row => new RequestByEmpRow
            {
                EmpNo = Convert.ToDouble(row["EMP_NO"]),
                FullName = row["FullName"].ToString(),
                Title = row["TITLE"].ToString(),
                Taradod = Convert.ToInt32(row["Taradod"]),
                Leave = Convert.ToInt32(row["Leave"]),
                Duty = Convert.ToInt32(row["Duty"]),
                OverTimr = Convert.ToInt32(row["OverTimr"]),
                TotalCount = Convert.ToInt32(row["TotalCount"])
            }).ToList();
        }

        /// <summary>
        /// Requests of the section's employees per Shamsi month and card: PersianYearMonth, Card_No,
        /// CardTitle, Cnt. cards limits the cards; an empty list takes none.
        /// </summary>
        public DataTable GetCountRequestInMonthForSections(DateTime fromDate, DateTime toDate, int section, List<int> cards)
        {
            return ExecuteDataTable("WF_ReportCountRequestInMonthForSections", fromDate.Date, toDate.Date, section, JoinNumbers(cards));
        }

        /// <summary>
        /// As GetCountRequestInMonthForSections, per week counted from fromDate: PersianYearWeek is
        /// the Shamsi date of the week's first day.
        /// </summary>
        public DataTable GetCountRequestInWeekForSections(DateTime fromDate, DateTime toDate, int section, List<int> cards)
        {
            return ExecuteDataTable("WF_ReportCountRequestInWeekForSections", fromDate.Date, toDate.Date, section, JoinNumbers(cards));
        }

        /// <summary>
        /// The activity log of the range in time order, numbered from 1.
        /// </summary>
        public List<LogReport> GetLog(DateTime fromDate, DateTime toDate)
        {
            DataTable dt = ExecuteDataTable("WF_ReportLog", fromDate.Date, toDate.Date);
            var list = new List<LogReport>();
            foreach (DataRow row in dt.Rows)
            {
                DateTime logDate = Convert.ToDateTime(row["LogDate"]);
                list.Add(new LogReport
                {
                    Line = list.Count + 1,
                    LogID = Convert.ToInt32(row["LogID"]),
                    LogDateStr = ShDate.DateToStr(logDate) + " " + logDate.ToString("HH:mm", CultureInfo.InvariantCulture),
                    EMP_NO = row["EMP_NO"] is DBNull ? 0 : Convert.ToDouble(row["EMP_NO"]),
                    CurrentPage = row["CurrentPage"].ToString(),
                    LogMsg = row["LogMsg"].ToString(),
                    FullName = row["FullName"].ToString()
                });
            }
            return list;
        }
    }
}
