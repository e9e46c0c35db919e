using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using Xunit;
using ZENMEFEN.WorkFlows.Model;

namespace ZENMEFEN.WorkFlows.Web.Tests
{
    /// <summary>
    /// Rules the request pages rest on: the page mode that the host pages and lists hand to the request forms
    /// through the session, and the action a request's conferment is looked up under.
    /// </summary>
    public class PageRulesTests
    {
        /// <summary>A request with a session, as the forms have while a page runs.</summary>
        private static HttpContext NewContext()
        {
            var context = new HttpContext(new HttpRequest("Default.aspx", "http://localhost/Default.aspx", ""), new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("test", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = context;
            return context;
        }

        private static BaseUC NewForm()
        {
            NewContext();
            return FormOnCurrentRequest();
        }

        /// <summary>Mono's Page reads the site's configuration when made inside a request, so it is made outside.</summary>
        private static T OutsideRequest<T>(System.Func<T> make)
        {
            HttpContext context = HttpContext.Current;
            HttpContext.Current = null;
            try { return make(); }
            finally { HttpContext.Current = context; }
        }

        private static BaseUC FormOnCurrentRequest()
        {
            var page = OutsideRequest(() => new Page());
            var form = new BaseUC();
            page.Controls.Add(form);
            return form;
        }

        [Theory]
        [InlineData(PageModeEnum.ForDecision, PageModeEnum.View)]
        public void PageModeReadsBackAsTheModeTheFormsSwitchOn(PageModeEnum passed, PageModeEnum expected)
        {
            BaseUC form = NewForm();
            form.PageMode = passed;
            Assert.Equal(expected, form.PageMode);
            // Another form of the same request sees the same mode.
            Assert.Equal(expected, FormOnCurrentRequest().PageMode);
        }

        [Theory]
        [InlineData("")]
        [InlineData("NoSuchMode")]
        public void PageModeIsViewWhenNothingKnownIsStored(string stored)
        {
            BaseUC form = NewForm();
            form.Session["PageMode"] = stored;
            Assert.Equal(PageModeEnum.View, form.PageMode);
        }

        [Theory]
        [InlineData(5, 0, true, ActionEnum.DailyLeave)]
        [InlineData(5, 0, false, ActionEnum.TimeLeave)]
        [InlineData(3, 0, true, ActionEnum.DailyDuty)]
        [InlineData(3, 0, false, ActionEnum.TimeDuty)]
        [InlineData(4, 0, false, ActionEnum.TimeDutyNoReturn)]
        [InlineData(0, 100, false, ActionEnum.ForgottenInOut)]
        [InlineData(0, 101, false, ActionEnum.InOutCorrection)]
        [InlineData(0, 102, false, ActionEnum.ShiftReplace)]
        [InlineData(0, 103, false, ActionEnum.OverTime)]
        [InlineData(0, 104, false, ActionEnum.LeaveAddition)]
        public void ConfermentIsLookedUpUnderTheRequestsAction(int operation, short card, bool isDay, ActionEnum expected)
        {
            var request = new RequestRow { OperationsId = operation, Type = card };
            Assert.Equal((int)expected, NewForm().GetActionRequest(request, isDay));
        }

        [Fact]
        public void ActionOfAnUnknownRequestIsZero()
        {
            Assert.Equal(0, NewForm().GetActionRequest(new RequestRow { OperationsId = 9, Type = 1 }, true));
        }
    }
}
