using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Web.Administration;
using IISManager.Exceptions;

namespace IISManager
{
    /// <summary>
    /// Lists, creates and deletes the web sites of the local IIS through ServerManager
    /// </summary>
    public static class IISWebsite
    {
        /// <summary>
        /// IIS counts as installed when its configuration can be opened
        /// </summary>
        public static bool IsInstallIIS
        {
            get
            {
                try
                {
                    new ServerManager().Dispose();
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Every site with the physical path of its root application
        /// </summary>
        public static List<Website> GetSites()
        {
            var list = new List<Website>();
            using (var serverManager = new ServerManager())
            {
                foreach (Site site in serverManager.Sites)
                    list.Add(ToWebsite(site));
            }
            return list;
        }

        /// <summary>
        /// Every application under the sites (root applications aside) as a virtual directory entry
        /// </summary>
        public static List<Website> GetVirtualDirectories()
        {
            var list = new List<Website>();
            using (var serverManager = new ServerManager())
            {
                foreach (Site site in serverManager.Sites)
                    foreach (Application app in site.Applications)
                    {
                        if (app.Path == "/" || app.VirtualDirectories.Count == 0) continue;
                        list.Add(new Website((int)site.Id, app.Path.TrimStart('/'), app.VirtualDirectories[0].PhysicalPath, site.State, GetPort(site), site.Name));
                    }
            }
            return list;
        }

        /// <summary>
        /// The site of that name, or null when IIS has none
        /// </summary>
        public static Website GetServerByName(string name)
        {
            using (var serverManager = new ServerManager())
            {
                Site site = serverManager.Sites[name];
                return site == null ? null : ToWebsite(site);
            }
        }

        public static void CreateWebsite(string name, int port, string physicalPath)
        {
            using (var serverManager = new ServerManager())
            {
                serverManager.Sites.Add(name, physicalPath, port);
                serverManager.CommitChanges();
            }
        }

        public static void DeleteWebsite(string name)
        {
            using (var serverManager = new ServerManager())
            {
                Site site = serverManager.Sites[name];
                if (site == null) throw new WebsiteWithoutRootException(name);
                serverManager.Sites.Remove(site);
                serverManager.CommitChanges();
            }
        }

        static Website ToWebsite(Site site)
        {
            Application root = site.Applications["/"];
            if (root == null || root.VirtualDirectories.Count == 0)
                throw new WebsiteWithoutRootException(site.Name);
            return new Website((int)site.Id, site.Name, root.VirtualDirectories[0].PhysicalPath, site.State, GetPort(site));
        }

        /// <summary>
        /// Port of the first binding ("*:80:" gives 80), 0 when there is none
        /// </summary>
        static long GetPort(Site site)
        {
            if (site.Bindings.Count == 0) return 0;
            string[] parts = site.Bindings[0].BindingInformation.Split(':');
            long port;
            return parts.Length > 1 && long.TryParse(parts[1], out port) ? port : 0;
        }
    }
}
