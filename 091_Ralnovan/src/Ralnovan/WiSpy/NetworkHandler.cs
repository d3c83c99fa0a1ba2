/*
 * A data handler for a device reached over the network that reports no saved file. It holds a stop
 * event and a data event, both manual-reset and starting unsignaled, gathered into one wait array,
 * plus a queue of sweep data.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Net.Sockets;
using RalnoVan.Core.IO;
using RalnoVan.WiSpy;

namespace Ralnovan.WiSpy
{
    /// <summary>
    /// Implements a data handler for network data.
    /// </summary>
    class NetworkHandler : DataHandlerBase, IDisposable
    {
        /// <summary>
        /// Indexes into _waitHandles, matching the order the constructor builds that array in.
        /// </summary>
        private const int StopEvent = 0;
        private const int DataEvent = 1;

        private ManualResetEvent _stopEvent = new ManualResetEvent(false);
        private ManualResetEvent _dataEvent = new ManualResetEvent(false);
        private WaitHandle[] _waitHandles;
        private Queue<SweepData> _sweepQueue = new Queue<SweepData>();

        public NetworkHandler(Device device)
            : base(device)
        {
            // Keep stop first and data second so WaitHandle.WaitAny results line up with StopEvent
            // and DataEvent. WaitAny reports the lowest signaled index, so a stop wins when both
            // events are set.
            _waitHandles = new WaitHandle[] { _stopEvent, _dataEvent};
        }

        public override IFile DataFile
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public override bool HasFile
        {
            get { return false; }
        }

        public override void Start()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void Stop()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Dispose()
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
