using System;
using System.IO;

namespace ZENMEFEN.WebSetup
{
    /// <summary>
    /// Internet shortcuts (name.url) to the installed site
    /// </summary>
    public static class Link
    {
        public static void Update(Environment.SpecialFolder folder, string targetPath, string name, bool create)
        {
            Update(Environment.GetFolderPath(folder), targetPath, name, create);
        }

        /// <summary>
        /// With create true writes the shortcut into the folder; with false deletes it. A missing folder is left alone.
        /// </summary>
        public static void Update(string folder, string targetPath, string name, bool create)
        {
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) return;
            string file = Path.Combine(folder, name + ".url");
            if (create)
                File.WriteAllText(file, "[InternetShortcut]\r\nURL=" + targetPath + "\r\n");
            else if (File.Exists(file))
                File.Delete(file);
        }
    }
}
