/*
 * Drives the setup wizard's real form page by page. Settings and environment variables point it at
 * a temporary package, at an XML site list named by ZENMEFEN_IIS_CONFIG that it reads and edits,
 * and at a registry key named for the tests. The constructor builds the package and site list and
 * clears static flags; Dispose removes the key and the temporary root. Helpers press Next through
 * reflection, answer modal message boxes from a timer, and read back the site list and the
 * registry. The tests install, uninstall after an install, refuse an update without a valid
 * contract, and refuse a site on a drive without space.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using Xunit;
using ZENMEFEN.WebSetup;
using ZENMEFEN.WebSetup.Tools;
using ZENMEFEN.WebSetup.UC;

namespace ZENMEFEN.WebSetup.Tests
{
    /// <summary>
    /// Runs the installer wizard page by page through its own buttons (under an X display), against a tiny package,
    /// an IIS stand-in file and a registry key of its own. No database: the "update database" box is left off.
    /// </summary>
    public class WizardTests : IDisposable
    {
        /// <summary>
        /// The registry subkey and the applicationName setting share this value, so whatever the
        /// wizard records lives under HKCU\Software\ZENMEFENWorkFlowsTest. That key is deleted
        /// before and after each test.
        /// </summary>
        const string AppKey = "ZENMEFENWorkFlowsTest";
        /// <summary>
        /// A fresh GUID for each instance keeps tests from sharing a package, web root or site
        /// list.
        /// </summary>
        readonly string _root = Path.Combine(Path.GetTempPath(), "websetup-" + Guid.NewGuid().ToString("N"));
        readonly string _wwwroot;
        readonly List<string> _messages = new List<string>();
        FrmMain _form;

        public WizardTests()
        {
            _wwwroot = Path.Combine(_root, "wwwroot");
            Directory.CreateDirectory(_wwwroot);
            // The package: a web root with its Web.config and a bin folder.
            string package = Path.Combine(_root, "package");
            Directory.CreateDirectory(Path.Combine(package, "bin"));
            File.WriteAllText(Path.Combine(package, "Default.aspx"), "new");
            File.WriteAllText(Path.Combine(package, "bin", "app.dll"), "new");
            // The package's connection string starts empty; the install test expects it filled
            // from the wizard's database fields.
            File.WriteAllText(Path.Combine(package, "Web.config"),
                "<?xml version=\"1.0\"?>\n<configuration>\n  <connectionStrings>\n    <add name=\"ZENMEFENWorkFlows\" connectionString=\"\" providerName=\"System.Data.SqlClient\" />\n  </connectionStrings>\n</configuration>\n");
            WriteSite(_wwwroot);

            // The installer looks for its package beside the executable (here the test runner).
            string up = string.Concat(Enumerable.Repeat("../", Application.StartupPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Length));
            SetSetting("installApplicationPath", up + package.TrimStart('/'));
            SetSetting("applicationName", AppKey);
            // With false, deleting a key that is not there does nothing instead of throwing.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\" + AppKey, false);
            // These flags are static, so a wizard run in an earlier test would otherwise leave
            // them set.
            MainClass.IsComplete = MainClass.IsDelete = MainClass.IsShortcut = MainClass.ISRunSql = false;
        }

        public void Dispose()
        {
            if (_form != null) _form.Dispose();
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\" + AppKey, false);
            Directory.Delete(_root, true);
        }

        static void SetSetting(string name, string value)
        {
            var settings = (SettingsBase)Type.GetType("ZENMEFEN.WebSetup.Properties.Settings, ZENMEFEN.WebSetup")
                .GetProperty("Default", BindingFlags.Public | BindingFlags.Static).GetValue(null);
            settings[name] = value;
        }

        void WriteSite(string physicalPath)
        {
            string file = Path.Combine(_root, "iis.xml");
            // The variable is set on each call, so the disk space test can replace the site list
            // with one whose path does not expand.
            Environment.SetEnvironmentVariable("ZENMEFEN_IIS_CONFIG", file);
            // One started site with a port 80 binding and a root application mapped to
            // physicalPath; an install is expected to add its own application beside it.
            new XDocument(new XElement("sites", new XElement("site", new XAttribute("name", "Default Web Site"), new XAttribute("id", 1), new XAttribute("state", "Started"),
                new XElement("binding", new XAttribute("bindingInformation", "*:80:")),
                new XElement("application", new XAttribute("path", "/"),
                    new XElement("virtualDirectory", new XAttribute("path", "/"), new XAttribute("physicalPath", physicalPath)))))).Save(file);
        }

        // --- driving the wizard ---

        UCBase Page { get { return (UCBase)_form.Controls[0]; } }

        T Find<T>(string name) where T : Control
        {
            // Searches the current page at every depth; Single fails the test if the name is
            // missing or occurs twice.
            return (T)Page.Controls.Find(name, true).Single();
        }

        void Start()
        {
            // A second Start within one test opens a new wizard, which then finds what the first
            // run recorded in the registry.
            if (_form != null) _form.Dispose();
            _form = new FrmMain();
            _form.Show();
            Application.DoEvents();
        }

        /// <summary>Clicks Next on the current page, answering any message box with the given button.</summary>
        void Next(DialogResult answer = DialogResult.OK)
        {
            // A message box shown during the click is modal and runs its own message loop, so the
            // click does not return until it closes. This timer ticks inside that loop every 100
            // ms. It finds the open boxes by type name, records their text from a private field
            // and closes them with the given answer.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    _messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                    box.DialogResult = answer;
                }
            };
            timer.Start();
            try
            {
                // Invoking the protected OnClick raises Click as a user's click would. DoEvents
                // then lets queued UI work, such as the page change, run before the test looks.
                typeof(Button).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find<Button>("BtnNext"), new object[] { EventArgs.Empty });
                Application.DoEvents();
            }
            finally
            {
                // Disposing stops the timer, so boxes shown after this call are no longer answered
                // or recorded.
                timer.Dispose();
            }
        }

        string Installed { get { return _wwwroot + @"\WorkFlows"; } }

        void Install()
        {
            Start();
            Assert.IsType<UCWelcome>(Page);
            Next();
            Find<CheckBox>("chbAccept").Checked = true;
            Next();
            Assert.IsType<UCVirtualDirectory>(Page);
            Next();
            Assert.IsType<UCShortcut>(Page);
            Next();
            Find<TextBox>("txtServer").Text = "127.0.0.1,1433";
            Find<TextBox>("txtDataBase").Text = "WfTest";
            Find<TextBox>("txtUser").Text = "sa";
            Find<TextBox>("txtPass").Text = "secret";
            Find<CheckBox>("chbRunSql").Checked = false;
            Next();
            Assert.IsType<UCPrepareInstall>(Page);
            Next();
            // No message box may have appeared at any point of the install.
            Assert.Empty(_messages);
            Assert.IsType<UCComplete>(Page);
        }

        static XElement[] Applications()
        {
            return XDocument.Load(Environment.GetEnvironmentVariable("ZENMEFEN_IIS_CONFIG")).Root.Element("site").Elements("application").ToArray();
        }

        static string RegValue(string name)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(@"Software\" + AppKey))
                return key == null ? null : (string)key.GetValue(name);
        }

        // --- tests ---

        [Fact]
        public void Install_CopiesPackage_WritesConnectionString_CreatesVirtualDirectoryAndRegistryKeys()
        {
            Install();

            Assert.Equal("new", File.ReadAllText(Path.Combine(Installed, "Default.aspx")));
            // Only the one Web.config may be left among .config files in the install folder.
            Assert.Equal(new[] { "Web.config" }, Directory.GetFiles(Installed, "*.config").Select(Path.GetFileName));
            var add = XDocument.Load(Path.Combine(Installed, "Web.config")).Descendants("add").Single();
            // The four fields typed in Install appear in this order as Data Source, Initial
            // Catalog, User ID and Password.
            Assert.Equal("Data Source=127.0.0.1,1433;Initial Catalog=WfTest;User ID=sa;Password=secret", (string)add.Attribute("connectionString"));

            var app = Applications().Single(a => (string)a.Attribute("path") == "/WorkFlows");
            Assert.Equal(Path.Combine(_wwwroot, "WorkFlows"), (string)app.Element("virtualDirectory").Attribute("physicalPath"));

            Assert.Equal(Installed, RegValue("PhysicalPath"));
            Assert.Equal("WorkFlows", RegValue("VirtualPath"));
            Assert.Equal("Default Web Site", RegValue("siteName"));
        }

        [Fact]
        public void Uninstall_RemovesRegistryKeys_VirtualDirectoryAndFiles()
        {
            Install();

            // The key written by Install makes the wizard lead from its first page to the update
            // page.
            Start();
            Next();
            Assert.IsType<UCUpdate>(Page);
            Find<RadioButton>("rdbDelete").Checked = true;
            Next();
            Assert.IsType<UcUnInstall>(Page);
            // Yes answers the uninstall confirmation.
            Next(DialogResult.Yes);

            Assert.IsType<UCComplete>(Page);
            Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\" + AppKey));
            // Only the site's root application and its root virtual directory may remain, while
            // wwwroot itself must survive.
            Assert.Equal(new[] { "/" }, Applications().Select(a => (string)a.Attribute("path")));
            Assert.Equal(new[] { "/" }, Applications().Elements("virtualDirectory").Select(v => (string)v.Attribute("path")));
            Assert.False(Directory.Exists(Installed));
            Assert.True(Directory.Exists(_wwwroot));
        }

        /// <summary>
        /// An update needs the contract file in the package's bin holding the installed program's serial: without it
        /// nothing of the install is touched and the staged copy is removed.
        /// </summary>
        [Theory]
        [InlineData(false, "خطا در خواندن فایل قرارداد")]
        [InlineData(true, "شماره سریال برنامه نامعتبر می باشد")]
        public void Update_WithoutValidContract_IsRefused(bool withContract, string message)
        {
            Install();
            // Marks the installed file, so that a refused update can be shown to leave it
            // unchanged.
            File.WriteAllText(Path.Combine(Installed, "Default.aspx"), "old");
            if (withContract)
            {
                // Header: contract version 999; one record: serial 4711, not the installed program's (none).
                var contract = new byte[26];
                for (int i = 0; i < contract.Length; i++) contract[i] = 0x80;
                contract[0] ^= 999 & 0xff; contract[1] ^= 999 >> 8;
                contract[13] ^= 4711 & 0xff; contract[14] ^= 4711 >> 8;
                // The file is written into the package's bin before the wizard starts.
                File.WriteAllBytes(Path.Combine(_root, "package", "bin", "Contract.bin"), contract);
            }

            Start();
            Next();
            Assert.IsType<UCUpdate>(Page);
            Next();
            Assert.IsType<UCAddress>(Page);
            Next();
            Assert.IsType<UCShortcut>(Page);
            Next();
            Next();
            // These last presses run the remaining pages up to the update attempt, whose refusal
            // is expected among the recorded messages.
            Next();

            Assert.Contains(_messages, m => m.StartsWith(message));
            Assert.Equal("old", File.ReadAllText(Path.Combine(Installed, "Default.aspx")));
            // The staged copy beside the install, named with -temp, must be gone after the
            // refusal.
            Assert.False(Directory.Exists(Installed + "-temp"));
        }

        /// <summary>
        /// A site whose drive has under 100 MB free cannot be chosen. The site's path holds a variable that does not
        /// expand, so the page measures %SystemDrive%, here /proc (no free space).
        /// </summary>
        [Fact]
        public void VirtualDirectory_OnDriveWithTooLittleSpace_IsRefused()
        {
            WriteSite(@"%ZENMEFEN_TEST_UNSET%\wwwroot");
            Environment.SetEnvironmentVariable("SystemDrive", "/proc");
            try
            {
                Start();
                Next();
                Find<CheckBox>("chbAccept").Checked = true;
                Next();

                Assert.IsType<UCVirtualDirectory>(Page);
                // With too little space the page keeps Next disabled and shows the requirement in
                // lblRequire.
                Assert.False(Find<Button>("BtnNext").Enabled);
                Assert.StartsWith("فضاي مورد نياز براي نصب", Find<Label>("lblRequire").Text);
            }
            finally
            {
                // Passing null removes the variable again in finally, so later tests do not see
                // /proc as the system drive.
                Environment.SetEnvironmentVariable("SystemDrive", null);
            }
        }
    }
}
