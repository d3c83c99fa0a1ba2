using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Threading;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Monolith.Windows.Events;

namespace RalnoVan.Monolith.Windows.Services
{
    public partial class MemoryMonitorService
    {
        private const int SAMPLE_INTERVAL_MILLISECONDS = 5000;
        private const double BYTES_PER_MEGABYTE = 1024 * 1024;
        private readonly ManualResetEvent _stopRequested = new ManualResetEvent(false);

        /// <summary>
        /// Starts the monitor thread: it samples the program's working set at once and then every few seconds, and
        /// publishes each changed reading for the memory view.
        /// </summary>
        [ImportingConstructor]
        public MemoryMonitorService(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _memoryMonitorThread = new Thread(MonitorMemory) { IsBackground = true, Name = nameof(MemoryMonitorService) };
            _memoryMonitorThread.Start();
        }

        private void MonitorMemory()
        {
            do
            {
                double memorySizeBytes;
                using (var process = Process.GetCurrentProcess())
                    memorySizeBytes = process.WorkingSet64;
                if (memorySizeBytes != _lastMemorySizeBytes)
                {
                    _lastMemorySizeBytes = memorySizeBytes;
                    _eventAggregator.GetEvent<MemoryUsageChangedEvent>().Publish(Math.Round(memorySizeBytes / BYTES_PER_MEGABYTE, 1));
                }
            }
            while (!_stopRequested.WaitOne(SAMPLE_INTERVAL_MILLISECONDS));
        }

        /// <summary>
        /// Stops the monitor thread and waits for it.
        /// </summary>
        public void Dispose()
        {
            _stopRequested.Set();
            _memoryMonitorThread.Join();
            _stopRequested.Dispose();
        }
    }
}
