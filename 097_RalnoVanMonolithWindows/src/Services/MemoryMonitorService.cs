/*
 * Holds state for a monitor that runs on a dedicated Thread: the last memory reading in megabytes,
 * plus the event aggregator it publishes through.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Windows.Events;
using System;
using System.ComponentModel.Composition;
using System.Threading;

namespace RalnoVan.Monolith.Windows.Services
{
	[Export]
	public partial class MemoryMonitorService : IDisposable
	{
		private double _lastMemoryMB;

		private Thread _memoryMonitorThread;

		/// <summary>
		/// Used to publish system events within the Pro application.
		/// </summary>
		private IEventAggregator m_eventAggregator;
	}
}
