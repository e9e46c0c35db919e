/*
 * Starts a private copy of the web site for the site collection and removes it afterwards. The
 * constructor finds the repository root, creates a scratch database named after the process id,
 * and builds a web root of symbolic links with a rewritten Web.config. It then starts the FastCGI
 * Mono server and an nginx in front of it on two free loopback ports, and waits until Login.aspx
 * answers. xUnit creates one instance for the collection through SiteCollection and calls Dispose
 * once at the end. Run wraps every external command and throws when one exits with a non-zero
 * code.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace ZENMEFEN.WorkFlows.Web.Site.Tests
{
    /// <summary>
    /// The web site started for the tests, as start.sh starts it but on free ports and on a scratch database
    /// (`stubs/SqlServer/db.sh create NAME`): a web root of symlinks to 005_ZENMEFENWorkFlowsWeb/src's entries with
    /// its own Web.config (connection string to the scratch database, <see cref="TestSignInModule"/> registered)
    /// and a bin of symlinks plus this test assembly; fastcgi-mono-server4 and nginx in front of it.
    /// </summary>
    public class SiteFixture : IDisposable
    {
        /// <summary>
        /// Ends with a slash, so relative page paths resolve beneath it.
        /// </summary>
        public string BaseUrl { get; private set; }
        public string DatabaseName { get; private set; }

        /// <summary>
        /// Temporary folder named like the database that holds the web root, logs, nginx config and
        /// nginx temp paths.
        /// </summary>
        private readonly string _dir;
        private readonly string _nginxConf;
        private readonly Process _fastcgi;

        public SiteFixture()
        {
            string root = FindRepoRoot();
            string web = Path.Combine(root, "005_ZENMEFENWorkFlowsWeb", "src");
            // Checks one built assembly first, so an unbuilt web project fails at once with a
            // clear message.
            if (!File.Exists(Path.Combine(web, "bin", "ZENMEFEN.WorkFlows.Web.dll")))
                throw new FileNotFoundException("Build the web project first: " + web);
            // The process id keeps parallel runs on one machine from sharing a database or folder.
            DatabaseName = "zmsite_" + Process.GetCurrentProcess().Id;
            Run(root, "bash", "stubs/SqlServer/db.sh start");
            Run(root, "bash", "stubs/SqlServer/db.sh create " + DatabaseName);

            _dir = Path.Combine(Path.GetTempPath(), DatabaseName);
            string site = Path.Combine(_dir, "root");
            // Clears leftovers of an earlier run that had the same process id.
            Run(root, "rm", "-rf " + _dir);
            Directory.CreateDirectory(site);
            // The xunit assemblies and this test assembly go into the site's bin so the site can
            // load TestSignInModule. Each path is shell-quoted.
            string testDlls = string.Join(" ", Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll")
                .Where(f => Path.GetFileName(f).StartsWith("xunit", StringComparison.OrdinalIgnoreCase))
                .Concat(new[] { typeof(SiteFixture).Assembly.Location }).Select(Quote));
            // Links every web source entry except bin, obj and Web.config into the root. It then
            // fills a new bin with links to the built binaries, and -sf lets the test assemblies
            // replace same-named links.
            Run(site, "bash", "-c " + Quote("for e in " + Quote(web) + "/*; do case ${e##*/} in bin|obj|Web.config) ;; *) ln -s \"$e\" . ;; esac; done"
                + " && mkdir bin && ln -s " + Quote(web) + "/bin/* bin/ && ln -sf " + testDlls + " bin/"));
            WriteWebConfig(Path.Combine(web, "Web.config"), Path.Combine(site, "Web.config"));

            // Each port is one the system gave a listener that was closed at once.
            int webPort = FreePort(), fastcgiPort = FreePort();
            var psi = new ProcessStartInfo("fastcgi-mono-server4", "/applications=/:" + site + " /socket=tcp:127.0.0.1:" + fastcgiPort
                + " /logfile=" + Path.Combine(_dir, "fastcgi.log") + " /loglevels=Standard")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            _fastcgi = Process.Start(psi);
            // Empty handlers with asynchronous reads drain the redirected output so the server
            // does not block on a full pipe.
            _fastcgi.OutputDataReceived += (s, e) => { };
            _fastcgi.ErrorDataReceived += (s, e) => { };
            _fastcgi.BeginOutputReadLine();
            _fastcgi.BeginErrorReadLine();

            _nginxConf = Path.Combine(_dir, "nginx.conf");
            // Braces are doubled for string.Format: {0} is the temp folder, {1} the web port, {2}
            // the web root and {3} the FastCGI port. Every request is passed to FastCGI with
            // SCRIPT_FILENAME built from the root.
            File.WriteAllText(_nginxConf, string.Format(@"pid {0}/nginx.pid;
error_log {0}/nginx-error.log;
events {{}}
http {{
  access_log off;
  client_body_temp_path {0}/nginx-body;
  fastcgi_temp_path {0}/nginx-fastcgi;
  server {{
    listen 127.0.0.1:{1};
    root {2};
    location / {{
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO """";
      fastcgi_param SCRIPT_FILENAME $document_root$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:{3};
    }}
  }}
}}
", _dir, webPort, site, fastcgiPort));
            BaseUrl = "http://127.0.0.1:" + webPort + "/";
            // If nginx fails or the site never answers, what was started is torn down before
            // rethrowing, because no fixture instance exists for xUnit to dispose.
            try
            {
                Run(_dir, "nginx", "-c " + _nginxConf);
                WaitForLoginPage();
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// <summary>The product's Web.config with the scratch database and the test module.</summary>
        private void WriteWebConfig(string from, string to)
        {
            // Rewrites every connection string to the scratch database and registers the module
            // under system.web/httpModules, creating that element if absent. The connectionStrings
            // and system.web elements must exist.
            XDocument config = XDocument.Load(from);
            string port = Environment.GetEnvironmentVariable("ZENMEFEN_TDSPORT") ?? "1433";
            foreach (XElement add in config.Root.Element("connectionStrings").Elements("add"))
                add.SetAttributeValue("connectionString", "Data Source=127.0.0.1," + port + ";Initial Catalog=" + DatabaseName
                    + ";User ID=sa;Password=sa;Pooling=false");
            XElement systemWeb = config.Root.Element("system.web");
            XElement modules = systemWeb.Element("httpModules");
            if (modules == null)
                systemWeb.Add(modules = new XElement("httpModules"));
            modules.Add(new XElement("add", new XAttribute("name", "TestSignInModule"),
                new XAttribute("type", typeof(TestSignInModule).FullName + ", " + typeof(TestSignInModule).Assembly.GetName().Name)));
            config.Save(to);
        }

        private void WaitForLoginPage()
        {
            // Retries every 500 ms until 120 seconds have passed. Each attempt may itself wait up
            // to 60 seconds, so the total can run longer.
            DateTime until = DateTime.Now.AddSeconds(120);
            while (true)
            {
                try
                {
                    var request = (HttpWebRequest)WebRequest.Create(BaseUrl + "Login.aspx");
                    request.Timeout = 60000;
                    using (var response = (HttpWebResponse)request.GetResponse())
                        if (response.StatusCode == HttpStatusCode.OK)
                            return;
                }
                catch (WebException)
                {
                    if (DateTime.Now > until)
                    {
                        string log = Path.Combine(_dir, "fastcgi.log");
                        // The timeout message carries the FastCGI log so the cause is visible in
                        // the test output.
                        throw new TimeoutException("The site did not answer:\n" + (File.Exists(log) ? File.ReadAllText(log) : ""));
                    }
                    Thread.Sleep(500);
                }
            }
        }

        public void Dispose()
        {
            // A failed nginx stop is ignored. The FastCGI server is then killed if still running
            // and given up to 5 seconds to exit before the folder is removed.
            try { Run(_dir, "nginx", "-c " + _nginxConf + " -s stop"); } catch (InvalidOperationException) { }
            if (!_fastcgi.HasExited)
                _fastcgi.Kill();
            _fastcgi.WaitForExit(5000);
            // Runs from "/" because the folder being deleted cannot be the working directory.
            Run("/", "rm", "-rf " + _dir);
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static string Quote(string s)
        {
            // Wraps the text in single quotes and turns each embedded quote into '\''. For
            // example, it's becomes 'it'\''s'.
            return "'" + s.Replace("'", "'\\''") + "'";
        }

        private static void Run(string dir, string file, string args)
        {
            var psi = new ProcessStartInfo(file, args)
            {
                WorkingDirectory = dir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (var p = Process.Start(psi))
            {
                // Stderr is read asynchronously while stdout is read to its end, so neither pipe
                // can fill up and stall the child process.
                var stderr = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd() + stderr.Result;
                p.WaitForExit();
                if (p.ExitCode != 0)
                    throw new InvalidOperationException(file + " " + args + " failed:\n" + output);
            }
        }

        /// <summary>
        /// Walks up from the test binaries until a folder contains the solution file.
        /// </summary>
        private static string FindRepoRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "ZENMEFEN.WorkFlows.slnx")))
                dir = dir.Parent;
            if (dir == null)
                throw new DirectoryNotFoundException("Repository root not found above " + AppDomain.CurrentDomain.BaseDirectory);
            return dir.FullName;
        }
    }

    /// <summary>
    /// Binds the "site" collection name to one shared SiteFixture for every class marked with it.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }
}
