/*
 * Keeps the state of a memory monitor: a dedicated Thread, the last size seen in bytes, and an
 * event aggregator. IDisposable lets its owner end it.
 */
using System;
using System.ComponentModel.Composition;
using System.Runtime;
using System.Threading;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Monolith.Windows.Events;
using RalnoVan.WiFiAnalytics.Events;

namespace RalnoVan.Monolith.Windows.Services
{
    [Export]
    public partial class MemoryMonitorService :IDisposable
    {
        #region Fields
        /// <summary>
        /// As a double, this holds whole byte counts exactly up to 2^53.
        /// </summary>
        private double _lastMemorySizeBytes;
        private Thread _memoryMonitorThread;
        private IEventAggregator _eventAggregator;
        #endregion
    }
}
