using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace ZENMEFEN.WebSetup.Tools
{
    /// <summary>
    /// State shared by the wizard's pages, and the settings, versions and serials they read
    /// </summary>
    public static class MainClass
    {
        public static ProgramsEnum programsEnum;
        public static string QuickLaunchDir;

        public static bool IsUpdate;
        public static bool IsDelete;
        public static bool IsComplete;
        public static bool IsChoshPath;
        public static bool IsExistRegKeys;
        public static bool IsShortcut;
        public static bool IsIFace;
        public static bool IsCodingSourceDll;
        public static bool IsVirtualDir;
        public static bool ISRunSql;

        public static IISManager.Website CurrentSite;
        public static string SiteName;
        public static int SiteIdentity;
        public static string FilesDirectory;
        public static string VirtualDirectory;

        public static string IPAdd;
        public static string SqlUser;
        public static string SqlPass;
        public static string DataBaseName;

        /// <summary>
        /// Serial of the installed application, read from its DLL when the old install is found
        /// </summary>
        public static long StartUpMainSerial;

        public static string GetSettingData(string name)
        {
            return Convert.ToString(Properties.Settings.Default[name]);
        }

        /// <summary>
        /// The application DLL of the package beside the installer
        /// </summary>
        static string PackageDll
        {
            get { return Path.Combine(Path.Combine(Path.Combine(Application.StartupPath, GetSettingData("installApplicationPath")), "bin"), GetSettingData("dllName")); }
        }

        /// <summary>
        /// Version of the package being installed
        /// </summary>
        public static string UpdateVersion
        {
            get { return GetFileVersion(PackageDll) ?? Application.ProductVersion; }
        }

        /// <summary>
        /// Version of the installed application, "0.0.0" when none is found
        /// </summary>
        public static string CurrentVersion
        {
            get
            {
                string dir = string.IsNullOrEmpty(FilesDirectory) ? "" : FilesDirectory;
                return GetFileVersion(Path.Combine(Path.Combine(dir, "bin"), GetSettingData("dllName"))) ?? "0.0.0";
            }
        }

        static string GetFileVersion(string path)
        {
            if (!File.Exists(path)) return null;
            string ver = FileVersionInfo.GetVersionInfo(path).FileVersion;
            return string.IsNullOrEmpty(ver) ? null : ver;
        }

        /// <summary>
        /// A package whose DLL already carries a serial is a coded, fresh install package
        /// </summary>
        public static bool IsStartUpHaveSerial()
        {
            return GetSerial(PackageDll) > 0;
        }

        /// <summary>
        /// Reads the program's serial from the trademark of its DLL, "...#Company#NNNNNNNNNN...NNNNNNNNNN@", each
        /// ten-digit number XORed with 128128128. Zero when the DLL is missing or carries none.
        /// </summary>
        public static long GetSerial(string dllPath)
        {
            try
            {
                if (!File.Exists(dllPath)) return 0;
                string tradeMark = FileVersionInfo.GetVersionInfo(dllPath).LegalTrademarks;
                if (string.IsNullOrEmpty(tradeMark)) return 0;
                if (programsEnum == ProgramsEnum.Pwkara)
                    return long.Parse(tradeMark.Substring(tradeMark.LastIndexOf("@") - 10, 10)) ^ 128128128;
                return long.Parse(tradeMark.Substring(tradeMark.LastIndexOf("#") + 1, 10)) ^ 128128128;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Puts the coded DLL in place of the installed one. The installer codes no DLL itself: only a DLL that
        /// already carries the installed serial is accepted; any other gives false.
        /// </summary>
        public static bool SetSerial(string sourcefilePath, string destfilePath)
        {
            if (StartUpMainSerial <= 0 || GetSerial(sourcefilePath) != StartUpMainSerial) return false;
            File.Copy(sourcefilePath, destfilePath, true);
            return true;
        }

        public static bool InternalCheckIsWow64()
        {
            return Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess;
        }

        /// <summary>
        /// Looks for an earlier install: the registry keys first, then the IIS applications holding the program's DLL.
        /// </summary>
        public static void FindOldApp()
        {
            string applicationName = GetSettingData("applicationName");
            string physicalPath = RegistryHelper.GetRegKeyValue(applicationName, "PhysicalPath");
            IsExistRegKeys = !string.IsNullOrEmpty(physicalPath);
            IsChoshPath = false;
            if (IsExistRegKeys)
            {
                IsUpdate = true;
                FilesDirectory = physicalPath;
                VirtualDirectory = RegistryHelper.GetRegKeyValue(applicationName, "VirtualPath");
                SiteName = RegistryHelper.GetRegKeyValue(applicationName, "siteName");
                CurrentSite = IISManager.IISWebsite.GetServerByName(SiteName);
                if (CurrentSite != null) SiteIdentity = CurrentSite.Identity;
                StartUpMainSerial = GetSerial(Path.Combine(Path.Combine(physicalPath, "bin"), GetSettingData("dllName")));
            }
            else
            {
                IsUpdate = false;
                IsChoshPath = FindOldApps().Count > 0;
            }
        }

        /// <summary>
        /// IIS applications whose folder holds the program's DLL
        /// </summary>
        public static System.Collections.Generic.List<IISManager.Website> FindOldApps()
        {
            var list = new System.Collections.Generic.List<IISManager.Website>();
            if (!IISManager.IISWebsite.IsInstallIIS) return list;
            foreach (var app in IISManager.IISWebsite.GetVirtualDirectories())
            {
                string dll = Path.Combine(Path.Combine(app.PhysicalPath, "bin"), GetSettingData("dllName"));
                if (!File.Exists(dll)) continue;
                app.WorkFlowSerial = GetSerial(dll);
                app.VersionNO = GetFileVersion(dll);
                list.Add(app);
            }
            return list;
        }
    }
}
