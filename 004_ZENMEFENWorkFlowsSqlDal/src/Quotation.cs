using System.Data;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    /// <summary>
    /// Quotations shown on the start page.
    /// </summary>
    public class Quotation : BaseDAL
    {
        public Quotation(WorkFlowsDatabase owner)
            : base(owner)
        {
        }

        /// <summary>
        /// One quotation picked at random (QuotationBody, Author); null when there is none.
        /// </summary>
        public DataRow GetData()
        {
            return ExecuteDataRow("WF_QuotationGetRandom");
        }
    }
}
