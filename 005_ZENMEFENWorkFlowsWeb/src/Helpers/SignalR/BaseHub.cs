using System;
using System.Collections.Concurrent;
using ZENMEFEN.Tools.Tools;
using Microsoft.AspNet.SignalR;

namespace ZENMEFEN.WorkFlows.Web.Helpers.SignalR
{
	/// <summary>
	/// Keeps one SignalR connection id per employee number, shared by every hub instance in the
	/// process.
	/// </summary>
	public class BaseHub : Hub
	{
		/// <summary>
		/// Static so it outlives each per-call hub instance. Keyed by employee number: the newest
		/// tab or device of the employee is the one notified.
		/// </summary>
		public static ConcurrentDictionary<double, string> EmpNoAndConnectionId = new ConcurrentDictionary<double, string>();
		/// <summary>
		/// Sign-ins keep the user in the session only, so without an identity name the page's
		/// employee number comes from the connection's query string (EmpNo). A value that does not
		/// convert to an int yields 0.
		/// </summary>
		private int GetCurrentEmpNo()
		{
			try
			{
				string name = Context.User == null ? null : Context.User.Identity.Name;
				return (string.IsNullOrEmpty(name) ? Context.QueryString["EmpNo"] : name).CastInt();
			}
			catch
			{
				return 0;
			}
		}
		/// <summary>
		/// After Connecting
		/// </summary>
		protected virtual void AfterConnecting()
		{
			Clients.All.logMessage(Context.ConnectionId + " -- AfterConnecting -- " + DateTime.Now + " -- Count =" + EmpNoAndConnectionId.Count + " -- EmpNo =" + GetCurrentEmpNo());
		}
		/// <summary>
		/// After Reconnecting
		/// </summary>
		protected virtual void AfterReconnecting()
		{
			Clients.All.logMessage(Context.ConnectionId + " -- AfterReconnecting -- " + DateTime.Now + " -- Count =" + EmpNoAndConnectionId.Count + " -- EmpNo =" + GetCurrentEmpNo());
		}
		/// <summary>
		/// After Disconnecting
		/// </summary>
		protected virtual void AfterDisconnecting()
		{
			Clients.All.logMessage(Context.ConnectionId + " -- AfterDisconnecting -- " + DateTime.Now + " -- Count =" + EmpNoAndConnectionId.Count + " -- EmpNo =" + GetCurrentEmpNo());
		}
		public override System.Threading.Tasks.Task OnConnected()
		{
			// The newest connection of the employee replaces an older one.
			EmpNoAndConnectionId.AddOrUpdate(GetCurrentEmpNo(), Context.ConnectionId, (key, oldValue) => Context.ConnectionId);
			AfterConnecting();
			return base.OnConnected();
		}
		public override System.Threading.Tasks.Task OnReconnected()
		{
			EmpNoAndConnectionId.AddOrUpdate(GetCurrentEmpNo(), Context.ConnectionId, (key, oldValue) => Context.ConnectionId);
			AfterReconnecting();
			return base.OnReconnected();
		}
		public override System.Threading.Tasks.Task OnDisconnected(bool stopCalled)
		{
			// Removes the employee's entry only while it still holds this connection's id.
			((System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<double, string>>)EmpNoAndConnectionId).Remove(
				new System.Collections.Generic.KeyValuePair<double, string>(GetCurrentEmpNo(), Context.ConnectionId));
			AfterDisconnecting();
			return base.OnDisconnected(stopCalled);
		}
	}
}
