using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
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
		/// connection of an employee (the page he opened last) replaces the earlier one.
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
			Clients.Caller.logMessage(Context.ConnectionId + " -- AfterConnecting -- " + DateTime.Now + " -- Count =" + EmpNoAndConnectionId.Count + " -- EmpNo =" + GetCurrentEmpNo());
		}
		/// <summary>
		/// After Reconnecting
		/// </summary>
		protected virtual void AfterReconnecting()
		{
			Clients.Caller.logMessage(Context.ConnectionId + " -- AfterReconnecting -- " + DateTime.Now + " -- Count =" + EmpNoAndConnectionId.Count + " -- EmpNo =" + GetCurrentEmpNo());
		}
		/// <summary>
		/// After Disconnecting
		/// </summary>
		protected virtual void AfterDisconnecting()
		{
			Clients.Caller.logMessage(Context.ConnectionId + " -- AfterDisconnecting -- " + DateTime.Now + " -- Count =" + EmpNoAndConnectionId.Count + " -- EmpNo =" + GetCurrentEmpNo());
		}
		public override System.Threading.Tasks.Task OnConnected()
		{
			// The new connection replaces the stored one, which may be a page that is closing and
			// whose disconnect would otherwise leave the employee with no entry.
			EmpNoAndConnectionId[GetCurrentEmpNo()] = Context.ConnectionId;
			AfterConnecting();
			return base.OnConnected();
		}
		public override System.Threading.Tasks.Task OnReconnected()
		{
			// The update delegate returns the old value, so a reconnect under a new id keeps the
			// stored id when the key already exists.
			EmpNoAndConnectionId.AddOrUpdate(GetCurrentEmpNo(), Context.ConnectionId, (key, oldValue) => oldValue);
			AfterReconnecting();
			return base.OnReconnected();
		}
		public override System.Threading.Tasks.Task OnDisconnected(bool stopCalled)
		{
			// Removes the entry for this employee number only when it holds this connection id.
			((ICollection<KeyValuePair<double, string>>)EmpNoAndConnectionId).Remove(new KeyValuePair<double, string>(GetCurrentEmpNo(), Context.ConnectionId));
			AfterDisconnecting();
			return base.OnDisconnected(stopCalled);
		}
	}
}
