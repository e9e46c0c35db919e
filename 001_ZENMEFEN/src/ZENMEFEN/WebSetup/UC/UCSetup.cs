/*
 * Runs the copy-and-configure step of the web setup wizard: it checks for IIS, copies the
 * application's files, writes the connection string into web.config, and then, depending on flags,
 * creates shortcuts, an IIS virtual directory, registry values, the SDK registration and a
 * database script. A fresh install copies straight into FilesDirectory\VirtualDirectory. An update
 * copies into a sibling "-temp" folder, checks the contract file, patches the DLL and web.config
 * there, and only then merges that folder over the installed one and deletes it. The progress bar,
 * the file-name label and Tag are updated by several methods in turn, and Tools.MainClass supplies
 * the settings and flags.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Microsoft.Win32;

namespace ZENMEFEN.WebSetup.UC
{
    public partial class UCSetup : UCBase
    {
        /// <summary>
        /// Ends with a backslash, so setting values such as installApplicationPath are appended
        /// directly to it.
        /// </summary>
        readonly string _startupPath = Application.StartupPath + @"\";

        public UCSetup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setup runs all of its steps on the calling thread, so the labels, progress bar and
        /// Cancel button are repainted here by hand between steps to show progress.
        /// </summary>
        private void RefreshControls()
        {
            lblTitle.Refresh();
            lblTitleHeader.Refresh();
            lblFileCopy.Refresh();
            lblFilesName.Refresh();
            progressBarSetup.Refresh();
            BtnCancel.Refresh();
        }

        /// <summary>
        /// Returns true after a full run, and also after an update whose contract or DLL step
        /// fails; in that case the temp folder is removed and the parent form is closed. Returns
        /// false, after showing a message, when IIS is not installed or any step throws.
        /// </summary>
        public bool Setup()
        {
            try
            {
                BtnCancel.Enabled = false;
                if (IISManager.IISWebsite.IsInstallIIS)
                {
                    // The source is the packaged application folder that sits beside the
                    // executable.
                    string sorucePath = _startupPath + Tools.MainClass.GetSettingData("installApplicationPath");
                    string destPath;
                    // An update targets the installed folder, read from the PhysicalPath registry
                    // value if the keys exist, otherwise FilesDirectory. A fresh install targets
                    // FilesDirectory\VirtualDirectory. WriteToWebConfig and SetSubKeyValue build
                    // the same paths, so the three must stay in step.
                    if (Tools.MainClass.IsUpdate)
                    {
                        if (Tools.MainClass.IsExistRegKeys)
                            destPath = RegistryHelper.GetRegKeyValue(Tools.MainClass.GetSettingData("applicationName"), "PhysicalPath");
                        else
                            destPath = Tools.MainClass.FilesDirectory;
                    }
                    else
                        destPath = Tools.MainClass.FilesDirectory + @"\" + Tools.MainClass.VirtualDirectory;

                    int temp = 0;
                    // The count comes back through the ref parameter. The extra 10 leaves room for
                    // the single PerformStep calls made after the file copy (connection string,
                    // shortcut, virtual directory, registry, SDK, SQL).
                    FileHelper.CalculateFilesCount(sorucePath, destPath, ref temp);
                    progressBarSetup.Minimum = 1;
                    progressBarSetup.Maximum = temp + 10;
                    progressBarSetup.Value = 1;
                    progressBarSetup.Step = 1;

                    if (Tools.MainClass.IsUpdate)
                    {
                        // The update is staged in destPath + "-temp" so that the live folder is
                        // untouched until the contract check and the DLL patch have succeeded.
                        DirectoryCopy(sorucePath, destPath + "-temp", true);

                        // Passing the temp path makes UpdateDllInformation patch the staged bin
                        // folder, not the installed one.
                        if (!UpdateDllInformation(destPath + "-temp"))
                        {
                            Directory.Delete(destPath + "-temp", true);
                            if (ParentForm != null) ParentForm.Close();
                            BtnCancel.Enabled = true;
                            OnMoveLevel(true);
                            return true;
                        }

                        progressBarSetup.PerformStep();

                        RefreshControls();
                    }
                    else
                    {
                        DirectoryCopy(sorucePath, destPath, true);
                    }

                    lblFilesName.Text = "ساختن ConnectionString";
                    progressBarSetup.PerformStep();
                    RefreshControls();
                    // Runs after the copy, so the web.config it edits is the copied one; on an
                    // update that is the staged copy, before the merge.
                    WriteToWebConfig();

                    if (Tools.MainClass.IsShortcut)
                    {
                        lblFilesName.Text = "ساختن ShortCut";
                        CreateShortCut();
                        progressBarSetup.PerformStep();
                        RefreshControls();
                    }

                    // Only a fresh install creates the virtual directory and registry keys. An
                    // update instead merges the staged folder over the installed one with
                    // overwrite on, so files that exist only in the installed folder are kept, and
                    // then removes the staged folder.
                    if (!Tools.MainClass.IsUpdate)
                    {
                        lblFilesName.Text = "ساختن VirtualDirectory";
                        CreateVirtualDirectory();
                        progressBarSetup.PerformStep();
                        RefreshControls();

                        CreateSubKey();
                        SetSubKeyValue();

                        progressBarSetup.PerformStep();
                        RefreshControls();
                    }
                    else
                    {
                        DirectoryCopy(destPath + "-temp", destPath, true, true);
                        FileHelper.DeleteDirectory(destPath + "-temp", true);
                    }

                    #region Create Registry For Update

                    // An update from an install with no registry keys writes them now, so the next
                    // update can find PhysicalPath.
                    if (!Tools.MainClass.IsExistRegKeys && Tools.MainClass.IsUpdate)
                    {
                        CreateSubKey();
                        SetSubKeyValue();
                    }

                    #endregion
                    #region Exec Bat file

                    // The SDK registration runs only for the Pwkara program when the
                    // face-recognition device box was ticked. The installsdk value records "true"
                    // once RunCommand returns without throwing, and "false" if it throws.
                    if (Tools.MainClass.programsEnum == Tools.ProgramsEnum.Pwkara )
                        if (Tools.MainClass.IsIFace)
                        {
                            lblFilesName.Text = "ثبت تنظیمات دستگاه تشخیص چهره";
                            progressBarSetup.PerformStep();
                            RefreshControls();
                            try
                            {
                                RunCommand();
                                RegistryHelper.SetRegKeyValue(Tools.MainClass.GetSettingData("applicationName"), "installsdk", "true");
                            }
                            catch (Exception ex)
                            {
                                RegistryHelper.SetRegKeyValue(Tools.MainClass.GetSettingData("applicationName"), "installsdk", "false");
                            }
                        }

                    #endregion
                    #region Sql Script

                    // Only the WorkFlow program runs the SQL script. RunSqlScript swallows its own
                    // errors, so a failing script does not stop the setup.
                    if (Tools.MainClass.ISRunSql && Tools.MainClass.programsEnum == Tools.ProgramsEnum.WorkFlow)
                    {
                        lblFilesName.Text = "به روز رسانی بانک اطلاعاتی";
                        progressBarSetup.PerformStep();
                        RefreshControls();
                        RunSqlScript();
                    }
                    #endregion

                    // IsComplete is set only on this path; UpdateDllInformation also sets it once
                    // the contract check passes.
                    Tools.MainClass.IsComplete = true;
                    BtnCancel.Enabled = true;
                    OnMoveLevel(true);
                    return true;
                }

                TMessageBox.Show("IIS بر روي دستگاه شما نصب نمي باشد لطفا آن را نصب كنيد و دوباره برنامه را اجرا كنيد", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return false;
            }
            catch (Exception ex)
            {
                TMessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return false;
            }
        }

        private void RunCommand()
        {
            // A 64-bit process, or a 32-bit one for which InternalCheckIsWow64 returns true, sends
            // the DLLs to SysWOW64; otherwise they go to system32.
            bool Is64 = IntPtr.Size == 8 || Tools.MainClass.InternalCheckIsWow64();
            System.Diagnostics.Process cmd_run =null;
            cmd_run = new System.Diagnostics.Process();
            cmd_run.StartInfo.FileName = "CMD.EXE";
            if (Is64)
            {
                // The .\sdk path is relative to the working directory of the new process. The &&
                // means regsvr32 runs only if the copy succeeds.
                cmd_run.StartInfo.Arguments = "/C copy /b .\\sdk\\*.dll %windir%\\SysWOW64\\ ";
                cmd_run.StartInfo.Arguments += "&& regsvr32 /b %windir%\\SysWOW64\\zkemkeeper.dll ";
            }
            else
            {
                cmd_run.StartInfo.Arguments = "/C copy /b .\\sdk\\*.dll %windir%\\system32\\ ";
                cmd_run.StartInfo.Arguments += "&& regsvr32 /b %windir%\\system32\\zkemkeeper.dll ";

            }
            cmd_run.StartInfo.CreateNoWindow = true;
            cmd_run.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            cmd_run.Start();
            // Waits at most two seconds and does not read the exit code, so the caller sees no
            // failure from the copy or the registration.
            cmd_run.WaitForExit(2000);
        }
        private void CreateShortCut()
        {
            try
            {
                long port = GetCurrentPort();
                string targetPath;
                if (port > 0 && port != 80)
                    targetPath = "http://localhost:" + port + "/" + Tools.MainClass.VirtualDirectory + "/Default.aspx";
                else targetPath = "http://localhost/" + Tools.MainClass.VirtualDirectory + "/Default.aspx";

                // The same target is written to the desktop and to the Quick Launch folder. Any
                // error is shown and swallowed, so setup continues without shortcuts.
                Link.Update(Environment.SpecialFolder.DesktopDirectory, targetPath, Tools.MainClass.GetSettingData("appllicationPersionName"), Tools.MainClass.IsShortcut);
                Link.Update(Tools.MainClass.QuickLaunchDir, targetPath, Tools.MainClass.GetSettingData("appllicationPersionName"), Tools.MainClass.IsShortcut);
            }
            catch (Exception ex)
            {
                TMessageBox.Show(ex.Message);
            }
        }

        private static long GetCurrentPort()
        {
            return Tools.MainClass.CurrentSite.Port;
        }

        private void SetSubKeyValue()
        {
            // An update records FilesDirectory and a fresh install records
            // FilesDirectory\VirtualDirectory, which matches the folder Setup copied into. Setup
            // calls this for an update only when no keys existed.
            string path = Tools.MainClass.IsUpdate ? Tools.MainClass.FilesDirectory : Tools.MainClass.FilesDirectory + @"\" + Tools.MainClass.VirtualDirectory;

            RegistryHelper.SetRegKeyValue(Tools.MainClass.GetSettingData("applicationName"), "PhysicalPath", path);

            string virtualDir = Tools.MainClass.VirtualDirectory;
            RegistryHelper.SetRegKeyValue(Tools.MainClass.GetSettingData("applicationName"), "VirtualPath", virtualDir);

            RegistryHelper.SetRegKeyValue(Tools.MainClass.GetSettingData("applicationName"), "siteName", Tools.MainClass.SiteName);
        }

        private static void CreateSubKey()
        {
            RegistryHelper.CreateRegKey(Tools.MainClass.GetSettingData("applicationName"));
        }

        /// <summary>
        /// Targets the local IIS with the same folder that a fresh install copies into. Setup does
        /// not check the returned result.
        /// </summary>
        private void CreateVirtualDirectory()
        {
            string path = Path.Combine(Tools.MainClass.FilesDirectory, Tools.MainClass.VirtualDirectory);
            CreateVirtualDirectory(@"localhost", Tools.MainClass.VirtualDirectory, path);
        }

        private void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            DirectoryCopy(sourceDirName, destDirName, copySubDirs, false);
        }

        /// <summary>
        /// When isOverwrite is false, an existing destination is deleted and recreated, so the
        /// result mirrors the source; when true, files are copied into the existing folder and
        /// extra files are left in place. Each copied file advances the progress bar by one step
        /// and shows its name.
        /// </summary>
        private void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs, bool isOverwrite)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }

            if (isOverwrite)
            {
                if (!Directory.Exists(destDirName))
                    Directory.CreateDirectory(destDirName);
            }
            else
            {
                if (Directory.Exists(destDirName))
                    FileHelper.DeleteDirectory(destDirName, true);
                Directory.CreateDirectory(destDirName);
            }
            FileInfo[] files = dir.GetFiles();

            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);

                // A failed copy shows FileHelper's error with Retry and Cancel. Retry tries the
                // same file again. Cancel returns from this call only, so the remaining files and
                // subfolders at this level are not copied, while the caller goes on with its next
                // step.
                while (true)
                {
                    string err;
                    if (FileHelper.TryToCopyTo(file, temppath, out err)) break;
                    if (TMessageBox.Show(err, "هشدار دسترسی", MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation) ==
                        DialogResult.Retry)
                    {
                        if (!Directory.Exists(temppath))
                            Directory.CreateDirectory(destDirName);
                        continue;
                    }
                    return;
                }

                progressBarSetup.PerformStep();
                lblFilesName.Text = file.Name;
                RefreshControls();
            }

            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    // isOverwrite is passed on, so subdirectories are merged or emptied the same
                    // way as this directory.
                    DirectoryCopy(subdir.FullName, temppath, true, isOverwrite);
                }
            }
        }

        private bool UpdateDllInformation(string insatalledPath)
        {
            // An empty path falls back to the installed PhysicalPath from the registry.
            if (string.IsNullOrEmpty(insatalledPath)) insatalledPath = RegistryHelper.GetRegKeyValue(Tools.MainClass.GetSettingData("applicationName"), "PhysicalPath");

            bool isValid;
            // The contract file is read from the bin folder of the packaged source, not from the
            // staged copy.
            if (CheckValidToInstallUpdate(_startupPath + Tools.MainClass.GetSettingData("installApplicationPath") + @"\bin", Tools.MainClass.StartUpMainSerial))
            {
                isValid = true;
                Tools.MainClass.IsComplete = true;
                // When IsCodingSourceDll is set, the DLL is not patched and the result is just
                // that of the contract check.
                if (!Tools.MainClass.IsCodingSourceDll)
                {
                    // The packaged DLL is first put in a bin-temp folder; SetSerial then reads it
                    // from there and writes its output to the staged bin folder, and bin-temp is
                    // deleted afterwards whatever SetSerial returned.
                    FileCopy(_startupPath + Tools.MainClass.GetSettingData("installApplicationPath") + @"\bin\" + Tools.MainClass.GetSettingData("dllName"),
                              insatalledPath + @"\bin-temp\" + Tools.MainClass.GetSettingData("dllName"));

                    string sourcefilePath = insatalledPath + @"\bin-temp\" + Tools.MainClass.GetSettingData("dllName");
                    string destfilePath = insatalledPath + @"\bin\" + Tools.MainClass.GetSettingData("dllName");

                    if (!Tools.MainClass.SetSerial(sourcefilePath, destfilePath))
                    {
                        TMessageBox.Show("خطا در عملیات کدینگ...");
                        isValid = false;
                    }
                    else
                    {
                        progressBarSetup.PerformStep();
                        isValid = true;
                    }
                    FileHelper.DeleteDirectory(insatalledPath + @"\bin-temp", true);
                }
            }
            else { isValid = false; }
            return isValid;
        }

        /// <summary>
        /// Creates the destination folder when it is missing. CopyTo with overwrite false throws if
        /// the target file already exists.
        /// </summary>
        private void FileCopy(string sourcePath, string destPath)
        {
            FileInfo sourceFileInfo = new FileInfo(sourcePath);
            DirectoryInfo sourceDir = new DirectoryInfo(sourceFileInfo.DirectoryName);

            if (!sourceDir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceFileInfo.DirectoryName);
            }

            FileInfo destFileInfo = new FileInfo(destPath);

            if (!Directory.Exists(destFileInfo.DirectoryName))
            {
                Directory.CreateDirectory(destFileInfo.DirectoryName);
            }

            sourceFileInfo.CopyTo(destPath, false);
        }

        /// <summary>
        /// Reads the contract file in 13-byte records. The first record's value must be at least
        /// the update version; later records are scanned for one whose value equals mainSerial, and
        /// that match is accepted only if the update version is not older than the current version.
        /// Each scanned value is added to errorMessage, which ends up in Tag for the key shortcut
        /// in UCSetup_KeyDown.
        /// </summary>
        private bool CheckValidToInstallUpdate(string path, long mainSerial)
        {
            bool isValid = false;
            string errorMessage = "mainSerial=" + mainSerial;
            FileStream updateFile;
            BinaryReader updateFileReader;
            byte[] readByteArray;
            long updateFileVer, validSerial;
            try
            {
                updateFile = new FileStream(path + @"\" + Tools.MainClass.GetSettingData("installApplicationBinName"), FileMode.Open, FileAccess.Read);
                updateFileReader = new BinaryReader(updateFile);

                readByteArray = new byte[13];
                updateFileReader.Read(readByteArray, 0, 13);

                // Each of the first five bytes is XORed with 0x80 and the results are joined least
                // significant first; for example the bytes 0x81, 0x80, 0x80, 0x80, 0x80 give 1.
                updateFileVer = (readByteArray[0] ^ 0x80) +
                        (readByteArray[1] ^ 0x80) * 256 +
                        (readByteArray[2] ^ 0x80) * 65536 +
                        (readByteArray[3] ^ 0x80) * 16777216 +
                        (readByteArray[4] ^ 0x80) * 4294967296;

                if (updateFileVer >= ConvertToIntVer(Tools.MainClass.UpdateVersion))
                {
                    while (updateFileReader.Read(readByteArray, 0, 13) > 0)
                    {
                        // Stops after the record that set isValid, so later records are not read.
                        if (isValid) break;

                        validSerial = (readByteArray[0] ^ 0x80) +
                                      (readByteArray[1] ^ 0x80) * 256 +
                                      (readByteArray[2] ^ 0x80) * 65536 +
                                      (readByteArray[3] ^ 0x80) * 16777216 +
                                      (readByteArray[4] ^ 0x80) * 4294967296;

                        errorMessage += "\n validSerial=" + validSerial;
                        if (validSerial == mainSerial)
                        {
                            if (ConvertToIntVer(Tools.MainClass.UpdateVersion) >= ConvertToIntVer(Tools.MainClass.CurrentVersion))
                                isValid = true;
                            else
                            {
                                TMessageBox.Show("نسخه نصب شده شما جدیدتر می باشد\n" +
                                                                "نسخه برنامه نصبی" + Tools.MainClass.UpdateVersion + "\n" +
                                                                "نسخه برنامه جاری" + Tools.MainClass.CurrentVersion, "خطا",
                                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                            break;
                        }
                    }
                }
                else
                {
                    TMessageBox.Show("فایل قرارداد شما معتبر نمی باشد\n" +
                                     "نسخه برنامه نصبی" + Tools.MainClass.UpdateVersion + "\n" +
                                     "نسخه فایل قرارداد" + updateFileVer, "خطا",
                                     MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                updateFile.Close();
                updateFileReader.Close();
                updateFile.Dispose();
            }
            catch
            {
                TMessageBox.Show("خطا در خواندن فایل قرارداد", "خطا",
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (!isValid)
            {
                TMessageBox.Show("شماره سریال برنامه نامعتبر می باشد\n" +
                                 "شماره سریال :" + mainSerial + "\n" +
                                 "نسخه جاری :" + Tools.MainClass.CurrentVersion + "\n" +
                                 "نسخه نصبی :" + Tools.MainClass.UpdateVersion, "خطا",
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Reached only when the method does not return early, so Tag keeps the scanned values
            // of the last full scan.
            Tag = errorMessage;

            return isValid;
        }

        private int ConvertToIntVer(string verStr)
        {
            // Removes the dots and keeps the first three digits, so "1.2.3" gives 123 and "1.10.0"
            // gives 110. A version with fewer than three digits throws.
            return Convert.ToInt32(verStr.Replace(".", "").Substring(0, 3));
        }

        private void RunSqlScript()
        {
            try
            {
                string connectionString = sqlHelper.CreateSqlConnection(Tools.MainClass.IPAdd, Tools.MainClass.SqlUser, Tools.MainClass.SqlPass, Tools.MainClass.DataBaseName);
                // The script is read from script._sql beside the executable and run with the same
                // connection string that is written to web.config.
                string str = File.ReadAllText(Path.Combine(_startupPath, "script._sql"));
                sqlHelper.RunSqlScript(str, connectionString);
            }
            catch
            { }
        }

        /// <summary>
        /// Computes the same target folder as Setup; on an update it points at the "-temp" staging
        /// folder, so it must run after the copy and before the merge.
        /// </summary>
        private void WriteToWebConfig()
        {
            string webConfigPath = "";
            if (Tools.MainClass.IsUpdate)
            {
                if (Tools.MainClass.IsExistRegKeys)
                    webConfigPath = RegistryHelper.GetRegKeyValue(Tools.MainClass.GetSettingData("applicationName"), "PhysicalPath") + @"-temp\web.config";
                else webConfigPath = Tools.MainClass.FilesDirectory + @"-temp\web.config";
            }
            else webConfigPath = Tools.MainClass.FilesDirectory + @"\" + Tools.MainClass.VirtualDirectory + @"\web.config";

            string connectString = sqlHelper.CreateSqlConnection(Tools.MainClass.IPAdd, Tools.MainClass.SqlUser, Tools.MainClass.SqlPass, Tools.MainClass.DataBaseName);
            WebConfigHelper.WriteInWebConfig(webConfigPath, Tools.MainClass.GetSettingData("ConnectionCollection"), Tools.MainClass.GetSettingData("ConnectionStringOne"), connectString);
        }

        private void BtnNext_Click(object sender, EventArgs e)
        {
            // Moves on only when the button's Tag is set and is not "Delete".
            if ((sender as Button).Tag != null && (sender as Button).Tag.ToString() != "Delete")
                OnMoveLevel(true);
        }

        public static bool CreateVirtualDirectory(string sWebSite, string sAppName, string sPath)
        {
            try
            {
                // The Syntax of the AppIsolated schema property decides the route: any value other
                // than "BOOLEAN" takes the metabase (IIS 6) path. A value of "BOOLEAN" falls
                // through to return false without creating anything. Any exception, such as a
                // missing metabase, goes to the IIS 7 route.
                var myEntry = new DirectoryEntry("IIS://" + sWebSite + "/Schema/AppIsolated");
                bool isIis6 = (myEntry.Properties["Syntax"].Value.ToString().ToUpper() != "BOOLEAN");
                myEntry.Dispose();

                if (isIis6)
                {
                    // Records whether this call made the folder, so the catch below removes only a
                    // folder it created.
                    bool isDirectoryCreatedHere = false;
                    try
                    {
                        DirectoryEntry d = new DirectoryEntry("IIS://" + sWebSite + "/W3SVC/" + Tools.MainClass.SiteIdentity + "/Root");

                        if (!Directory.Exists(sPath))
                        {
                            Directory.CreateDirectory(sPath);
                            isDirectoryCreatedHere = true;
                        }
                        // An existing child with the same name is deleted first, so running setup
                        // again replaces the virtual directory instead of failing on a duplicate.
                        foreach (DirectoryEntry child in d.Children)
                        {
                            if (child.Name == sAppName)
                            {
                                d.Invoke("Delete", new[] { child.SchemaClassName, sAppName });
                                d.CommitChanges();
                                break;
                            }
                        }

                        // add the new node and set some properties
                        DirectoryEntry newDir = d.Children.Add(sAppName, "IIsWebVirtualDir");
                        newDir.Properties["Path"][0] = sPath;
                        newDir.Properties["AppFriendlyName"][0] = sAppName;
                        newDir.Properties["EnableDirBrowsing"][0] = false;
                        newDir.Properties["AccessRead"][0] = true;
                        newDir.Properties["AccessExecute"][0] = true;
                        newDir.Properties["AccessWrite"][0] = false;
                        newDir.Properties["AccessScript"][0] = true;
                        newDir.Properties["AuthNTLM"][0] = true;
                        newDir.Properties["EnableDefaultDoc"][0] = true;
                        newDir.Properties["DefaultDoc"][0] = "default.htm,default.aspx,default.asp";
                        newDir.Properties["AspEnableParentPaths"][0] = true;
                        newDir.CommitChanges();

                        // Turns the new virtual directory into an IIS application; it returns true
                        // only after this succeeds.
                        newDir.Invoke("AppCreate", new object[] { 1 });
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // Only a folder this call created is removed. The rethrow reaches the
                        // outer catch and so the IIS 7 fallback.
                        if (isDirectoryCreatedHere)
                        {
                            Directory.Delete(sPath);
                        }
                        throw;
                    }
                }
            }
            catch
            {
                return CreateVirtualDirectoryIIS7(sAppName, sPath);
            }
            return false;
        }

        /// <summary>
        /// Adds an application under the site named by CurrentSite.SiteName through
        /// Microsoft.Web.Administration. Any failure, including a site that is not found or an
        /// application that already exists, returns false.
        /// </summary>
        private static bool CreateVirtualDirectoryIIS7(string sAppName, string sPath)
        {
            try
            {
                Microsoft.Web.Administration.ServerManager serverManager = new Microsoft.Web.Administration.ServerManager();
                // Made an application at /<sAppName> directly under the site, as AppCreate does
                // above, so that uninstall finds it among the site's applications.
                serverManager.Sites[Tools.MainClass.CurrentSite.SiteName].Applications.Add("/" + sAppName, sPath);
                serverManager.CommitChanges();
                return true;
            }
            catch
            {
                return false;
            }
        }

        private void UCSetup_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Shift+S shows the values stored in Tag by the last contract check.
            if (e.KeyData == (Keys.S | Keys.Shift | Keys.Control))
            {
                MessageBox.Show(Tag.ToString());
            }
        }
    }
}
