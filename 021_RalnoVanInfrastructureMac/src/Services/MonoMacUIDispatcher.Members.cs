using System;
using AppKit;

namespace RalnoVan.Infrastructure.Mac.Services
{
	public partial class MonoMacUIDispatcher
	{
		/// <summary>
		/// Queues the call on the main (UI) thread.
		/// </summary>
		public void BeginInvoke(Delegate method, object arg = null)
		{
			NSApplication.SharedApplication.BeginInvokeOnMainThread(() =>
			{
				if (method.Method.GetParameters().Length == 0)
				{
					method.DynamicInvoke();
				}
				else
				{
					method.DynamicInvoke(arg);
				}
			});
		}
	}
}
