using System;
using System.Net;
using System.Net.Sockets;
using System.Timers;

namespace RalnoVan.WiSpy
{
    /// <summary>
    /// Broadcasts a heartbeat message that allows network clients to find the WiSpyDBx
    /// plugged into this computer.
    /// </summary>
    public class NetworkBroadcast : IDisposable
    {
        /// <summary>
        /// Frame that will be broadcast to help clients find the server
        /// </summary>
        /// First four bytes are Dbx magic word
        /// Next is server protocol version
        /// Final 16-bit word is the listener port that the user wants to used
        byte[] _broadcastFrame = new byte[] { 0xde, 0xca, 0xfb, 0xad, 0x01, 0x00, 0x00 };

        #region PRIVATE MEMBERS

        /// <summary>
        /// Timer to control when heartbeat messages are broadcast
        /// </summary>        
        private System.Timers.Timer _broadcastTimer;

        /// <summary>
        /// Socket object used to broadcast heartbeat frame
        /// </summary>
        private Socket _broadcastSocket;

        /// <summary>
        /// Port number where clients can locate new servers
        /// </summary>
        private int _broadcastPort;

        #endregion

        /// <summary>
        /// Constructs a new network broadcast object that can send a heartbeat broadcast
        /// in order to advertise that a wispy device is available on the network.
        /// </summary>
        /// <param name="broadcastPort">UDP port to broadcast message on</param>
        /// <param name="listenPort">Port that clients can connect to</param>
        /// <param name="intervalMsec">Time between heartbeat broadcast messages</param>
        public NetworkBroadcast(int broadcastPort, int listenPort, int intervalMsec)
        {
            this.BroadcastPort = broadcastPort;
            this.ListenerPort = listenPort;
            // The timer is created stopped; nothing is sent until Connect enables it.
            _broadcastTimer = new System.Timers.Timer(intervalMsec);
            _broadcastTimer.AutoReset = true;
            _broadcastTimer.Elapsed += new ElapsedEventHandler(sendBroadcast);
        }
        /// <summary>
        /// Retrieves and sets the **interval** of the broadcast time in milliseconds.
        /// </summary>
        public int BroadcastInterval
        {
            get
            {
                return (int)_broadcastTimer.Interval;
            }
            set
            {
                _broadcastTimer.Interval = value;
            }
        }

        /// <summary>
        /// Retrieves or sets the listener **port** number for the broadcast.
        /// </summary>
        public int ListenerPort
        {
            get
            {
                // Port is held big-endian in the last two frame bytes, so 5000 (0x1388) is stored
                // as 0x13 then 0x88.
                return ((int)(_broadcastFrame[5]) << 8) + ((int)(_broadcastFrame[6]));
            }
            set
            {
                // Only the low 16 bits are kept; a value above 65535 wraps silently.
                _broadcastFrame[5] = (byte)((value >> 8) & 0xFF);
                _broadcastFrame[6] = (byte)(value & 0xFF);
            }
        }

        /// <summary>
        /// Retrieves or sets the broadcast **port** number for this message.
        /// </summary>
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

        /// <summary>
        /// Enables to the **broadcast** function
        /// </summary>
        public void Connect()
        {
            _broadcastSocket = new Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
            _broadcastSocket.EnableBroadcast = true;
            // Connecting a UDP socket only fixes the default destination, so Send needs no
            // address; the limited broadcast address reaches the local segment only.
            _broadcastSocket.Connect(new IPEndPoint(IPAddress.Broadcast, _broadcastPort));
            // Enable the timer last so the first tick never finds the socket unset.
            Enabled = true;
        }

        /// <summary>
        /// Disables **broadcast** of the heartbeat broadcast message
        /// </summary>
        public void Disconnect()
        {
            // Stop the timer before closing so a tick does not send on a closed socket; a tick
            // already running can still race this.
            Enabled = false;
            // Calling Disconnect without an earlier Connect throws here because the socket is
            // null.
            _broadcastSocket.Close();
            _broadcastSocket = null;
        }

        private bool Enabled
        {
            set
            {
                _broadcastTimer.Enabled = value;
            }
            get
            {
                return _broadcastTimer.Enabled;
            }
        }

        private void sendBroadcast(object source, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread at each timer tick, not on the caller's thread.
            if (_broadcastSocket.Connected)
                _broadcastSocket.Send(_broadcastFrame);
        }

        public void Dispose()
        {
            // Timer is stopped before the socket is torn down for the same reason as in
            // Disconnect.
            _broadcastTimer.Enabled = false;
            _broadcastTimer.Close();

            if (_broadcastSocket != null)
            {
                if (_broadcastSocket.Connected)
                    _broadcastSocket.Disconnect(true);
                _broadcastSocket.Close();
            }
        }
    }
}
