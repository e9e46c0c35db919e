/*
 * Serves the home page and a set of static page methods. On the first load it shows the quotation
 * and the open news items from the data layer. It hides each empty block, and hides the whole left
 * column when both are empty. The page methods take one string and use the part before '#' as a
 * number; the master page fills a hidden field in the same 'EmpNo#OADate' shape. They query
 * request data and return an empty string or an empty count row when anything throws. GetHelpLink
 * maps a page URL to a help-page anchor.
 */
using System;
using System.Linq;
using ZENMEFEN.WorkFlows.SqlDal;
using ZENMEFEN.Tools;
using System.IO;
using System.Web.Services;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace ZENMEFEN.WorkFlows.Web
{
    public partial class _Default : System.Web.UI.Page
    {
        private MainCls _mc;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (_mc == null)
                    _mc = new MainCls();
                SetNewsAndQuotation();
            }
        }

        /// <summary>
        /// Stores the unhandled exception in session under "LastException", the key Err.aspx reads,
        /// then sends the browser to that page.
        /// </summary>
        protected override void OnError(EventArgs e)
        {
            Session["LastException"] = Context.Server.GetLastError();
            Response.Redirect("~/Err.aspx");
            base.OnError(e);
        }

        private void SetNewsAndQuotation()
        {
            divQuotation.Visible = true;
            var dr = WorkFlowsDatabase.Instance.Quotation.GetData();
            if (dr != null)
            {
                // The quotation body and the author are joined with a line break and written as
                // raw HTML.
                divQuotation.InnerHtml = dr["QuotationBody"] + " <br/> " + dr["Author"];
            }
            else
            {
                divQuotation.Visible = false;
            }
            newsRepeater.DataSource = WorkFlowsDatabase.Instance.News.GetOpenNews();
            newsRepeater.DataBind();
            // Visibility follows the bound item count, so an empty news result hides the repeater.
            newsRepeater.Visible = newsRepeater.Items.Count > 0;
            // With neither a quotation nor news the left column has nothing to show, so it is
            // hidden.
            if (!newsRepeater.Visible && !divQuotation.Visible)
            {
                divLeft.Visible = false;
                return;
            }
            divLeft.Visible = true;
        }

        protected void newsRepeater_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
        }


        [WebMethod]
        public static string GetMessage(string tracking_num)
        {
            try
            {
                var mC = new MainCls();
                var s = tracking_num.Split('#')[0];
                // When MainCls has no StartDate, the lookup starts 120 days back. Each returned
                // row adds one formatted Persian sentence built from name, family, count and
                // title. Sentences are joined with no separator, and no rows gives an empty
                // string.
                return WorkFlowsDatabase.Instance.Requests.GetNewRequest(Convert.ToDouble(s), mC.StartDate??DateTime.Now.AddDays(-120)).Rows.Cast<System.Data.DataRow>()
                    .Aggregate(string.Empty, (current, dr) =>
                        current + string.Format("{0} - {1} {2} درخواست {3} دارد", dr["NAME"],
                            dr["FAMILY"], dr["cnt"], dr["TITLE"]));
            }
            catch
            {
                // Any failure, including a missing argument or a number that cannot be parsed,
                // gives the caller an empty string.
                return string.Empty;
            }
        }

        [WebMethod]
        public static ZENMEFEN.WorkFlows.Model.RequestCountRow GetKartableCount(string tracking_num)
        {
            try
            {
                var s = tracking_num.Split('#')[0];
                // The second segment is passed on as text; an argument without '#' throws here,
                // and the catch returns a new empty count row.
                var sbm = tracking_num.Split('#')[1];
                return WorkFlowsDatabase.Instance.Requests.GetSubmitCount(s, sbm);
            }
            catch
            {
                return new ZENMEFEN.WorkFlows.Model.RequestCountRow();
            }
        }

        [WebMethod]
        public static string GetMessageParallel(string tracking_num)
        {
            try
            {
                var s = tracking_num.Split('#')[0];
                // Uses the same row-to-sentence joining as GetMessage, but reads parallel
                // approvals and passes no start date.
                return
                    WorkFlowsDatabase.Instance.ParallelApprove.GetNewRequest(Convert.ToDouble(s)).Rows
                        .Cast
                        <System.Data.DataRow>()
                        .Aggregate(string.Empty, (current, dr) =>
                                                 current + string.Format("{0} - {1} {2} درخواست {3} دارد",
                                                     dr["NAME"],
                                                     dr["FAMILY"], dr["cnt"],
                                                     dr["TITLE"]));
            }
            catch
            {
                return string.Empty;
            }
        }
        [WebMethod]
        public static ZENMEFEN.WorkFlows.Model.RequestCountRow GetKartableParallelCount(string tracking_num)
        {
            try
            {
                var s = tracking_num.Split('#')[0];
                return WorkFlowsDatabase.Instance.ParallelApprove.CountNewRequestByApprovalEmpNo(Convert.ToDouble(s));
            }
            catch
            {
                return new ZENMEFEN.WorkFlows.Model.RequestCountRow();
            }
        }

        [WebMethod]
        public static string GetHelpLink(string tracking_num)
        {
            var uri=new Uri(tracking_num);
            var s = Path.GetFileName(uri.LocalPath);
            var fileName = WorkFlowsDatabase.Instance.Help.GetHelpPageName(s);
            return "../WebHelp/index.htm#page=" + fileName.Replace(".aspx", ".htm");
        }
    }
}
