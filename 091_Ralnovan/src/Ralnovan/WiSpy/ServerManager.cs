/*
 * Keeps one Server per connected client. OnNewClient takes a client-connected notification and
 * creates, starts and records a server for each client not seen before. Close closes every
 * recorded server.
 */
using System.Net.Sockets;
using Ralnovan.WiSpy.Devices;
using RalnoVan.Utils;

namespace Ralnovan.WiSpy
{
    public class ServerManager : Singleton<ServerManager>
    {
        private ServerCollection _collection = new ServerCollection();

        public ServerManager()
        {
        }

        public Server FindServer(TcpClient client)
        {
            Server server = null;
            return server;
        }

        public void OnNewClient(object sender, ClientConnectedEventArgs e)
        {
            Server server = _collection.Find(e.Client);

            // A client already found in the collection is ignored, so a repeated notification does
            // not start a second server.
            if (null == server)
            {
                server = new Server(e.Client);
                server.Start();
                // Device info goes out only after Start. The server is recorded only if both calls
                // return without throwing.
                server.SendDeviceInfo();
                _collection.Add(server);
            }
        }

        #region Operation Methods

        public void Close()
        {
            foreach (Server server in _collection)
                server.Close();
        }

        #endregion
    }
}
