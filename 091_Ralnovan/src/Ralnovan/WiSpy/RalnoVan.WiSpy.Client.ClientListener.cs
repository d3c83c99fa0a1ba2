/*
 * Accepts TCP connections on a port and announces each one through the ClientConnected event.
 * Start runs Listener on a background thread, which opens a TcpListener on every local address,
 * queues an asynchronous accept and then blocks on two events. Each completed accept lands in
 * ListenerCallback, which raises the event, signals the thread and queues the next accept, so
 * accepts form a chain. Stop sets the terminate event, and Listener then stops and clears the
 * TcpListener, which ends the chain.
 */
namespace RalnoVan.WiSpy
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;
    using Ralnovan.WiSpy;

    public class ClientListener
    {
        public event EventHandler<ClientConnectedEventArgs> ClientConnected;
        private TcpListener _listener;
        private Thread _listenerThread;
        private WaitHandle[] _waitHandles;
        private int _port;
        private ManualResetEvent _terminate;
        private ManualResetEvent _newClientEvent;
        /// <summary>
        /// 0x7d0 is 2000: the number of milliseconds Stop waits for the listener thread before
        /// aborting it.
        /// </summary>
        private const int ThreadTimeout = 0x7d0;

        public ClientListener(int port)
        {
            this._port = port;
            this._terminate = new ManualResetEvent(false);
            this._newClientEvent = new ManualResetEvent(false);
            this._waitHandles = new WaitHandle[] { this._terminate, this._newClientEvent };
        }

        private void Listener()
        {
            // The port is read only here, so a change to Port takes effect on the next Start.
            this._listener = new TcpListener(IPAddress.Any, this._port);
            try
            {
                this._listener.Start();
                ListenerState state = new ListenerState();
                this._listener.BeginAcceptTcpClient(new AsyncCallback(this.ListenerCallback), state);
                while (true)
                {
                    // Index 0 is _terminate because of the array order set in the constructor. A
                    // signal at index 1 only wakes the loop, and the reset below makes the next
                    // wait block again.
                    int index = WaitHandle.WaitAny(this._waitHandles);
                    if (index == 0)
                    {
                        break;
                    }
                    this._newClientEvent.Reset();
                }
            }
            catch (SocketException)
            {
            }
            finally
            {
                // Stopping the listener completes any pending accept. Its callback then finds a
                // disposed or null listener and returns without queuing another accept.
                this._listener.Stop();
                this._listener = null;
            }
        }

        private void ListenerCallback(IAsyncResult state)
        {
            try
            {
                TcpClient client = this._listener.EndAcceptTcpClient(state);
                // The handler runs on the callback's thread, and the next accept is queued only
                // after it returns, so a slow handler delays later connections.
                this.OnNewClient(client);
                this._newClientEvent.Set();
                this._listener.BeginAcceptTcpClient(new AsyncCallback(this.ListenerCallback), state);
            }
            catch (NullReferenceException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (SocketException)
            {
                // The connection failed before it was accepted; listening goes on.
                try
                {
                    this._listener.BeginAcceptTcpClient(new AsyncCallback(this.ListenerCallback), state.AsyncState);
                }
                catch (NullReferenceException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
                catch (SocketException)
                {
                }
            }
        }

        private void OnNewClient(TcpClient client)
        {
            if (this.ClientConnected != null)
            {
                this.ClientConnected(this, new ClientConnectedEventArgs(client));
            }
        }

        public void Start()
        {
            this._listenerThread = new Thread(new ThreadStart(this.Listener));
            this._listenerThread.IsBackground = true;
            this._listenerThread.Start();
        }

        public void Stop()
        {
            if (this._listenerThread != null)
            {
                this._terminate.Set();
                // If the thread exits in time, the reference is kept. Otherwise the thread is
                // aborted and the reference cleared. _terminate is then reset so that the loop of
                // a later Start does not end at once.
                if (!this._listenerThread.Join(ThreadTimeout))
                {
                    this._listenerThread.Abort();
                    this._listenerThread = null;
                }
                this._terminate.Reset();
            }
        }


        public int Port
        {
            get
            {
                return this._port;
            }
            set
            {
                this._port = value;
            }
        }

        private class ListenerState
        {
            public ListenerState()
            {
            }
        }
    }
}
