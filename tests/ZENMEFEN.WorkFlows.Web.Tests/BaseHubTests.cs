/*
 * Opens two hub connections for employee 1004, taken from the EmpNo value in the caller's query,
 * and closes the earlier one. It then checks that BaseHub's static EmpNoAndConnectionId map still
 * points at the later connection.
 */
using System.Collections.Specialized;
using Microsoft.AspNet.SignalR;
using Xunit;
using ZENMEFEN.WorkFlows.Web.Helpers.SignalR;

namespace ZENMEFEN.WorkFlows.Web.Tests
{
    /// <summary>
    /// The connection BaseHub keeps for each employee, which MainCls pushes the inbox count to.
    /// </summary>
    public class BaseHubTests
    {
        private static Connection Open(string id)
        {
            var connection = new Connection(id, "baseHub", typeof(BaseHub), new HubCallerContext(id, null, new NameValueCollection { { "EmpNo", "1004" } }));
            connection.Raise(hub => hub.OnConnected());
            return connection;
        }

        [Fact]
        public void ThePageOpenedLastStaysReachableWhenTheEarlierOneCloses()
        {
            Connection first = Open("first");
            Open("second");
            first.Raise(hub => hub.OnDisconnected(false));

            // The map is static, so its entries outlive each connection object.
            Assert.Equal("second", BaseHub.EmpNoAndConnectionId[1004]);
        }
    }
}
