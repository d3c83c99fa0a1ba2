using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RalnoVan.Diagnostics;
using RalnoVan.inSSIDer.NetworkManager.Model;

namespace RalnoVan.inSSIDer.Common.Network
{
    /// <summary>
    /// Scans on a thread of its own: every pass asks the adapter to scan, reads the networks it
    /// found and hands them on through NetworkDataAvailableEvent, until Stop.
    /// </summary>
    public class NetworkScanner
    {
        private const int ScanIntervalMilliseconds = 1000;

        public event EventHandler<IncomingDataEventArgs<NetworkData>> NetworkDataAvailableEvent;

        private readonly NetworkDataFactory _networkDataFactory;
        private readonly object _lock = new object();
        private ManualResetEvent _stopEvent;
        private Thread _scanThread;

        public NetworkScanner(NetworkDataFactory networkDataFactory)
        {
            _networkDataFactory = networkDataFactory;
        }

        /// <summary>
        /// Starts the scan thread; a scanner already running is left as it is.
        /// </summary>
        public void Start(object state, ThreadPriority priority)
        {
            lock (_lock)
            {
                if (_scanThread != null)
                    return;

                _stopEvent = new ManualResetEvent(false);
                _scanThread = new Thread(ScanLoop) { IsBackground = true, Priority = priority, Name = "NetworkScanner" };
                _scanThread.Start(_stopEvent);
            }
        }

        /// <summary>
        /// Stops the scan thread and waits for its pass to end.
        /// </summary>
        public void Stop()
        {
            Thread thread;
            lock (_lock)
            {
                thread = _scanThread;
                if (thread == null)
                    return;

                _stopEvent.Set();
                _scanThread = null;
            }

            if (thread != Thread.CurrentThread)
                thread.Join(ScanIntervalMilliseconds * 5);
        }

        private void ScanLoop(object stopEvent)
        {
            var stop = (ManualResetEvent)stopEvent;
            do
            {
                IEnumerable<NetworkData> networks;
                try
                {
                    _networkDataFactory.WrapThreadStart(_networkDataFactory.Scan);
                    networks = _networkDataFactory.GetNetworkData();
                }
                catch (Exception e)
                {
                    // A failing pass (say, an unreadable BSS file) is logged and the next pass
                    // tries again.
                    Log.Warn("Network scan failed", e);
                    continue;
                }

                if (stop.WaitOne(0))
                    break;

                var handler = NetworkDataAvailableEvent;
                if (handler != null)
                    handler(this, new IncomingDataEventArgs<NetworkData>(networks == null ? null : networks.ToList()));
            }
            while (!stop.WaitOne(ScanIntervalMilliseconds));
        }
    }
}
