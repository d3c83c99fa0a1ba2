using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using RalnoVan.WiSpy;
using RalnoVan.WiSpy.Devices;

namespace Ralnovan.WiSpy
{
    /// <summary>
    /// Extends the <see cref="DeviceMonitor"/> object implementing a network monitor.
    /// </summary>
    public class NetworkMonitor : DeviceMonitor
    {
        private int _broadcastPort;
        private WaitHandle[] _eventHandles;
        private AutoResetEvent _terminateEvent;
        private AutoResetEvent _dataEvent;
        private Queue<ServerInfo> _networkData;
        private Thread _discoverThread;

        private ClientCollection _clientRegistry = new ClientCollection();

        /// <summary>
        /// Initialize a new instance of the <see cref="NetworkMonitor"/> object.
        /// </summary>
        /// <param name="manager">A Device manager.</param>
        /// <param name="broadcastPort">A valid network port.</param>
        public NetworkMonitor(IDeviceManager manager, int broadcastPort)
            : base(manager, new FilterPassthrough())
        {
            _broadcastPort = broadcastPort;
            _terminateEvent = new AutoResetEvent(false);
            _dataEvent = new AutoResetEvent(false);
            // The order matters: index 0 must be the terminate event, because DiscoverServers
            // treats WaitAny returning 0 as stop.
            _eventHandles = new WaitHandle[] { _terminateEvent, _dataEvent };
            _networkData = new Queue<ServerInfo>();
        }

        /// <summary>
        /// Network port used for network discovery messages.
        /// </summary>
        public int BroadcastPort
        {
            get { return _broadcastPort; }
            set { _broadcastPort = value; }
        }

        /// <summary>
        /// Start the monitor.
        /// </summary>
        public override void Start()
        {
            // Calling Start again while the thread is running does nothing.
            if (null == _discoverThread)
            {
                _discoverThread = new Thread(DiscoverServers);
                _discoverThread.Start();
            }
        }

        /// <summary>
        /// Stop the monitor.
        /// </summary>
        public override void Stop()
        {
            if (null != _discoverThread)
            {
                _terminateEvent.Set();

                // Waits up to 5000 ms for a clean exit before aborting the thread.
                if (false == _discoverThread.Join(5000))
                    _discoverThread.Abort();

                _discoverThread = null;
                // Clears the terminate signal so a later Start does not stop at once.
                _terminateEvent.Reset();
            }
        }

        /// <summary>
        /// Connect to a server.
        /// </summary>
        /// <param name="serverInfo">A IServerInfo object.</param>
        public void Connect(IServerInfo serverInfo)
        {
            Client client = new Client(serverInfo);
            client.Connect();
            RegisterClient(client);
            client.NewDevice += new EventHandler<NewDeviceEventArgs>(RegisterDevice);
            client.DisableDeviceReceived += new EventHandler<NetworkClientDisabledEventArgs>(UnregisterDevice);
            client.ShutdownReceived += new EventHandler<NetworkClientDisabledEventArgs>(ClientClosed);
            client.Start();
        }

        /// <summary>
        /// A client is added only once; repeat calls do nothing.
        /// </summary>
        public void RegisterClient(Client client)
        {
            if (false == _clientRegistry.Contains(client))
                _clientRegistry.Add(client);
        }

        public void UnregisterClient(Client client)
        {
            // Devices are removed from the manager before their server. The client is stopped only
            // if it was still in the registry, so a second call does not stop it again.
            foreach (NetWiSpy device in client.DeviceCollection)
                Manager.UnregisterDevice(device);

            Manager.UnregisterServer(client.Server);

            if (_clientRegistry.Remove(client))
                client.Stop();
        }

        private void ClientClosed(object sender, NetworkClientDisabledEventArgs e)
        {
            Client client = sender as Client;

            if (null != client)
                UnregisterClient(client);
        }

        private void RegisterDevice(object sender, NewDeviceEventArgs e)
        {
            Device device = DeviceFactory.CreateNetworkDevice(e.Name, e.Settings, 
                e.Id, e.Capabilities, e.AmpOffset, e.AmpRes);
            Client client = sender as Client;

            if (null != client)
            {
                if (client.RegisterDevice((NetWiSpy)device))
                    Manager.RegisterDevice(device);
            }
        }

        private void UnregisterDevice(object sender, NetworkClientDisabledEventArgs e)
        {
            Manager.UnregisterDevice(e.Device);
        }

        /// <summary>
        /// Runs on the discovery thread until the terminate event is set. A SocketException, such
        /// as the port already being bound, ends discovery without a message. Closing the socket in
        /// finally makes the pending receive callback throw, and that callback swallows the
        /// exception.
        /// </summary>
        private void DiscoverServers()
        {
            UdpClient client = null;

            try
            {
                client = new UdpClient(_broadcastPort);
                UdpState state = new UdpState(client, new IPEndPoint(IPAddress.Any, 0));
                IAsyncResult result = client.BeginReceive(new AsyncCallback(ReceiveCallback), state);
                _networkData.Clear();

                while (true)
                {
                    int value = WaitHandle.WaitAny(_eventHandles);

                    /* stop thread signaled, close sockets and terminate thread */
                    if (0 == value)
                    {
                        UnregisterClients();
                        break;
                    }

                    /* data available, dequeue data and process messages */
                    ServerInfo[] servers = DequeData();
                    // The data event may have been set for data already taken in an earlier pass,
                    // so servers can be an empty array.
                    RegisterServers(servers);
                }
            }
            catch (SocketException)
            {
            }
            finally
            {
                if (null != client)
                    client.Close();
            }
        }

