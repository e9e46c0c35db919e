/*
 * Removes an installed application after the user confirms. It finds the install folder, deletes
 * the registry entry, removes the IIS virtual directory or site, the shortcuts and the files, then
 * marks the wizard complete and moves on. The folder location comes from the registry when the
 * keys exist, and otherwise from MainClass paths. IIS removal first tries the ADSI metabase and,
 * if that throws, falls back to Microsoft.Web.Administration. An exception anywhere in the
 * sequence shows an error and exits the application.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using ZENMEFEN.WebSetup.Tools;

using ZENMEFEN.WebSetup;

namespace ZENMEFEN.WebSetup.UC
{
    public partial class UcUnInstall : UCBase
    {
        public UcUnInstall()
        {
            InitializeComponent();
        }
       
        private void BtnNext_Click(object sender, EventArgs e)
        {
            // Button2 makes No the default button, so pressing Enter does not start the deletion.
            if (TMessageBox.Show("آيا اطمينان از حذف كردن داريد؟", "حذف برنامه", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                try
                {
                    string DCAcsPath;
                    // The registry values must be read before DeleteSubKeyTree below removes the
                    // key; they also replace the VirtualDirectory and SiteName that the IIS step
                    // uses.
                    if (MainClass.IsExistRegKeys)
                    {
                        DCAcsPath = RegistryHelper.GetRegKeyValue(MainClass.GetSettingData("applicationName"), "PhysicalPath");
                        MainClass.VirtualDirectory = RegistryHelper.GetRegKeyValue(MainClass.GetSettingData("applicationName"), "VirtualPath");
                        MainClass.SiteName = RegistryHelper.GetRegKeyValue(MainClass.GetSettingData("applicationName"), "siteName");
                    }
                    else
                        DCAcsPath = MainClass.IsVirtualDir ? MainClass.FilesDirectory : Path.Combine(MainClass.FilesDirectory, MainClass.VirtualDirectory);

                    RegistryHelper.DeleteSubKeyTree(MainClass.GetSettingData("applicationName"));
                    // The site is looked up by name to get its Identity, which the ADSI path
                    // W3SVC/<Identity>/Root needs.
                    MainClass.CurrentSite = IISManager.IISWebsite.GetServerByName(MainClass.SiteName);
                    MainClass.SiteIdentity = MainClass.CurrentSite.Identity;
                    // The boolean result is not checked, and DeleteVirtualDirectory catches its
                    // own exceptions, so the sequence goes on even if the IIS removal did nothing.
                    DeleteVirtualDirectory("localhost", MainClass.VirtualDirectory, DCAcsPath);
                    DeleteShortcut(MainClass.VirtualDirectory);
                    FileHelper.DeleteDirectory(DCAcsPath, true);

                    MainClass.IsComplete = true;
                    MainClass.IsDelete = true;
                    OnMoveLevel(true);
                }
                catch
                {
                    TMessageBox.Show("حذف برنامه با مشكل مواجه شد. لطفا دوباره تلاش كنيد", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    MainClass.IsComplete = true;
                    Application.Exit();
                }
            }
        }

        private void DeleteShortcut(string targetPath)
        {
            // Link.Update is called with false for the desktop and quick-launch folders, keyed by
            // the virtual directory name and the configured display name.
            Link.Update(Environment.SpecialFolder.DesktopDirectory, targetPath, Properties.Settings.Default.appllicationPersionName, false);
            Link.Update(MainClass.QuickLaunchDir, targetPath, Properties.Settings.Default.appllicationPersionName, false);
        }

        private void UCUnInstall_Load(object sender, EventArgs e)
        {

            lblUninstall.Text = MainClass.GetSettingData("UninstallNote");
        }

        public static bool DeleteVirtualDirectory(string sWebSite, string sAppName, string sPath)
        {
            try
            {
                // When the virtual directory name equals the site name (ignoring case), the app is
                // treated as the site itself, so the whole site is deleted instead.
                if (MainClass.CurrentSite.Name.ToLower().Equals(sAppName.ToLower()))
                {
                    IISManager.IISWebsite.DeleteWebsite(sAppName);
                }
                else
                {
                    System.DirectoryServices.DirectoryEntry entry = new System.DirectoryServices.DirectoryEntry("IIS://" + sWebSite + "/Schema/AppIsolated");

                    // The metabase schema entry for AppIsolated is read first; the ADSI deletion
                    // runs only when its Syntax is not BOOLEAN, and otherwise the method returns
                    // false without deleting anything.
                    bool appIsolatedIsNotBoolean = entry.Properties["Syntax"].Value.ToString().ToUpper() != "BOOLEAN";
                    entry.Dispose();

                    if (appIsolatedIsNotBoolean)
                    {
                        System.DirectoryServices.DirectoryEntry vDirs = new System.DirectoryServices.DirectoryEntry("IIS://" + sWebSite + "/W3SVC/" + MainClass.SiteIdentity + "/Root");
                        foreach (System.DirectoryServices.DirectoryEntry child in vDirs.Children)
                        {
                            // Children of the site's Root are matched by exact, case-sensitive
                            // name; the first match is deleted and committed, and true is returned
                            // even when nothing matched.
                            if (child.Name == sAppName)
                            {
                                vDirs.Invoke("Delete", new string[] { child.SchemaClassName, sAppName });
                                vDirs.CommitChanges();
                                break;
                            }
                        }
                        return true;
                    }
                }
            }
            catch
            {
                // Any exception in the ADSI path switches to the removal based on ServerManager.
                return DeleteVirtualDirectoryIis7(sAppName);
            }

            return false;
        }

        static bool DeleteVirtualDirectoryIis7(string sAppName)
        {
            try
            {

                Microsoft.Web.Administration.ServerManager srvmgr = new Microsoft.Web.Administration.ServerManager();
                Microsoft.Web.Administration.Site site;
                if (MainClass.CurrentSite.Name.ToLower().Equals(sAppName.ToLower()))
                {
                    site = srvmgr.Sites[MainClass.CurrentSite.SiteName];
                    srvmgr.Sites.Remove(site);
                    srvmgr.CommitChanges();
                }
                else
                {
                    site = srvmgr.Sites[MainClass.CurrentSite.SiteName];
                    foreach (Microsoft.Web.Administration.Application app in site.Applications)
                    {
                        string path = app.Path;
                        // A single-level path such as "/MyApp" has its slash stripped to "MyApp"
                        // for comparison; nested paths like "/a/b" keep their slashes and never
                        // match a plain name, and the root "/" becomes empty.
                        if (path.IndexOf('/') == path.LastIndexOf('/'))
                            path = path.Replace("/", "");

                        foreach (Microsoft.Web.Administration.VirtualDirectory vd in app.VirtualDirectories)
                        {
                            if (path.ToLower().Equals(sAppName.ToLower()))
                            {
                                // On a match, the virtual directory and its application are
                                // removed and committed, and the method returns at once, so
                                // neither loop continues over the changed collections.
                                Microsoft.Web.Administration.VirtualDirectoryCollection vdir = app.VirtualDirectories;
                                vdir.Remove(vd);
                                site.Applications.Remove(app);
                                srvmgr.CommitChanges();
                                return true;
                            }
                        }
                    }
                }
                // Reaching this line returns true even when no application matched; only an
                // exception yields false.
                return true;
            }
            catch
            {
                return false;
            }
        }

    }
}
