/*
 * Exception for a missing file; Message adds the given file path to a fixed prefix. It derives
 * from Exception, so catch blocks for System.IO.FileNotFoundException do not catch it.
 */
using System;

namespace IISManager.Exceptions
{
    public class FileNotFoundException : Exception
    {
        private string _file = "";

        public FileNotFoundException(string file)
        {
            _file = file;
        }

        public override string Message
        {
            get
            {
                string s = "File not found:" + _file;
                return s;
            }
        }
    }
}
