using System;
using ZENMEFEN.WebSetup.Tools;

namespace ZENMEFEN.WebSetup.UC
{
    public partial class UCWelcome : UCBase
    {
        /// <summary>
        /// Warning the update page shows: set when the registered install's site is not in IIS
        /// </summary>
        public static string WarningMessage = "";

        public UCWelcome()
        {
            InitializeComponent();
            // The earlier install is looked up here, before the wizard reads IsUpdate and
            // IsChoshPath to pick the step after this page.
            MainClass.FindOldApp();
            WarningMessage = MainClass.IsUpdate && MainClass.CurrentSite == null
                ? "وب سایت " + MainClass.SiteName + " كه برنامه در آن نصب شده در IIS يافت نشد"
                : "";
        }

        private void BtnNext_Click(object sender, EventArgs e)
        {
            OnMoveLevel(true);
        }
    }
}
