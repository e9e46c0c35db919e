using System;
using System.IO;

namespace ZENMEFEN.WebSetup.Tools
{
    public static class DiskInfo
    {
        /// <summary>
        /// Free bytes on the drive: a letter ("D"), a variable ("%SystemDrive%") or a root ("/"). A variable that
        /// does not expand, as %SystemDrive% off Windows, stands for the system's root.
        /// </summary>
        public static long FindDiskSpace(string driveName)
        {
            string name = Environment.ExpandEnvironmentVariables(driveName);
            if (name.Contains("%"))
                name = Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory);
            else if (name.Length == 1 && char.IsLetter(name[0]))
                name += @":\";
            return new DriveInfo(name).AvailableFreeSpace;
        }
    }
}
