/*
 * Lets the user pick an existing install to update or choose a new install. The choice goes into
 * MainClass's shared settings, which later pages read, and it sets the next wizard step.
 */
using System;
using ZENMEFEN.WebSetup.Tools;

namespace ZENMEFEN.WebSetup.UC
{
    public partial class UCChoosOldApp : UCBase
    {
        public UCChoosOldApp()
        {
            InitializeComponent();
            // The combo lists whatever FindOldApps returns and shows each item's PhysicalPath.
            cbOldApps.DataSource = MainClass.FindOldApps();
            cbOldApps.DisplayMember = "PhysicalPath";
        }

        /// <summary>
        /// Updating a chosen install makes it the target of the update; otherwise a new install follows
        /// </summary>
        private void BtnNext_Click(object sender, EventArgs e)
        {
            var app = cbOldApps.SelectedItem as IISManager.Website;
            // An update needs a selected site; with none, a checked Update option still leads to a
            // new install.
            MainClass.IsUpdate = rdbUpdate.Checked && app != null;
            if (MainClass.IsUpdate)
            {
                MainClass.CurrentSite = app;
                MainClass.SiteName = app.SiteName;
                MainClass.SiteIdentity = app.Identity;
                MainClass.FilesDirectory = app.PhysicalPath;
                MainClass.VirtualDirectory = app.Name;
                MainClass.IsVirtualDir = app.IsVirtualDir;
                MainClass.StartUpMainSerial = app.WorkFlowSerial;
            }
            LevelNextSetup = MainClass.IsUpdate ? EnumLevelSetup.Update : EnumLevelSetup.Agrement;
            OnMoveLevel(true);
        }
    }
}
