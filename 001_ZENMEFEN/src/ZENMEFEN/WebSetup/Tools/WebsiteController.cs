/*
 * Starts or stops one IIS site, found by name through a new ServerManager that is disposed after
 * the call.
 */
using System;
using Microsoft.Web.Administration;

namespace ZENMEFEN.WebSetup.Tools
{
    /// <summary>
    /// Starts and stops an IIS site
    /// </summary>
    public class WebsiteController
    {
        public enum eStates
        {
            Start,
            Stop
        }

        public void siteInvoke(eStates state, IISManager.Website website)
        {
            using (ServerManager serverManager = new ServerManager())
            {
                Site site = serverManager.Sites[website.SiteName];
                // An unknown name throws ArgumentException, and the message carries the name.
                if (site == null) throw new ArgumentException("Site not found: " + website.SiteName);
                // Any state other than Start stops the site.
                if (state == eStates.Start)
                    site.Start();
                else
                    site.Stop();
            }
        }
    }
}
