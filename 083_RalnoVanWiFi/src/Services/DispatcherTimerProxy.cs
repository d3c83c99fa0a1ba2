using System;
using System.Threading;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.WiFi.Services
{
	/// <summary>
	/// An IDispatcherTimer over a thread-pool timer: Tick runs on a pool thread once per Interval
	/// between Start and Stop.
	/// </summary>
	public class DispatcherTimerProxy : IDispatcherTimer
	{
		private Timer ItsTimer;

		public TimeSpan Interval { get; set; }

		public event EventHandler Tick;

		public void Start()
		{
			Stop();
			ItsTimer = new Timer(state => { var tick = Tick; if (tick != null) tick(this, EventArgs.Empty); }, null, Interval, Interval);
		}

		public void Stop()
		{
			if (ItsTimer != null)
			{
				ItsTimer.Dispose();
				ItsTimer = null;
			}
		}
	}
}
