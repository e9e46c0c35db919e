/*
 * Runs the setup wizard as one window that shows a single page control at a time. The constructor
 * picks the product type from the startup folder, and Load sets shared paths and shows the first
 * page. Every page then raises MoveLevel back into UC_MoveLevel, which builds the requested page
 * and sets its next and previous levels from static flags on MainClass (IsChoshPath, IsUpdate,
 * IsDelete, IsComplete, CurrentSite). Cancelling asks before quitting, and closing the form ends
 * the application.
 */
using System;
using System.Windows.Forms;
using ZENMEFEN.WebSetup.UC;
using ZENMEFEN.WebSetup.Tools;
using System.IO;
using System.Data.SqlClient;

namespace ZENMEFEN.WebSetup
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// Decides the product before any page is built. A subdirectory named webpwkara directly
        /// inside the startup folder selects Pwkara, and otherwise WorkFlow is chosen.
        /// GetDirectories with a pattern searches only the top level by default.
        /// </summary>
        public FrmMain()
        {
            InitializeComponent();
            MainClass.programsEnum = Directory.GetDirectories(Application.StartupPath, "webpwkara").Length > 0 ? ProgramsEnum.Pwkara : ProgramsEnum.WorkFlow;
        }

        #region Events
        /// <summary>
        /// Points QuickLaunchDir at the Quick Launch folder under the user's roaming application
        /// data and fixes the window size. It then shows the first page by calling the navigation
        /// handler directly, with no sender.
        /// </summary>
        private void FrmMain_Load(object sender, EventArgs e)
        {
            MainClass.QuickLaunchDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Microsoft\Internet Explorer\Quick Launch";
            Width = 480; Height = 392; StartPosition = FormStartPosition.CenterScreen;
            EventHandlerMoveLevelArg x = new EventHandlerMoveLevelArg();
            x.LevelNextSetup = EnumLevelSetup.Welcome;
            // UC_MoveLevel reads LevelNextSetup only when IsNext is true and reads
            // LevelPreviousSetup otherwise, so Welcome appears here only if the new argument's
            // IsNext is true.
            UC_MoveLevel(null, x);
            // Runs after the first page is built. The title and the IsCodingSourceDll and IsIFace
            // flags are therefore set before any user input is handled.
            SetNewVersion();
        }
        /// <summary>
        /// Picks one of two title prefixes from whether the startup location has a serial, and sets
        /// IsCodingSourceDll to match. The title also carries the appllicationPersionName setting
        /// and UpdateVersion.
        /// </summary>
        private void SetNewVersion()
        {
            if (MainClass.IsStartUpHaveSerial())
            {
                MainClass.IsCodingSourceDll = true;
                Text = "نصب " + MainClass.GetSettingData("appllicationPersionName") + " نسخه " + MainClass.UpdateVersion;
            }
            else
            {
                MainClass.IsCodingSourceDll = false;
                Text = "به روز رسانی " + MainClass.GetSettingData("appllicationPersionName") + " نسخه " + MainClass.UpdateVersion;
            }
            if (MainClass.programsEnum == ProgramsEnum.Pwkara)
            {
                var value = RegistryHelper.GetRegKeyValue(MainClass.GetSettingData("applicationName"), "installsdk");
                bool result;
                // TryParse leaves result false when the value is null or is not "true" or "false",
                // ignoring case. A Pwkara setup without that registry value therefore gets IsIFace
                // false.
                bool.TryParse(value, out result);
                MainClass.IsIFace = result;
            }

            
        }
   


        /// <summary>
        /// Every page raises MoveLevel into this handler. For the requested level it builds a fresh
        /// page, sets that page's own next and previous levels, subscribes this handler and
        /// CancelUserControl, and replaces the current page. A new install moves forward through
        /// Welcome, Agrement, VirtualDirectory, Shortcut, ConnString, PrepareInstall, Setup,
        /// Complete and Exit. An update goes from Welcome to Update, then to Address or UnInstall.
        /// </summary>
        void UC_MoveLevel(object sender, EventHandlerMoveLevelArg e)
        {
            // IsNext picks which of the two levels the sending page carried. A level with no case
            // leaves the current page in place.
            switch (e.IsNext ? e.LevelNextSetup : e.LevelPreviousSetup)
            {
                case EnumLevelSetup.Welcome:
                    UCWelcome uCWelcome = new UCWelcome();
                    uCWelcome.Dock = DockStyle.Fill;
                    // The flags are read when the page is built, not when Next is pressed.
                    // Example: with IsChoshPath false and IsUpdate true, Next goes straight to
                    // Update; with both false, it goes to Agrement.
                    uCWelcome.LevelNextSetup = MainClass.IsChoshPath  ? EnumLevelSetup.ChoosPath : MainClass.IsUpdate ? EnumLevelSetup.Update : EnumLevelSetup.Agrement;
                    uCWelcome.CancelUserControl += new EventHandler(CancelUserControl);
                    uCWelcome.MoveLevel += new EventHandlerMoveLevel(UC_MoveLevel);
                    // Clearing before adding keeps exactly one docked page in the form.
                    Controls.Clear();
                    Controls.Add(uCWelcome);
                    break;
                case EnumLevelSetup.ChoosPath:
                    UCChoosOldApp uCChoosOldApp = new UCChoosOldApp();
                    uCChoosOldApp.LevelNextSetup = MainClass.IsUpdate ? EnumLevelSetup.Update : EnumLevelSetup.Agrement;
                    uCChoosOldApp.LevelPreviousSetup = EnumLevelSetup.Welcome;
                    uCChoosOldApp.Dock = DockStyle.Fill;
                    uCChoosOldApp.CancelUserControl += new EventHandler(CancelUserControl);
                    uCChoosOldApp.MoveLevel += new EventHandlerMoveLevel(UC_MoveLevel);
                    Controls.Clear();
                    Controls.Add(uCChoosOldApp);
                    break;
                case EnumLevelSetup.Update:
                    UCUpdate uCUpdate = new UCUpdate();
                    uCUpdate.Dock = DockStyle.Fill;
                    // Back follows the same IsChoshPath choice that Welcome used to reach this
                    // page.
                    uCUpdate.LevelPreviousSetup = MainClass.IsChoshPath ?  EnumLevelSetup.ChoosPath : EnumLevelSetup.Welcome;
                    // IsDelete turns the update path into removal: Next leads to UnInstall and
                    // then Complete instead of Address.
                    uCUpdate.LevelNextSetup = MainClass.IsDelete ? EnumLevelSetup.UnInstall : EnumLevelSetup.Address;
                    uCUpdate.CancelUserControl += new EventHandler(CancelUserControl);
                    uCUpdate.MoveLevel += new EventHandlerMoveLevel(UC_MoveLevel);
                    Controls.Clear();
                    Controls.Add(uCUpdate);
                    break;
                case EnumLevelSetup.Agrement:
                    UCAgrement uCAgrement = new UCAgrement();
                    uCAgrement.Dock = DockStyle.Fill;
                    uCAgrement.LevelNextSetup = EnumLevelSetup.VirtualDirectory;
                    uCAgrement.LevelPreviousSetup = MainClass.IsChoshPath ? EnumLevelSetup.ChoosPath : EnumLevelSetup.Welcome;
                    uCAgrement.CancelUserControl += new EventHandler(CancelUserControl);
                    uCAgrement.MoveLevel += new EventHandlerMoveLevel(UC_MoveLevel);
                    Controls.Clear();
                    Controls.Add(uCAgrement);
                    break;
                case EnumLevelSetup.UnInstall:
                    UcUnInstall uCUnInstall = new UcUnInstall();
                    uCUnInstall.Dock = DockStyle.Fill;
                    uCUnInstall.LevelNextSetup = EnumLevelSetup.Complete;
                    uCUnInstall.LevelPreviousSetup = EnumLevelSetup.Update;
                    uCUnInstall.CancelUserControl += new EventHandler(CancelUserControl);
                    uCUnInstall.MoveLevel += new EventHandlerMoveLevel(UC_MoveLevel);
                    Controls.Clear();
                    Controls.Add(uCUnInstall);
                    break;
                case EnumLevelSetup.ConnString:
                    UCConnString uCConnString = new UCConnString();
                    uCConnString.Dock = DockStyle.Fill;
                    uCConnString.LevelNextSetup = EnumLevelSetup.PrepareInstall;
                    // ConnString goes back to Shortcut and forward to PrepareInstall, and
                    // PrepareInstall's Previous returns here.
                    uCConnString.LevelPreviousSetup = EnumLevelSetup.Shortcut;
                    uCConnString.CancelUserControl += new EventHandler(CancelUserControl);
                    uCConnString.MoveLevel += new EventHandlerMoveLevel(UC_MoveLevel);
                    Controls.Clear();
                    Controls.Add(uCConnString);
                    break;
                case EnumLevelSetup.Address:
                    UCAddress uCAddress = new UCAddress();
                    uCAddress.Dock = DockStyle.Fill;
                    uCAddress.LevelNextSetup = EnumLevelSetup.VirtualDirectory;
                    uCAddress.LevelPreviousSetup = EnumLevelSetup.Agrement;
                    uCAddress.MoveLevel += new EventHandlerMoveLevel(UC_MoveLevel);
                    uCAddress.CancelUserControl += new EventHandler(CancelUserControl);
                    Controls.Clear();
                    Controls.Add(uCAddress);
                    break;
                case EnumLevelSetup.VirtualDirectory:
                    UCVirtualDirectory uCVirtualDirectory = new UCVirtualDirectory();
                    uCVirtualDirectory.Dock = DockStyle.Fill;
                    uCVirtualDirectory.LevelNextSetup = EnumLevelSetup.Shortcut;
                    uCVirtualDirectory.LevelPreviousSetup = EnumLevelSetup.Agrement;
                    uCVirtualDirectory.CancelUserControl += new EventHandler(CancelUserControl);
                    uCVirtualDirectory.MoveLevel += new EventHandlerMoveLevel(UC_MoveLevel);
                    Controls.Clear();
                    Controls.Add(uCVirtualDirectory);
                    break;
                case EnumLevelSetup.Shortcut:
                    UCShortcut uCShortcut = new UCShortcut();
                    uCShortcut.Dock = DockStyle.Fill;
                    uCShortcut.LevelNextSetup = EnumLevelSetup.ConnString;
                    // In update mode, Back returns directly to Update and passes over the Address
                    // and VirtualDirectory pages that came before.
                    uCShortcut.LevelPreviousSetup = MainClass.IsUpdate ? EnumLevelSetup.Update : EnumLevelSetup.VirtualDirectory;
                    uCShortcut.MoveLevel += new EventHandlerMoveLevel(UC_MoveLevel);
                    uCShortcut.CancelUserControl += new EventHandler(CancelUserControl);
                    Controls.Clear();
                    Controls.Add(uCShortcut);
                    break;
                case EnumLevelSetup.CompanyName:
                    UCCompanyName uCCompanyName = new UCCompanyName();
                    uCCompanyName.Dock = DockStyle.Fill;
                    uCCompanyName.LevelNextSetup = EnumLevelSetup.PrepareInstall;
                    uCCompanyName.LevelPreviousSetup = EnumLevelSetup.ConnString;
                    uCCompanyName.MoveLevel += new EventHandlerMoveLevel(UC_MoveLevel);
                    uCCompanyName.CancelUserControl += new EventHandler(CancelUserControl);
                    Controls.Clear();
                    Controls.Add(uCCompanyName);
                    break;
                case EnumLevelSetup.PrepareInstall:
                    UCPrepareInstall uCPrepareInstall = new UCPrepareInstall();
                    uCPrepareInstall.Dock = DockStyle.Fill;
                    uCPrepareInstall.LevelNextSetup = EnumLevelSetup.Setup;
                    uCPrepareInstall.LevelPreviousSetup = EnumLevelSetup.ConnString;
                    uCPrepareInstall.CancelUserControl += new EventHandler(CancelUserControl);
                    uCPrepareInstall.MoveLevel += new EventHandlerMoveLevel(UC_MoveLevel);
                    Controls.Clear();
                    Controls.Add(uCPrepareInstall);
                    break;
                case EnumLevelSetup.Setup:
                    UCSetup uCSetup = new UCSetup();
                    uCSetup.Dock = DockStyle.Fill;
                    uCSetup.LevelNextSetup = EnumLevelSetup.Complete;
                    uCSetup.LevelPreviousSetup = EnumLevelSetup.PrepareInstall;
                    uCSetup.MoveLevel += new EventHandlerMoveLevel(UC_MoveLevel);
                    uCSetup.CancelUserControl += new EventHandler(CancelUserControl);
                    Controls.Clear();
                    Controls.Add(uCSetup);
                    // Refresh paints the page before the Setup() call, so the page is drawn while
                    // that call runs on the UI thread.
                    uCSetup.Refresh();
                    // A false result closes the form, which exits the application through
                    // FrmMain_FormClosed. The break skips the site start below.
                    if (!uCSetup.Setup()) { Close(); break; }
                    // After a successful setup, the chosen IIS site is started only when it
                    // exists, has a non-empty name and is stopped.
                    if (MainClass.CurrentSite != null && !String.IsNullOrEmpty(MainClass.CurrentSite.Name))
                    {
                        if (MainClass.CurrentSite.Status == IISManager.ServerState.Stopped)
                        {
                            // Any failure while starting the site is swallowed so it does not end
                            // the wizard.
                            try
                            {
                                new WebsiteController().siteInvoke(WebsiteController.eStates.Start, MainClass.CurrentSite);
                            }
                            catch
                            {
                            }
                        }
                    }
                    break;
                case EnumLevelSetup.Complete:
                    UCComplete uCComplete = new UCComplete();
                    uCComplete.Dock = DockStyle.Fill;
                    uCComplete.LevelNextSetup = EnumLevelSetup.Exit;
                    uCComplete.LevelPreviousSetup = EnumLevelSetup.Setup;
                    uCComplete.CancelUserControl += new EventHandler(CancelUserControl);
                    uCComplete.MoveLevel += new EventHandlerMoveLevel(UC_MoveLevel);
                    Controls.Clear();
                    Controls.Add(uCComplete);
                    break;
                // Exit has no page; it only closes the form.
                case EnumLevelSetup.Exit:
                    Close();
                    break;
            }
        }

        /// <summary>
        /// Asks for confirmation only while IsComplete is false, with No as the default button.
        /// Once IsComplete is true, cancelling does nothing, so a finished wizard leaves through
        /// the Exit level.
        /// </summary>
        void CancelUserControl(object sender, EventArgs e)
        {

            if (!MainClass.IsComplete)
            {
                if (TMessageBox.Show("نصب برنامه هنوز به پايان نرسيده.آيا اطمينان از خروج داريد", "انصراف از نصب", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
               
                    // Setting the flag before Close means any later cancel will not ask again.
                    MainClass.IsComplete = true;
                    Close();
                }
            }
        }

        #endregion

        /// <summary>
        /// Application.Exit ends the message loop and closes all open forms. Closing this window by
        /// any path, such as Exit, a confirmed cancel or a failed setup, therefore ends the whole
        /// program.
        /// </summary>
        private void FrmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            Application.Exit();
        }
      
      


    }
}
