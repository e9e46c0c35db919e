/*
 * Lets the user pick an IIS site and type a virtual directory name, then stores the choice in
 * MainClass for later steps. On load, the name is filled in from settings and the combo box is
 * bound to the list of IIS sites; if there are no sites, a default one is created first. Each
 * selection checks the free space on the site's drive and enables Next only above a fixed
 * threshold. Next advances only after FormValidate accepts the entries and the button's Tag is not
 * "Delete".
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.DirectoryServices;
using ZENMEFEN.WebSetup.Tools;
using System.IO;

namespace ZENMEFEN.WebSetup.UC
{
    public partial class UCVirtualDirectory : UCBase
    {
        public UCVirtualDirectory()
        {
            InitializeComponent();
        }

        protected void BtnNext_Click(object sender, EventArgs e)
        {
            // Both conditions must hold, and a null Tag also blocks the move.
            if (FormValidate())
                if ((sender as Button).Tag != null && (sender as Button).Tag.ToString() != "Delete")
                    OnMoveLevel(true);
        }

        private void UCVirtualDirectory_Load(object sender, EventArgs e)
        {
            txtVirtualDirectory.Text = MainClass.GetSettingData("virtualDirectory");
            BindCombox();
        }

        private void BindCombox()
        {
            var dsWeb = IISManager.IISWebsite.GetSites();
            // With no IIS sites the combo box would be empty and nothing could be chosen, so a
            // site named DefaultWebSite is created on port 80 under %SystemDrive%\inetpub\wwwroot
            // and the list is read again.
            if (dsWeb.Count < 1)
            {
                string siteName = "DefaultWebSite";
                int Port = 80;
                string DefaultWebSiteFilePath = @"%SystemDrive%\inetpub\wwwroot";
                IISManager.IISWebsite.CreateWebsite(siteName, Port, DefaultWebSiteFilePath);
                dsWeb = IISManager.IISWebsite.GetSites();
            }
            cb_Sitelist.DataSource = dsWeb;
            cb_Sitelist.DisplayMember = "Name";
            // PhysicalPath is the value member; the selection handler reads it from SelectedItem
            // to find the drive.
            cb_Sitelist.ValueMember = "PhysicalPath";
        }

        private void FindDiskSpace(string driveName)
        {

            try
            {
                // A path that contains an environment variable maps to "%SystemDrive%", and any
                // other path maps to its first character, so "D:\sites\app" gives "D".
                driveName = driveName.Contains("%") ? "%SystemDrive%" : driveName.Substring(0, 1);
                long somespace = 0;
                var size = DiskInfo.FindDiskSpace(driveName);

                // Sizes above 1,000,000 are shown as size/1,000,000 and smaller positive sizes as
                // size/1,000, using integer division, so 2,500,000 shows 2; zero or a negative
                // size leaves the label unchanged.
                if (size > 1000000)
                {
                    somespace = size / 1000000;
                    lblDiskSpace.Text = "فضاي خالي در درايو (" + driveName + ") معادل" + somespace.ToString() + " مگا بايت مي باشد";
                    lblError.Text = "";
                }
                else if (size > 0)
                {
                    somespace = size / 1000;
                    lblDiskSpace.Text = "فضاي خالي در درايو  (" + driveName + ") معادل" + somespace.ToString() + " كيلو بايت مي باشد";
                    lblError.Text = "";
                }

                // Next is enabled only when size reaches 100,000,000: 250,000,000 enables it,
                // while 50,000,000 disables it and shows the red notice.
                if (size < 100000000)
                {
                    BtnNext.Enabled = false;
                    lblRequire.Text = "فضاي مورد نياز براي نصب در اين درايو موجود نمي باشد.لطفا مسير ديگري را انتخاب كنيد.";
                    lblRequire.ForeColor = System.Drawing.Color.Red;
                }
                else
                    BtnNext.Enabled = true;
            }
            catch
            {
                lblDiskSpace.Text = "";
            }
        }

        private void cb_Sitelist_SelectedIndexChanged(object sender, EventArgs e)
        {
            FindDiskSpace((cb_Sitelist.SelectedItem as IISManager.Website).PhysicalPath);
        }

        private bool FormValidate()
        {
            bool retval = true;
            if (cb_Sitelist.SelectedIndex < 0)
            {
                retval = false;
                lblError.Text = "لطفا یک سایت را انتخاب نمایید";
                lblError.ForeColor = Color.Red;
            }
            else if (string.IsNullOrEmpty(txtVirtualDirectory.Text))
            {
                retval = false;
                lblError.Text = "نام را وارد نمایید";
                lblError.ForeColor = Color.Red;
            }
            else
            {
                // The MainClass values are written before the folder check, so they hold the last
                // selection even when validation fails.
                var SelectedCombox = cb_Sitelist.SelectedItem as IISManager.Website;
                MainClass.SiteName = SelectedCombox.Name;
                MainClass.FilesDirectory = SelectedCombox.PhysicalPath;
                MainClass.VirtualDirectory = txtVirtualDirectory.Text;
                MainClass.CurrentSite = SelectedCombox;
                MainClass.SiteIdentity = SelectedCombox.Identity;
                // The name counts as free only if no folder of that name exists under the site's
                // physical path, for example C:\inetpub\wwwroot\MyApp.
                if (Directory.Exists(Path.Combine(MainClass.FilesDirectory, MainClass.VirtualDirectory)))
                {
                    retval = false;
                    lblError.Text = "نام قبلا رزرو شده است، لطفا نام دیگری انتخاب نمایید.";
                    lblError.ForeColor = Color.Red;
                }
            }
            return retval;
        }

    }
}
