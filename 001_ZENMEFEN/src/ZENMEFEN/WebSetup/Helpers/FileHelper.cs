using System;
using System.IO;

namespace ZENMEFEN.WebSetup
{
    public static class FileHelper
    {
        /// <summary>
        /// Adds the number of files under sourcePath (all levels) to count
        /// </summary>
        public static void CalculateFilesCount(string sourcePath, string destPath, ref int count)
        {
            DirectoryInfo dir = new DirectoryInfo(sourcePath);
            if (!dir.Exists) return;
            count += dir.GetFiles().Length;
            foreach (DirectoryInfo sub in dir.GetDirectories())
                CalculateFilesCount(sub.FullName, Path.Combine(destPath, sub.Name), ref count);
        }

        /// <summary>
        /// Copies the file over destPath; on failure gives false and the reason
        /// </summary>
        public static bool TryToCopyTo(FileInfo file, string destPath, out string err)
        {
            try
            {
                if (File.Exists(destPath)) File.SetAttributes(destPath, FileAttributes.Normal);
                file.CopyTo(destPath, true);
                err = null;
                return true;
            }
            catch (Exception ex)
            {
                err = ex.Message;
                return false;
            }
        }

        public static bool TryToMoveTo(string sourcePath, string destPath)
        {
            try
            {
                Directory.Move(sourcePath, destPath);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes the directory, read-only files too; a missing directory is left alone
        /// </summary>
        public static void DeleteDirectory(string path, bool recursive)
        {
            if (!Directory.Exists(path)) return;
            if (recursive)
                foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                    File.SetAttributes(file, FileAttributes.Normal);
            Directory.Delete(path, recursive);
        }
    }
}
