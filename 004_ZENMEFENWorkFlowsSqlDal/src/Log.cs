/*
 * Appends a row to WF_Log with the message, page, employee number and name, unless IsLoged is
 * false.
 */
using ZENMEFEN.WorkFlows.Model;
using System;
using System.Data;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    public class Log : BaseDAL
    {
        public Log(WorkFlowsDatabase owner) : base(owner)
        {
        }

        public void Insert(string logMsg, string currentPage, double empNo, string fullName)
        {
            if (!IsLoged)
                return;

            // Text values are null-coalesced to empty and have single quotes doubled; empNo is
            // written as its number text.
            string _sql = "INSERT INTO WF_Log(LogMsg,CurrentPage,EMP_NO,FullName) \nVALUES('" +
                          (logMsg ?? "").Replace("'", "''") + "','" +
                          (currentPage ?? "").Replace("'", "''") + "'," +
                          empNo.ToString() + ",'" +
                          (fullName ?? "").Replace("'", "''") + "')";
            ExecuteNonQuery(CommandType.Text, _sql);
        }
    }
}
