// SignalR replacement: the long-polling transport under ~/signalr/ and the browser script ~/signalr/hubs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;

namespace Microsoft.AspNet.SignalR
{
    /// <summary>
    /// ~/signalr/hubs: script giving $.connection.NAME proxies (client methods are set on .client) and
    /// $.connection.hub.start(); ~/signalr/connect|reconnect|poll|abort: the transport that script uses.
    /// </summary>
    public class SignalRHandler : IHttpHandler
    {
        public static bool Enabled;

        private static readonly TimeSpan PollWait = TimeSpan.FromSeconds(25);
        private static readonly TimeSpan Idle = TimeSpan.FromSeconds(90);
        private static Dictionary<string, Type> _hubs;

        public bool IsReusable
        {
            get { return true; }
        }

        public static bool IsSignalRPath(string appRelativePath)
        {
            return appRelativePath != null && appRelativePath.StartsWith("~/signalr/", StringComparison.OrdinalIgnoreCase);
        }

        private static Dictionary<string, Type> Hubs
        {
            get
            {
                if (_hubs == null)
                {
                    var found = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
                    foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        Type[] types;
                        try { types = a.GetTypes(); }
                        catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
                        foreach (Type t in types.Where(t => typeof(Hub).IsAssignableFrom(t) && !t.IsAbstract))
                            found[Hub.NameOf(t)] = t;
                    }
                    _hubs = found;
                }
                return _hubs;
            }
        }

        public void ProcessRequest(HttpContext context)
        {
            // Long polling is the only transport, with no negotiate or send action; SignalR also
            // offers other transports such as WebSockets.
            string action = VirtualPathUtility.ToAppRelative(context.Request.Path).Substring("~/signalr/".Length).Trim('/').ToLowerInvariant();
            context.Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Sweep();
            string id = context.Request.QueryString["id"];
            Connection connection = null;
            if (id != null)
                Connection.All.TryGetValue(id, out connection);
            switch (action)
            {
                case "hubs":
                    context.Response.ContentType = "application/javascript";
                    context.Response.Write(Script(context.Request.ApplicationPath));
                    return;
                case "connect":
                case "reconnect":
                    Type hubType;
                    string hubName = context.Request.QueryString["hub"] ?? "";
                    if (!Hubs.TryGetValue(hubName, out hubType))
                    {
                        context.Response.StatusCode = 404;
                        return;
                    }
                    bool reconnect = action == "reconnect" && !string.IsNullOrEmpty(id);
                    if (connection == null)
                    {
                        if (!reconnect)
                            id = Guid.NewGuid().ToString();
                        // Each hub proxy on a page gets its own connection and id, so
                        // Context.ConnectionId differs between hubs of one page; SignalR shares
                        // one connection among all hubs a page uses.
                        connection = new Connection(id, Hub.NameOf(hubType), hubType, new HubCallerContext(id, context.User, new System.Collections.Specialized.NameValueCollection(context.Request.QueryString)));
                        Connection.All[id] = connection;
                    }
                    if (reconnect)
                        connection.Raise(h => h.OnReconnected());
                    else
                        connection.Raise(h => h.OnConnected());
                    WriteJson(context, new Dictionary<string, object> { { "ConnectionId", id } });
                    return;
                case "poll":
                    if (connection == null)
                    {
                        context.Response.StatusCode = 404;
                        return;
                    }
                    connection.LastSeen = DateTime.UtcNow;
                    var messages = connection.Take(PollWait);
                    connection.LastSeen = DateTime.UtcNow;
                    WriteJson(context, messages);
                    return;
                case "abort":
                    Connection removed;
                    if (id != null && Connection.All.TryRemove(id, out removed))
                        removed.Raise(h => h.OnDisconnected(true));
                    return;
                default:
                    context.Response.StatusCode = 404;
                    return;
            }
        }

        /// <summary>Drops connections whose browser stopped polling, as a disconnect that was not asked for.</summary>
        private static void Sweep()
        {
            DateTime limit = DateTime.UtcNow - Idle - PollWait;
            foreach (var pair in Connection.All.Where(p => p.Value.LastSeen < limit).ToList())
            {
                Connection removed;
                if (Connection.All.TryRemove(pair.Key, out removed))
                    removed.Raise(h => h.OnDisconnected(false));
            }
        }

        private static void WriteJson(HttpContext context, object value)
        {
            context.Response.ContentType = "application/json";
            context.Response.Write(new JavaScriptSerializer().Serialize(value));
        }

        private static string Script(string applicationPath)
        {
            string root = (applicationPath ?? "/").TrimEnd('/') + "/signalr/";
            var sb = new StringBuilder();
            sb.Append("(function(w){var $=w.jQuery||(w.jQuery={});if(!w.$)w.$=$;var root='").Append(root).Append("';\n");
            // The object start() returns only imitates a jQuery promise: fail handlers are kept
            // but never called, since a refused connect is retried every 5 seconds.
            sb.Append(@"function send(a,q,cb){var x=new XMLHttpRequest();x.open('POST',root+a+'?'+q,true);
x.onreadystatechange=function(){if(x.readyState==4&&cb)cb(x.status,x.responseText);};x.send('');}
function qs(o){var s='';for(var k in o)if(o.hasOwnProperty(k))s+='&'+encodeURIComponent(k)+'='+encodeURIComponent(o[k]);return s;}
function Proxy(n){this.hubName=n;this.client={};this.server={};this.id=null;}
Proxy.prototype.dispatch=function(list){for(var i=0;i<list.length;i++){var f=this.client[list[i].M];if(typeof f=='function')f.apply(this,list[i].A||[]);}};
Proxy.prototype.poll=function(){var p=this;send('poll','id='+encodeURIComponent(p.id),function(s,t){
if(s==200){p.dispatch(JSON.parse(t));p.poll();}else if(s==404){p.open('reconnect');}else{setTimeout(function(){p.poll();},5000);}});};
Proxy.prototype.open=function(a,done){var p=this;send(a,'hub='+encodeURIComponent(p.hubName)+(p.id?'&id='+encodeURIComponent(p.id):'')+qs($.connection.hub.qs||{}),function(s,t){
if(s==200){p.id=JSON.parse(t).ConnectionId;if(done)done();p.poll();}else{setTimeout(function(){p.open(a,done);},5000);}});};
var hub={qs:{},start:function(){var cbs=[],fails=[],n=0,started=0,r={done:function(f){cbs.push(f);return r;},fail:function(f){fails.push(f);return r;}};
for(var k in $.connection)if($.connection[k] instanceof Proxy)n++;
for(var k2 in $.connection)if($.connection[k2] instanceof Proxy)$.connection[k2].open('connect',function(){if(++started==n)for(var i=0;i<cbs.length;i++)cbs[i]();});
return r;}};
w.addEventListener&&w.addEventListener('unload',function(){for(var k in $.connection)if($.connection[k] instanceof Proxy&&$.connection[k].id&&navigator.sendBeacon)navigator.sendBeacon(root+'abort?id='+encodeURIComponent($.connection[k].id));});
$.connection={hub:hub};
");
            // Each proxy's server object stays empty, so the browser cannot call hub methods,
            // unlike SignalR's script, which adds one function per public hub method.
            foreach (string name in Hubs.Keys.Select(k => Hub.NameOf(Hubs[k])))
                sb.Append("$.connection.").Append(name).Append("=new Proxy('").Append(name).Append("');\n");
            sb.Append("})(window);\n");
            return sb.ToString();
        }
    }
}
