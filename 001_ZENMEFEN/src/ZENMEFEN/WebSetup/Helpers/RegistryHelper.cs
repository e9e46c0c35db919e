/*
 * Reads and writes values under one per-application key in the current user's hive. Every method
 * builds the path from Root plus the application name.
 */
using Microsoft.Win32;

namespace ZENMEFEN.WebSetup
{
    /// <summary>
    /// Values of the installed application under HKEY_CURRENT_USER\Software\&lt;applicationName&gt;
    /// </summary>
    public static class RegistryHelper
    {
        const string Root = @"Software\";

        public static void CreateRegKey(string applicationName)
        {
            // CreateSubKey opens the key or creates it, and the handle is closed at once.
            Registry.CurrentUser.CreateSubKey(Root + applicationName).Close();
        }

        /// <summary>
        /// Null when the key or the value is missing
        /// </summary>
        public static string GetRegKeyValue(string applicationName, string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Root + applicationName))
            {
                if (key == null) return null;
                object value = key.GetValue(name);
                // A non-string value comes back as text, so a DWORD 5 reads as "5".
                return value == null ? null : value.ToString();
            }
        }

        public static void SetRegKeyValue(string applicationName, string name, string value)
        {
            // CreateSubKey makes the key if it is missing, so the first write also works; a null
            // value is stored as an empty string.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Root + applicationName))
                key.SetValue(name, value ?? "");
        }

        public static void DeleteSubKeyTree(string applicationName)
        {
            // Only the check is inside the using, so this handle is closed before the delete. A
            // missing key returns early, because DeleteSubKeyTree throws on it.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Root + applicationName))
                if (key == null) return;
            Registry.CurrentUser.DeleteSubKeyTree(Root + applicationName);
        }
    }
}
