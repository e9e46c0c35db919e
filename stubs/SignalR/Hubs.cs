// SignalR replacement: Hub, hub context, GlobalHost; messages to clients are queued per connection.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Dynamic;
using System.Linq;
using System.Security.Principal;
using System.Threading.Tasks;

namespace Microsoft.AspNet.SignalR
{
    public class HubCallerContext
    {
        public HubCallerContext(string connectionId, IPrincipal user, NameValueCollection queryString)
        {
            ConnectionId = connectionId;
            User = user;
            QueryString = queryString ?? new NameValueCollection();
        }

        public string ConnectionId { get; private set; }

        public IPrincipal User { get; private set; }

        public NameValueCollection QueryString { get; private set; }
    }

    /// <summary>Calls on a proxy (any method name, any arguments) become messages for the chosen connections.</summary>
    public class ClientProxy : DynamicObject
    {
        private readonly string _hubName;
        private readonly Func<IEnumerable<Connection>> _targets;

        public ClientProxy(string hubName, Func<IEnumerable<Connection>> targets)
        {
            _hubName = hubName;
            _targets = targets;
        }

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            Invoke(binder.Name, args);
            result = Task.FromResult<object>(null);
            return true;
        }

        public Task Invoke(string method, params object[] args)
        {
            var message = new Dictionary<string, object> { { "H", _hubName }, { "M", method }, { "A", args ?? new object[0] } };
            foreach (Connection c in _targets())
                c.Enqueue(message);
            return Task.FromResult<object>(null);
        }
    }

    public class HubConnectionContext
    {
        private readonly string _hubName;
        private readonly string _callerId;

        public HubConnectionContext(string hubName, string callerId = null)
        {
            _hubName = hubName;
            _callerId = callerId;
        }

        private IEnumerable<Connection> OfHub()
        {
            return Connection.All.Values.Where(c => string.Equals(c.HubName, _hubName, StringComparison.OrdinalIgnoreCase));
        }

        public dynamic All
        {
            get { return new ClientProxy(_hubName, OfHub); }
        }

        /// <summary>The connection whose call or lifetime event the hub is running.</summary>
        public dynamic Caller
        {
            get { return Client(_callerId); }
        }

        public dynamic Client(string connectionId)
        {
            return new ClientProxy(_hubName, () => OfHub().Where(c => c.Id == connectionId));
        }
    }

    public abstract class Hub : IDisposable
    {
        public HubCallerContext Context { get; set; }

        public HubConnectionContext Clients { get; set; }

        public virtual Task OnConnected()
        {
            return Task.FromResult<object>(null);
        }

        public virtual Task OnReconnected()
        {
            return Task.FromResult<object>(null);
        }

        public virtual Task OnDisconnected(bool stopCalled)
        {
            return Task.FromResult<object>(null);
        }

        public void Dispose()
        {
        }

        /// <summary>Name the browser uses: the class name with a lower-case first letter.</summary>
        public static string NameOf(Type hubType)
        {
            // Ignores any HubName attribute on the class, which SignalR would use as the hub's
            // name; a class ChatHub gives chatHub.
            return char.ToLowerInvariant(hubType.Name[0]) + hubType.Name.Substring(1);
        }
    }

    public interface IHubContext
    {
        HubConnectionContext Clients { get; }
    }

    public interface IConnectionManager
    {
        IHubContext GetHubContext<T>() where T : Hub;
    }

    public static class GlobalHost
    {
        private class HubContext : IHubContext
        {
            public HubConnectionContext Clients { get; set; }
        }

        private class Manager : IConnectionManager
        {
            public IHubContext GetHubContext<T>() where T : Hub
            {
                return new HubContext { Clients = new HubConnectionContext(Hub.NameOf(typeof(T))) };
            }
        }

        public static IConnectionManager ConnectionManager { get; } = new Manager();
    }

    /// <summary>A browser connection to one hub, with the messages waiting for its next poll.</summary>
    public class Connection
    {
        public static readonly ConcurrentDictionary<string, Connection> All = new ConcurrentDictionary<string, Connection>();

        private readonly BlockingCollection<Dictionary<string, object>> _queue = new BlockingCollection<Dictionary<string, object>>();

        public Connection(string id, string hubName, Type hubType, HubCallerContext context)
        {
            Id = id;
            HubName = hubName;
            HubType = hubType;
            Context = context;
            LastSeen = DateTime.UtcNow;
        }

        public string Id { get; private set; }

        public string HubName { get; private set; }

        public Type HubType { get; private set; }

        public HubCallerContext Context { get; set; }

        public DateTime LastSeen { get; set; }

        public void Enqueue(Dictionary<string, object> message)
        {
            _queue.Add(message);
        }

        /// <summary>Waits up to the timeout for a first message, then takes all that are queued.</summary>
        public List<Dictionary<string, object>> Take(TimeSpan timeout)
        {
            var list = new List<Dictionary<string, object>>();
            Dictionary<string, object> m;
            if (_queue.TryTake(out m, timeout))
            {
                list.Add(m);
                while (_queue.TryTake(out m))
                    list.Add(m);
            }
            return list;
        }

        /// <summary>Runs one of the hub's lifetime events (connect, reconnect, disconnect) on a new hub instance.</summary>
        public void Raise(Func<Hub, Task> lifetimeEvent)
        {
            using (var hub = (Hub)Activator.CreateInstance(HubType))
            {
                hub.Context = Context;
                hub.Clients = new HubConnectionContext(HubName, Id);
                // The lifetime event runs synchronously and blocks the request until its task
                // ends, where SignalR awaits it.
                lifetimeEvent(hub).Wait();
            }
        }
    }
}
