/*
 * Reads the WF_Help table: GetHelp returns every row and column, and GetHelpPageName looks up the
 * HelpPageName stored for one page.
 */
using ZENMEFEN.WorkFlows.Model;
using System.Data;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    public class Help : BaseDAL
    {
        public Help(WorkFlowsDatabase owner) : base(owner)
        {
        }

        public DataTable GetHelp()
        {
            return ExecuteDataTable(CommandType.Text,
                "SELECT * FROM WF_Help wh");
        }

        /// <summary>
        /// Single quotes are doubled inside the SQL literal and a null pageName becomes empty; no
        /// matching row yields an empty string, and any exception returns pageName itself.
        /// </summary>
        public string GetHelpPageName(string pageName)
        {
            try
            {
                var _sql = "SELECT wh.HelpPageName FROM WF_Help wh WHERE wh.PageName='" +
                           (pageName ?? "").Replace("'", "''") + "'";

                var obj = ExecuteScalar(CommandType.Text, _sql);
                return obj != null ? obj.ToString() : "";
            }
            catch
            {
                return pageName;
            }
        }
    }
}
