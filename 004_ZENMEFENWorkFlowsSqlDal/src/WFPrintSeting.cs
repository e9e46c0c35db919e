using System.Data;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    /// <summary>
    /// Print settings: per action, the header and body text printed on the request form.
    /// </summary>
    public class WFPrintSeting : BaseDAL
    {
        public WFPrintSeting(WorkFlowsDatabase owner)
            : base(owner)
        {
        }

        /// <summary>
        /// All settings: Id, ActionId, HeaderName, Context and the action's Fdesc.
        /// </summary>
        public DataTable Get()
        {
            return ExecuteDataTable("WF_PrintSettingGetData");
        }

        /// <summary>
        /// One setting (Id, ActionId, HeaderName, Context); null when the id is unknown.
        /// </summary>
        public DataRow Get(int id)
        {
            return ExecuteDataRow("WF_PrintSettingGetDataByID", id);
        }

        /// <summary>
        /// The settings (HeaderName, Context) of one action.
        /// </summary>
        public DataTable GetByActioId(int actionId)
        {
            return ExecuteDataTable("WF_PrintSettingGetByActionID", actionId);
        }

        public bool Insert(int actionId, string headerName, string context)
        {
            return ExecuteNonQuery("WF_PrintSettingInsert", actionId, headerName, context) > 0;
        }

        public bool Update(int actionId, string headerName, string context, int id)
        {
            return ExecuteNonQuery("WF_PrintSettingUpdate", actionId, headerName, context, id) > 0;
        }

        public bool Delete(int id)
        {
            return ExecuteNonQuery("WF_PrintSettingDelete", id) > 0;
        }
    }
}
