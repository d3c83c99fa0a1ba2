namespace Ralnovan.WiSpy
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Timers;

    /// <summary>
    /// Announces the server on the local network by sending a small UDP broadcast frame on a timer.
    /// The listener port is stored inside the frame.
    /// </summary>
    public class NetworkBroadcast : IDisposable
    {
        // Fields
        private byte[] _broadcastFrame = new byte[] { 0xde, 0xca, 0xfb, 0xad, 1, 0, 0 };
        private int _broadcastPort;
        private System.Net.Sockets.Socket _broadcastSocket;
        private Timer _broadcastTimer;

        // Methods
        public NetworkBroadcast(int broadcastPort, int listenPort, int intervalMsec)
        {
            BroadcastPort = broadcastPort;
            ListenerPort = listenPort;
            // The timer stays stopped until Connect, so nothing is sent before a socket exists.
            _broadcastTimer = new Timer(intervalMsec);
            _broadcastTimer.AutoReset = true;
            _broadcastTimer.Elapsed += sendBroadcast;
        }

        public void Connect()
        {
            _broadcastSocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
            _broadcastSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
            _broadcastSocket.Connect(new IPEndPoint(IPAddress.Broadcast, _broadcastPort));
            // The timer is started only after the socket is connected.
            Enabled = true;
        }

        public void Disconnect()
        {
            // The timer is stopped before the socket is closed and cleared.
            Enabled = false;
            _broadcastSocket.Close();
            _broadcastSocket = null;
        }

        public void Dispose()
        {
            _broadcastTimer.Enabled = false;
            _broadcastTimer.Close();
            if (_broadcastSocket != null)
            {
                if (_broadcastSocket.Connected)
                {
                    _broadcastSocket.Disconnect(true);
                }
                _broadcastSocket.Close();
            }
        }

        /// <summary>
        /// This runs on a timer thread.
        /// </summary>
        private void sendBroadcast(object source, ElapsedEventArgs e)
        {
            if (_broadcastSocket.Connected)
            {
                _broadcastSocket.Send(_broadcastFrame);
            }
        }

        // Properties
        public int BroadcastInterval
        {
            get
            {
                return (int) _broadcastTimer.Interval;
            }
            set
            {
                _broadcastTimer.Interval = value;
            }
        }

        public int BroadcastPort
        {
            get
            {
                return _broadcastPort;
            }
            set
            {
                _broadcastPort = value;
            }
        }

        private bool Enabled
        {
            get
            {
                return _broadcastTimer.Enabled;
            }
            set
            {
                _broadcastTimer.Enabled = value;
            }
        }

        public int ListenerPort
        {
            get
            {
                // Bytes 5 and 6 hold the port high byte first. Example: 5000 is stored as 0x13,
                // 0x88.
                return ((_broadcastFrame[5] << 8) | _broadcastFrame[6]);
            }
            set
            {
                _broadcastFrame[5] = (byte) ((value >> 8) & 0xff);
                _broadcastFrame[6] = (byte) (value & 0xff);
            }
        }
    }


}
