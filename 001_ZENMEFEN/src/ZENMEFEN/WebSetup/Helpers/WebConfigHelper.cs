using System;
using System.IO;
using System.Linq;
using System.Xml;

namespace ZENMEFEN.WebSetup
{
    public static class WebConfigHelper
    {
        /// <summary>
        /// The file is matched without regard to case ("web.config" finds Web.config), so that the site's own file is
        /// written where names are case-sensitive. Sets connectionString of the entry named name under configuration/collection, adding what is missing
        /// </summary>
        public static void WriteInWebConfig(string webConfigPath, string collection, string name, string connectionString)
        {
            string dir = Path.GetDirectoryName(webConfigPath);
            string existing = Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileName(f), Path.GetFileName(webConfigPath), StringComparison.OrdinalIgnoreCase));
            if (existing != null) webConfigPath = existing;
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.Load(webConfigPath);
            XmlElement configuration = doc.DocumentElement;
            XmlElement connections = configuration[collection];
            if (connections == null)
                connections = (XmlElement)configuration.AppendChild(doc.CreateElement(collection));
            XmlElement entry = null;
            foreach (XmlNode node in connections.ChildNodes)
                if (node is XmlElement && node.Name == "add" && ((XmlElement)node).GetAttribute("name") == name)
                    entry = (XmlElement)node;
            if (entry == null)
            {
                entry = (XmlElement)connections.AppendChild(doc.CreateElement("add"));
                entry.SetAttribute("name", name);
                entry.SetAttribute("providerName", "System.Data.SqlClient");
            }
            entry.SetAttribute("connectionString", connectionString);
            doc.Save(webConfigPath);
        }
    }
}
