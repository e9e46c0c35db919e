// IIS host stand-in: ServerManager over an XML file (ZENMEFEN_IIS_CONFIG, default ~/.zenmefen/iis-sites.xml) instead of applicationHost.config.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public enum ObjectState { Starting = 0, Started = 1, Stopping = 2, Stopped = 3, Unknown = 4 }

    public class ServerManager : IDisposable
    {
        readonly string _file;

        public ServerManager()
        {
            _file = ConfigFile;
            Sites = new SiteCollection(this);
            if (!File.Exists(_file)) return;
            foreach (var s in XDocument.Load(_file).Root.Elements("site"))
            {
                var site = new Site(this, (string)s.Attribute("name"), (long)s.Attribute("id"))
                {
                    _state = (ObjectState)Enum.Parse(typeof(ObjectState), (string)s.Attribute("state") ?? "Started")
                };
                foreach (var b in s.Elements("binding")) site.Bindings.Add(new Binding((string)b.Attribute("bindingInformation")));
                foreach (var a in s.Elements("application"))
                {
                    var app = new Application((string)a.Attribute("path"));
                    foreach (var v in a.Elements("virtualDirectory"))
                        app.VirtualDirectories.Add((string)v.Attribute("path"), (string)v.Attribute("physicalPath"));
                    site.Applications.Items.Add(app);
                }
                Sites.Items.Add(site);
            }
        }

        /// <summary>The file that holds the sites: ZENMEFEN_IIS_CONFIG, else ~/.zenmefen/iis-sites.xml (or /tmp when there is no home).</summary>
        public static string ConfigFile
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("ZENMEFEN_IIS_CONFIG");
                if (!string.IsNullOrEmpty(path)) return path;
                var home = Environment.GetEnvironmentVariable("HOME");
                return Path.Combine(string.IsNullOrEmpty(home) ? Path.GetTempPath() : home, ".zenmefen", "iis-sites.xml");
            }
        }

        public SiteCollection Sites { get; private set; }

        /// <summary>
        /// Rewrites the whole file from the sites, bindings, applications and virtual directories
        /// held here, so anything else in the file is dropped; IIS's CommitChanges edits
        /// applicationHost.config and leaves its other settings in place.
        /// </summary>
        public void CommitChanges()
        {
            var root = new XElement("sites",
                Sites.Items.Select(s => new XElement("site",
                    new XAttribute("name", s.Name), new XAttribute("id", s.Id), new XAttribute("state", s._state),
                    s.Bindings.Select(b => new XElement("binding", new XAttribute("bindingInformation", b.BindingInformation))),
                    s.Applications.Items.Select(a => new XElement("application", new XAttribute("path", a.Path),
                        a.VirtualDirectories.Items.Select(v => new XElement("virtualDirectory",
                            new XAttribute("path", v.Path), new XAttribute("physicalPath", v.PhysicalPath))))))));
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_file)));
            new XDocument(root).Save(_file);
        }

        /// <summary>
        /// Does nothing here, as there is nothing to release; the real ServerManager frees its
        /// configuration objects on Dispose.
        /// </summary>
        public void Dispose() { }
    }

    public abstract class ElementList<T> : IEnumerable<T>
    {
        internal readonly List<T> Items = new List<T>();
        public int Count { get { return Items.Count; } }
        public T this[int index] { get { return Items[index]; } }
        public void Remove(T element) { Items.Remove(element); }
        public IEnumerator<T> GetEnumerator() { return Items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class SiteCollection : ElementList<Site>
    {
        readonly ServerManager _owner;
        internal SiteCollection(ServerManager owner) { _owner = owner; }

        /// <summary>A missing name gives null, as IIS does.</summary>
        public Site this[string name]
        {
            get { return Items.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public Site Add(string name, string physicalPath, int port)
        {
            if (this[name] != null) throw new ArgumentException("Site '" + name + "' already exists.");
            var site = new Site(_owner, name, Items.Count == 0 ? 1 : Items.Max(s => s.Id) + 1);
            site.Bindings.Add(new Binding("*:" + port + ":"));
            site.Applications.Add("/", physicalPath);
            Items.Add(site);
            return site;
        }
    }

    public class Site
    {
        readonly ServerManager _owner;
        internal ObjectState _state = ObjectState.Started;

        internal Site(ServerManager owner, string name, long id)
        {
            _owner = owner; Name = name; Id = id;
            Bindings = new List<Binding>();
            Applications = new ApplicationCollection();
        }

        public string Name { get; set; }
        public long Id { get; set; }
        public List<Binding> Bindings { get; private set; }
        public ApplicationCollection Applications { get; private set; }
        public ObjectState State { get { return _state; } }

        /// <summary>Start and Stop take effect at once and are kept in the file.</summary>
        public ObjectState Start() { _state = ObjectState.Started; _owner.CommitChanges(); return _state; }
        /// <summary>
        /// Start and Stop save through CommitChanges, so they also write every other pending edit
        /// of the same ServerManager; in IIS they change the running site without committing
        /// configuration edits.
        /// </summary>
        public ObjectState Stop() { _state = ObjectState.Stopped; _owner.CommitChanges(); return _state; }
    }

    public class Binding
    {
        public Binding(string bindingInformation) { BindingInformation = bindingInformation; }
        /// <summary>"address:port:host", e.g. "*:80:".</summary>
        public string BindingInformation { get; private set; }
    }

    public class ApplicationCollection : ElementList<Application>
    {
        public Application this[string path] { get { return Items.FirstOrDefault(a => a.Path == path); } }

        public Application Add(string path, string physicalPath)
        {
            var app = new Application(path);
            app.VirtualDirectories.Add("/", physicalPath);
            Items.Add(app);
            return app;
        }
    }

    public class Application
    {
        internal Application(string path) { Path = path; VirtualDirectories = new VirtualDirectoryCollection(); }
        public string Path { get; set; }
        public VirtualDirectoryCollection VirtualDirectories { get; private set; }
    }

    public class VirtualDirectoryCollection : ElementList<VirtualDirectory>
    {
        public VirtualDirectory this[string path] { get { return Items.FirstOrDefault(v => v.Path == path); } }

        public VirtualDirectory Add(string path, string physicalPath)
        {
            var vd = new VirtualDirectory { Path = path, PhysicalPath = physicalPath };
            Items.Add(vd);
            return vd;
        }
    }

    public class VirtualDirectory
    {
        public string Path { get; set; }
        public string PhysicalPath { get; set; }
    }
}
