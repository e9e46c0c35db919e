/*
 * Exception for a virtual directory that already exists; the directory entry's path and the new
 * name are joined into the text that Message reports.
 */
using System;
using System.DirectoryServices;

namespace IISManager.Exceptions
{
    public class VirtualDirAlreadyExistException : Exception
    {
        private string _dir = "";

        public VirtualDirAlreadyExistException(DirectoryEntry entry , string vDir)
        {
            _dir = entry.Path;
            // A slash is added only when the path lacks one, so "W3SVC/1/Root" and "W3SVC/1/Root/"
            // with "app" both give "W3SVC/1/Root/app".
            if (_dir[_dir.Length - 1] != '/')
            {
                _dir += "/";
            }
            _dir += vDir;
        }

        public override string Message
        {
            get
            {
                string s = "Virtual Dir already exist:" + _dir;
                return s;
            }
        }
    }
}
