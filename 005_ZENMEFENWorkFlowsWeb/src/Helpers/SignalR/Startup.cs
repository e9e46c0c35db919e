/*
 * OWIN startup class that maps SignalR hub routes onto the pipeline.
 */
using Owin;

namespace ZENMEFEN.WorkFlows.Web.Helpers.SignalR
{
	public class Startup
	{
		public void Configuration(IAppBuilder app)
		{
			app.MapSignalR();
		}
	}
}
