using System.Data;

namespace ZENMEFEN.WorkFlows.SqlDal
{
    /// <summary>
    /// Warden access to cards. Each WardenCards row links a warden employee to a card whose
    /// requests he may see.
    /// </summary>
    public class WardenCards : BaseDAL
    {
        public WardenCards(WorkFlowsDatabase owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Every card (CARD_NO, TITLE) with cardNOVal "cardNo#1" when the warden has it, else
        /// "cardNo#0".
        /// </summary>
        public DataTable GetData(string wardenEmpNo)
        {
            return ExecuteDataTable("WF_WardenCardsGetData", wardenEmpNo);
        }

        /// <summary>
        /// Removes every card of this warden.
        /// </summary>
        public bool Delete(string wardenEmpNo)
        {
            return ExecuteNonQuery("WF_WardenCardsDelete", wardenEmpNo) >= 0;
        }

        public bool Insert(string wardenEmpNo, string cardNo)
        {
            return ExecuteNonQuery("WF_WardenCardsInsert", wardenEmpNo, cardNo) >= 0;
        }
    }
}
