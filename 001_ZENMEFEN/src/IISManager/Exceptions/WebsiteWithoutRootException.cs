/*
 * Exception for a website that has no root directory; Message names the site passed to the
 * constructor after a fixed prefix.
 */
using System;

namespace IISManager.Exceptions
{
    public class WebsiteWithoutRootException : Exception
    {
        private string _websiteName = "";

        public WebsiteWithoutRootException(string Website)
        {
            _websiteName = Website;
        }

        public override string Message
        {
            get
            {
                string s = "Website has no root. Website:" + _websiteName;
                return s;
            }
        }
    }
}
