namespace Ralnovan.WiSpy
{
    using System;
    using System.Net.Sockets;

    /// <summary>
    /// Carries a newly accepted TCP client to listeners.
    /// </summary>
    public class ClientConnectedEventArgs : EventArgs
    {
        // Fields
        private TcpClient _client;

        // Methods
        public ClientConnectedEventArgs(TcpClient client)
        {
            _client = client;
        }

        // Properties
        public TcpClient Client
        {
            get
            {
                return _client;
            }
        }
    }
}
