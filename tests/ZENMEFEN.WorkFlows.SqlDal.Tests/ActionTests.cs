/*
 * Checks which ActionEnum value Action.GetActionIdByCard returns for a card number, a card type
 * and the daily flag, one case per table row. Some rows show the card number deciding alone: 104
 * gives LeaveAddition under both card type 5 and card type 2.
 */
using Xunit;
using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.SqlDal.Tests
{
    public class ActionTests
    {
        // cardType: 1 overtime, 2 in/out, 3 duty, 4 duty without return, 5 leave.
        [Theory]
        [InlineData(60, 5, true, ActionEnum.DailyLeave)]
        [InlineData(60, 5, false, ActionEnum.TimeLeave)]
        [InlineData(104, 5, true, ActionEnum.LeaveAddition)]
        [InlineData(40, 3, true, ActionEnum.DailyDuty)]
        [InlineData(40, 3, false, ActionEnum.TimeDuty)]
        [InlineData(10, 4, false, ActionEnum.TimeDutyNoReturn)]
        [InlineData(100, 2, false, ActionEnum.ForgottenInOut)]
        [InlineData(101, 2, false, ActionEnum.InOutCorrection)]
        [InlineData(102, 2, false, ActionEnum.ShiftReplace)]
        [InlineData(103, 1, false, ActionEnum.OverTime)]
        [InlineData(5, 1, false, ActionEnum.InOutTypeCorrection)]
        [InlineData(104, 2, false, ActionEnum.LeaveAddition)]
        [InlineData(77, 2, false, ActionEnum.TimeLeave)]
        public void GetActionIdByCard_MapsCardToAction(short cardNo, short cardType, bool isDay, ActionEnum expected)
        {
            // Every row builds its own Action over a new WorkFlowsDatabase, so the table needs no
            // shared setup.
            var action = new Action(new WorkFlowsDatabase());

            Assert.Equal(expected, action.GetActionIdByCard(cardNo, cardType, isDay));
        }
    }
}
