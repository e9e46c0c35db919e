using System;

namespace IISManager
{
    /// <summary>
    /// Describes a web site or virtual directory and its properties
    /// </summary>
    public class Website
    {
        /// <summary>
        /// Creates a web site and sets it's properties
        /// </summary>
        /// <param name="_Identity">Identity of the site</param>
        /// <param name="_Name">Name of the site</param>
        /// <param name="_PhysicalPath">Physical Path of the site</param>
        /// <param name="_Status">State of the site</param>
        /// <param name="_Port">Port of the site</param>

        public Website(int _Identity, string _Name, string _PhysicalPath, Microsoft.Web.Administration.ObjectState _Status, long _Port)
        {
            Identity = _Identity;
            Name = _Name;
            PhysicalPath = _PhysicalPath;
            // There is no default branch, so any other ObjectState value leaves Status at the
            // enum's default value.
            switch(_Status)
            {
                case Microsoft.Web.Administration.ObjectState.Started:
                    Status = ServerState.Started;
                    break;
                case Microsoft.Web.Administration.ObjectState.Starting:
                    Status = ServerState.Starting;
                    break;
                case Microsoft.Web.Administration.ObjectState.Stopped:
                    Status = ServerState.Stopped;
                    break;
                case Microsoft.Web.Administration.ObjectState.Stopping:
                    Status = ServerState.Stopping;
                    break;
                // The server's Unknown state is reported as Paused, so a Paused site may simply be
                // one whose state could not be read.
                case Microsoft.Web.Administration.ObjectState.Unknown:
                    Status = ServerState.Paused;
                    break;
            }
            Port = _Port;
            // A top-level site is its own owner, so SiteName equals Name and IsVirtualDir stays
            // false.
            SiteName = _Name;
            IsVirtualDir = false;

        }
        /// <summary>
        /// Passing an owning site name is what marks the entry as a virtual directory. Name then
        /// holds the directory's name and SiteName the owning site.
        /// </summary>
        public Website(int _Identity, string _Name, string _PhysicalPath, Microsoft.Web.Administration.ObjectState _Status, long _Port, string _SiteName)
        {
            Identity = _Identity;
            Name = _Name;
            PhysicalPath = _PhysicalPath;
            switch(_Status)
            {
                case Microsoft.Web.Administration.ObjectState.Started:
                    Status = ServerState.Started;
                    break;
                case Microsoft.Web.Administration.ObjectState.Starting:
                    Status = ServerState.Starting;
                    break;
                case Microsoft.Web.Administration.ObjectState.Stopped:
                    Status = ServerState.Stopped;
                    break;
                case Microsoft.Web.Administration.ObjectState.Stopping:
                    Status = ServerState.Stopping;
                    break;
                case Microsoft.Web.Administration.ObjectState.Unknown:
                    Status = ServerState.Paused;
                    break;
            }
            Port = _Port;
            SiteName = _SiteName;
            IsVirtualDir = true;

        }
        /// <summary>
        /// This overload takes the tool's own state directly, with no mapping from the server
        /// state.
        /// </summary>
        public Website(int _Identity, string _Name, string _PhysicalPath, ServerState _Status, long _Port)
        {
            Identity = _Identity;
            Name = _Name;
            PhysicalPath = _PhysicalPath;
            Status = _Status;
            Port = _Port;
            SiteName = _Name;
            IsVirtualDir = false;

        }
        /// <summary>
        /// This is the same as the overload above, but it marks the entry as a virtual directory
        /// owned by _SiteName.
        /// </summary>
        public Website(int _Identity, string _Name, string _PhysicalPath, ServerState _Status, long _Port, string _SiteName)
        {
            Identity = _Identity;
            Name = _Name;
            PhysicalPath = _PhysicalPath;
            Status = _Status;
            Port = _Port;
            SiteName = _SiteName;
            IsVirtualDir = true;

        }
        /// <summary>
        /// Get or Set the identity of the site
        /// </summary>
        public int Identity { get; set; }
        /// <summary>
        /// Get or Set the name of the site or Virtual Directory
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Get or Set the name of the site
        /// </summary>
        public string SiteName { get; set; }


        /// <summary>
        /// Get or Set the physical path of the Virtual Directory
        /// </summary>
        private string _PhysicalP;
        /// <summary>
        /// When the path holds no percent sign, the setter stores it unchanged.
        /// </summary>
        public string PhysicalPath
        {
            get { return _PhysicalP; }
            set { 
                // A null path throws here, so every constructor needs a non-null physical path.
                // Expansion happens once, on assignment, so a path such as %SystemDrive%\inetpub
                // is stored and returned already expanded.
                if (value.Contains("%"))
                    _PhysicalP = Environment.ExpandEnvironmentVariables(value);
                else
                    _PhysicalP = value;
            }
        }
        /// <summary>
        ///  Get or set the state of the Virtual Directory
        /// </summary>
        public ServerState Status { get; set; }
        /// <summary>
        /// Get or set the port of the Virtual Directory
        /// </summary>
        public long Port { get; set; }

        /// <summary>
        /// Get or set the workflow serial of the Virtual Directory
        /// </summary>
        public long WorkFlowSerial { get; set; }

        /// <summary>
        /// Get or set the Zaltavel serial of the Virtual Directory
        /// </summary>
        public long ZaltavelSerial { get; set; } 

        /// <summary>
        /// Check if the site is an app or virtual directory
        /// </summary>
        public bool IsVirtualDir { get; set; }

        /// <summary>
        /// Get or set Company Name
        /// </summary>
        public string Company { get; set; }

        /// <summary>
        /// None of the constructors set this, so it stays null until it is assigned, as do Company
        /// and the serials, which stay null or zero.
        /// </summary>
        public string VersionNO { get; set; }

        /// <summary>
        /// This stays zero unless it is set after construction.
        /// </summary>
        public byte WebZaltavelType { get; set; }

    }
}
