// Owin replacement (with the SignalR replacement): IAppBuilder, MapSignalR and the module that runs the startup class.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using Microsoft.AspNet.SignalR;

namespace Owin
{
    public interface IAppBuilder
    {
        IDictionary<string, object> Properties { get; }
    }

    public class AppBuilder : IAppBuilder
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

        public IDictionary<string, object> Properties
        {
            get { return _properties; }
        }
    }

    public static class OwinExtensions
    {
        /// <summary>Serves the hubs under ~/signalr (script ~/signalr/hubs).</summary>
        public static IAppBuilder MapSignalR(this IAppBuilder app)
        {
            // Only sets a flag for OwinHttpModule, and the path stays ~/signalr/ whatever this
            // holds; SignalR's MapSignalR adds middleware to the OWIN pipeline.
            app.Properties["signalr.path"] = "/signalr";
            SignalRHandler.Enabled = true;
            return app;
        }
    }
}

namespace Microsoft.Owin.Host.SystemWeb
{
    /// <summary>
    /// HttpModule that runs the startup class named by appSetting owin:appStartup (its Configuration(IAppBuilder))
    /// once, then hands requests under ~/signalr/ to the hub transport.
    /// </summary>
    public class OwinHttpModule : IHttpModule
    {
        private static readonly object Sync = new object();
        private static bool _started;

        public void Init(HttpApplication context)
        {
            lock (Sync)
            {
                if (!_started)
                {
                    _started = true;
                    RunStartup();
                }
            }
            context.PostResolveRequestCache += (sender, e) =>
            {
                var ctx = ((HttpApplication)sender).Context;
                if (SignalRHandler.Enabled && SignalRHandler.IsSignalRPath(VirtualPathUtility.ToAppRelative(ctx.Request.Path)))
                    ctx.RemapHandler(new SignalRHandler());
            };
        }

        private static void RunStartup()
        {
            // Only this setting is read; Microsoft.Owin also finds startup through the OwinStartup
            // attribute or a class named Startup.
            string typeName = ConfigurationManager.AppSettings["owin:appStartup"];
            if (string.IsNullOrEmpty(typeName))
                return;
            Type type = System.Web.Compilation.BuildManager.GetType(typeName, false) ?? AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(typeName, false))
                .FirstOrDefault(t => t != null);
            if (type == null)
                throw new ConfigurationErrorsException("owin:appStartup type not found: " + typeName);
            object startup = Activator.CreateInstance(type);
            type.GetMethod("Configuration", new[] { typeof(global::Owin.IAppBuilder) }).Invoke(startup, new object[] { new global::Owin.AppBuilder() });
        }

        public void Dispose()
        {
        }
    }
}
