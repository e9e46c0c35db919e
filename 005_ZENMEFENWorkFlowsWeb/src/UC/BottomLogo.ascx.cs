/*
 * Footer control that shows company, version and serial from a MainCls built on every load, and
 * checks the thread's date settings on first load. CheckSetting fills empty date patterns with
 * defaults and collects one warning line per problem.
 */
using System;

namespace ZENMEFEN.WorkFlows.Web.UC
{
    public partial class BottomLogo : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            var mc = new MainCls();
            Label1.ToolTip = mc.CodePlace;
            Label1.Text = mc.Company;
            // The version line is written only for a positive appVersion.
            if (mc.appVersion > 0)
            {
                ver.InnerText = "ویرایش " + (mc.appVersion);
            }

            // The serial line is written only when PwkaraSerial is positive, and it shows
            // WorFlowSerial.
            if (mc.PwkaraSerial > 0)
            {
                appSerial.InnerText= "سریال " + (mc.WorFlowSerial);
            }
            if (!IsPostBack)
            {
                CheckSetting();
            }
        }

        private void CheckSetting()
        {
            string msg = string.Empty;
            if (string.IsNullOrEmpty(System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.LongDatePattern))
            {
                msg += "قالب تاریخ و ساعت مقدار ندارد <br/>";
                // The default pattern is written to the current thread's culture, so it applies
                // for the rest of this request.
                System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.LongDatePattern = "dddd, MMMM dd, yyyy";
            }
            if (string.IsNullOrEmpty(System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern))
            {
                msg += "قالب تاریخ مقدار ندارد <br/>";
                System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern = "MM/dd/yyyy";
            }
            if (string.IsNullOrEmpty(DateTime.Now.Date.ToString("yyyy-MM-dd")))
            {
                msg += "ShortDateString Is Null <br/>";
            }
            // A system year before 2000 is treated as a wrong clock.
            if (DateTime.Now.Year < 2000)
            {
                msg += "تاریخ جاری سیستم صحیح نمی باشد <br/>";
            }

            // Warnings are already joined with <br/> and are written as HTML; with none, errorMsg
            // is left unchanged.
            if (!string.IsNullOrEmpty(msg))
                errorMsg.InnerHtml = msg;
        }

        /// <summary>
        /// InitializeComponent is empty, so this only passes on to the base OnInit.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {

            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {

        }
    }
}
