namespace ZENMEFEN.WorkFlows.SqlDal
{
    /// <summary>
    /// Sections assigned to workflow users. WorkFlowsDatabase exposes it; nothing calls a member
    /// of it yet.
    /// </summary>
    public class WFUserSections : BaseDAL
    {
        public WFUserSections(WorkFlowsDatabase owner)
            : base(owner)
        {
        }
    }
}
