using System;
using System.IO;
using System.Runtime.InteropServices;

namespace ZENMEFEN.WebSetup.Tools
{
    public static class DiskInfo
    {
        /// <summary>
        /// Free bytes on the drive: a letter ("D") or a variable ("%SystemDrive%"). Off Windows, where there are no
        /// drive letters, a letter or a variable that does not expand stands for the root "/", and the space is read
        /// with statvfs (Mono's DriveInfo reports the root for every path).
        /// </summary>
        public static long FindDiskSpace(string driveName)
        {
            string name = Environment.ExpandEnvironmentVariables(driveName);
            if (Path.DirectorySeparatorChar == '\\')
                return new DriveInfo(name.Length == 1 ? name + @":\" : name).AvailableFreeSpace;

            if (!name.StartsWith("/")) name = "/";
            Statvfs stat;
            if (statvfs(name, out stat) != 0)
                throw new IOException("statvfs failed: " + name);
            return (long)(stat.f_bavail * stat.f_frsize);
        }

        [StructLayout(LayoutKind.Sequential)]
        struct Statvfs
        {
            public ulong f_bsize, f_frsize, f_blocks, f_bfree, f_bavail, f_files, f_ffree, f_favail, f_fsid, f_flag, f_namemax;
            public ulong spare0, spare1, spare2;
        }

        [DllImport("libc", SetLastError = true)]
        static extern int statvfs(string path, out Statvfs buf);
    }
}