        private void RegisterServers(ServerInfo[] servers)
        {
            if (null == servers)
                return;

            IDeviceManager dm = Manager;

            foreach (ServerInfo si in servers)
            {
                try { dm.RegisterServer(si); }
                catch (ApplicationException) { } // already registered
            }
        }

        private void UnregisterClients()
        {
            // Terminates because UnregisterClient always removes the client at index 0 from the
            // registry.
            while (_clientRegistry.Count > 0)
            {
                UnregisterClient(_clientRegistry[0]);
            }
        }

        #region Helper Class and Methods

        /// <summary>
        /// Implements a state helper class for the Udp receive callback.
        /// </summary>
        private class UdpState
        {
            private UdpClient _client;
            /// <summary>
            /// Get the associated <see cref="UdpClient"/>.
            /// </summary>
            public UdpClient Client
            {
                get { return _client; }
            }

            private IPEndPoint _endPoint;
            /// <summary>
            /// Get <see cref="IPEndPoint"/> of the server sending data to this client.
            /// </summary>
            public IPEndPoint EndPoint
            {
                get { return _endPoint; }
            }

            /// <summary>
            /// Initialize a new instance of the <see cref="UdpState"/> class.
            /// </summary>
            /// <param name="client">A UdpClient.</param>
            /// <param name="endPoint">A <see cref="IPEndPoint"/> instance.</param>
            public UdpState(UdpClient client, IPEndPoint endPoint)
            {
                _client = client;
                _endPoint = endPoint;
            }
        }

        /// <summary>
        /// Process UDP broadcast messages.
        /// </summary>
        /// <param name="result">An async result.</param>
        private void ReceiveCallback(IAsyncResult result)
        {
            // Runs on a pool thread for each datagram. The same state object is reused to re-arm
            // the receive, so exactly one receive is pending at a time.
            UdpClient client = ((UdpState)(result.AsyncState)).Client;
            IPEndPoint endPoint = ((UdpState)(result.AsyncState)).EndPoint;

            try
            {
                // process it and then end the async read again
                byte[] buffer = client.EndReceive(result, ref endPoint);

                // Invalid datagrams are dropped, but listening continues.
                if (IsValid(buffer))
                {
                    ServerInfo info = ParseMessage(buffer, endPoint);
                    EnqueData(info);
                }

                IAsyncResult async = client.BeginReceive(new AsyncCallback(ReceiveCallback), (UdpState)(result.AsyncState));
            }
            catch { } // a successfull Close() call will cause an invalid operation exception
        }

        /// <summary>
        /// Determine if a UDP message is valid.
        /// </summary>
        /// <param name="message">A byte array containing a UDP message.</param>
        /// <returns>True if the message is valid, otherwise False.</returns>
        private bool IsValid(byte[] message)
        {
            // A message needs at least 7 bytes: a fixed 4-byte signature, a protocol version byte
            // that must be 1, and a 2-byte port.
            bool valid = ((null != message) && (message.Length >= 7) &&
                (222 == message[0]) && (202 == message[1]) && (251 == message[2]) &&
                (173 == message[3]) && (1 == message[4]));

            return valid;
        }

        /// <summary>
        /// Parses the UDP message into a <see cref="ServerInfo"/> object.
        /// </summary>
        /// <param name="message">A UDP message.</param>
        /// <param name="endPoint">A <see cref="IPEndPoint"/>.</param>
        /// <returns>A <see cref="ServerInfo"/> object.</returns>
        private ServerInfo ParseMessage(byte[] message, IPEndPoint endPoint)
        {
            ServerInfo info = new ServerInfo();
            info.Timestamp = DateTime.Now;

            info.ProtocolVersion = message[4];
            // The port is big-endian; for example, bytes 0x1F and 0x90 give (0x1F << 8) | 0x90 =
            // 8080. The address comes from the sender, not from the message.
            info.Port = (message[5] << 8) | message[6];
            info.Address = endPoint.Address;

            return info;
        }

        /// <summary>
        /// Data received from the Udp broadcast.
        /// </summary>
        /// <param name="info">A ServerInfo object with a valid broadcast message.</param>
        /// <remarks>This method acts as a producer of events.</remarks>
        private void EnqueData(ServerInfo info)
        {
            lock (_networkData)
            {
                _networkData.Enqueue(info);
                _dataEvent.Set();
            }
        }

        /// <summary>
        /// Retrieves data from the queue.
        /// </summary>
        /// <returns>An array containing broadcast messages.</returns>
        private ServerInfo[] DequeData()
        {
            ServerInfo[] servers;

            lock (_networkData)
            {
                // Reset, copy and clear all run under the same lock that EnqueData holds while it
                // enqueues and sets. A set for data not taken here can therefore never be cleared.
                _dataEvent.Reset();
                servers = _networkData.ToArray();
                _networkData.Clear();

                return servers;
            }
        }

        #endregion

    }
}
