/*
 * Exception for a missing directory; Message joins a fixed prefix with the path given to the
 * constructor.
 */
using System;

namespace IISManager.Exceptions
{
    /// <summary>
    /// Summary description for DirNotFoundException.
    /// </summary>
    public class DirNotFoundException : Exception
    {
        private string _dir = "";

        public DirNotFoundException(string dir)
        {
            _dir = dir;
        }

        public override string Message
        {
            get
            {
                // A null dir gives just the prefix, because string concatenation treats null as
                // empty.
                return "Directory not found:" + _dir;
            }
        }
    }
}
