/*
 * A data handler tied to a device, which it passes straight to DataHandlerBase, with no file of
 * its own.
 */
using System;
using System.Net.Sockets;
using RalnoVan.Core.IO;
using RalnoVan.WiSpy;

namespace Ralnovan.WiSpy
{
    /// <summary>
    /// Implements a data handler for network data.
    /// </summary>
    class NetworkLogger : DataHandlerBase, IDisposable
    {
        public NetworkLogger(Device device)
            : base(device)
        {
        }

        public override IFile DataFile
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// Fixed at false, so any caller that checks HasFile treats this handler as not saving a
        /// file.
        /// </summary>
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
