using RalnoVan.Utils;
using System.Net.Sockets;
using Ralnovan.WiSpy;

namespace RalnoVan.WiSpy
{
    /// <summary>
    /// Keeps one Server per connected client and starts it when the client first connects.
    /// </summary>
    public class ServerManager : Singleton<ServerManager>
    {
        ServerCollection _collection = new ServerCollection();

        public ServerManager() : base()
        {
        }

        /// <summary>
        /// Always returns null.
        /// </summary>
        public Server FindServer(TcpClient client)
        {
            Server server = null;

            return server;
        }

        public void OnNewClient(object sender, ClientConnectedEventArgs e)
        {
            // A client already known keeps its existing server, so repeated notifications do not
            // start a second one.
            Server server = _collection.Find(e.Client);
            if (server == null)
            {
                server = new Server(e.Client);
                server.Start();
                // Device info goes out right after Start, so the send thread already exists to
                // deliver it.
                server.SendDeviceInfo();
                _collection.Add(server);
            }
        }

        public void Close()
        {
            foreach (Server server in _collection)
            {
                server.Close();
            }
        }
    }
}
