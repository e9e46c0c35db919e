/*
 * Offers the choice between updating and deleting an existing installation, and before moving on
 * it checks that the site's folder can be written to. The radio buttons keep MainClass.IsDelete
 * and the next wizard level in step with the user's choice. The Next handler tests write access by
 * renaming the bin folder and renaming it back. If that fails and the IIS site is running, it
 * offers to stop the site and then waits for the user to press Next again. Only a successful test
 * lets the wizard advance, and only when the button's Tag is set and is not "Delete".
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Resources;
using System.IO;
using ZENMEFEN.WebSetup.Tools;

namespace ZENMEFEN.WebSetup.UC
{
    public partial class UCUpdate : UCBase
    {
        public UCUpdate()
        {
            InitializeComponent();
            // IsDelete is set here, in the Load handler and on each radio change, so it matches
            // the radio state whichever of these runs first.
            MainClass.IsDelete = rdbDelete.Checked;
            lblError.Text = UCWelcome.WarningMessage;
        }

        private void BtnNext_Click(object sender, EventArgs e)
        {
            // Write access is tested by renaming <FilesDirectory>\bin to bin-t1, so C:\site\bin
            // becomes C:\site\bin-t1; a rename that succeeds is undone at once, leaving the folder
            // where it started.
            var targetPath = Path.Combine(MainClass.FilesDirectory, "bin");
            var targetPath2 = targetPath + "-t1";
            var result = FileHelper.TryToMoveTo(targetPath, targetPath2);
            if (result)
            {
                FileHelper.TryToMoveTo(targetPath2, targetPath);
            }
            else
            {
                // Without write access, a running site is the one case that can be handled here,
                // by stopping it; otherwise the user only sees a warning and the wizard stays on
                // this page.
                if (CurrentSiteIsStart())
                {
                    var dRez = TMessageBox.Show("شما دسترسی جهت اعمال تغییرات در آدرس " + MainClass.FilesDirectory + " را ندارید\n" +
                        "برای نصب و به روز رسانی نیاز به دسترسی (write) می باشد\n" +
                        "وب سایت " + MainClass.CurrentSite.Name + " فعال می باشد\n" +
                        "برای ادامه کار لازم است Stop و پس از نصب مجددا Start شود \n" +
                        "آیا با توقف  موقت وب سایت موافقید؟", "هشدار وضعیت وب سایت", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (dRez == DialogResult.Yes)
                    {
                        try
                        {
                            new WebsiteController().siteInvoke(WebsiteController.eStates.Stop, MainClass.CurrentSite);
                            // Status is set locally so later steps see the site as stopped; the
                            // return means Next must be pressed again to rerun the rename test.
                            MainClass.CurrentSite.Status = IISManager.ServerState.Stopped;
                            return;
                        }
                        catch
                        {
                            // Retry just returns to the page so the user can stop the site by hand
                            // and press Next; Cancel ends the whole application.
                            if (TMessageBox.Show("وب سایت" + MainClass.CurrentSite.Name + " متوقف نمی شود\n" +
                                "لطفا وب سایت فوق را به صورت دستی Stop نمایید و سپس دکمه 'تلاش دوباره' را کلیک نمایید", "هشدار وضعیت وب سایت",
                                MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                                Application.Exit();
                            else
                                return;
                        }
                    }
                    else
                        return;
                }
                else
                {
                    TMessageBox.Show("شما دسترسی جهت اعمال تغییرات در آدرس " + MainClass.FilesDirectory + " را ندارید\n" +
                        "برای نصب و به روز رسانی نیاز به دسترسی (write) می باشد", "هشدار وضعیت وب سایت", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            if (BtnNext.Tag != null && BtnNext.Tag.ToString() != "Delete")
                OnMoveLevel(true);
        }

        private bool CurrentSiteIsStart()
        {
            // Reloads CurrentSite from IIS by SiteName, so the Status read below is current;
            // replacing CurrentSite is also what the stop step in BtnNext_Click then acts on.
            MainClass.CurrentSite = IISManager.IISWebsite.GetServerByName(MainClass.SiteName);
            bool Current = false;
            // Every listed state except Stopped counts as running, including Stopping and Paused;
            // a state that is not listed falls to default and yields false.
            switch (MainClass.CurrentSite.Status)
            {
                case IISManager.ServerState.Starting:
                    Current = true;
                    break;
                case IISManager.ServerState.Started:
                    Current = true;
                    break;
                case IISManager.ServerState.Stopping:
                    Current = true;
                    break;
                case IISManager.ServerState.Stopped:
                    Current = false;
                    break;
                case IISManager.ServerState.Pausing:
                    Current = true;
                    break;
                case IISManager.ServerState.Paused:
                    Current = true;
                    break;
                case IISManager.ServerState.Continuing:
                    Current = true;
                    break;
                default:
                    break;
            }
            return Current;
        }

        private void rdbUpdate_CheckedChanged(object sender, EventArgs e)
        {
            MainClass.IsDelete = rdbDelete.Checked;
            // The next level follows the choice: Delete when the delete radio is checked,
            // otherwise Running.
            LevelNextSetup = MainClass.IsDelete ? EnumLevelSetup.Delete : EnumLevelSetup.Running;
        }

        private void UCUpdate_Load(object sender, EventArgs e)
        {
            MainClass.IsDelete = rdbDelete.Checked;
        }
    }
}
