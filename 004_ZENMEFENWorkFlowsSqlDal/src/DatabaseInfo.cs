/*
 * Lists the databases on a server whose names match a fixed prefix, ordered by name. It uses the
 * master connection string passed in, not the owner's connection.
 */
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    public class DatabaseInfo : BaseDAL
    {
        #region Constructor

        public DatabaseInfo(WorkFlowsDatabase owner)
            : base(owner)
        { }

        #endregion

        public DataTable GetDatabases(string masterConStr)
        {
            try
            {
                string sql = @"SELECT name, database_id FROM sys.databases WHERE [name] LIKE 'pwkara%' ORDER BY [name]";
                DataSet ds = SqlHelper.ExecuteDataset(masterConStr, CommandType.Text, sql);
                // Returns null both when no table comes back and when any exception is thrown, so
                // callers cannot tell the two apart.
                if (ds != null && ds.Tables.Count > 0)
                {
                    return ds.Tables[0];
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
    }
}
