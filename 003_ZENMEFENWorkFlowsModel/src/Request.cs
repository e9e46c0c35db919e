namespace ZENMEFEN.WorkFlows.Model
{
    /// <summary>
    /// Codes a request is saved with, under the names some request forms use.
    /// </summary>
    public class Request
    {
        /// <summary>The request's card (CARDS.CARD_NO).</summary>
        public enum RequestType : short
        {
            Correct_Record = WFCardNoEnum.LeaveAdditionDeduction
        }

        /// <summary>The request's operation (CardTypeEnum).</summary>
        public enum RequestStatus
        {
            WaitingForApprover = CardTypeEnum.Leave
        }
    }
}
