/*
 * Accepts TCP connections on a port from a background thread and hands each accepted TcpClient to
 * subscribers of ClientConnected. Start spawns the thread that runs Listener. Listener opens a
 * TcpListener on all local addresses, posts an asynchronous accept, then waits on two events.
 * ListenerCallback completes each accept, raises the event, signals the new-client event and posts
 * the next accept. Stop signals the terminate event, the loop exits, and stopping the TcpListener
 * ends the pending accept, whose exceptions the callback ignores.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Ralnovan.WiSpy
{
    public class ClientListener
    {
        /// <summary>
        /// Milliseconds Stop waits for the listener thread to exit before it aborts the thread.
        /// </summary>
        private const int ThreadTimeout = 2000;

        public event EventHandler<ClientConnectedEventArgs> ClientConnected;

        // Listener
        private TcpListener _listener;

        // Thread and handles
        private Thread _listenerThread;
        /// <summary>
        /// Order matters: WaitAny returns 0 for _terminate and 1 for _newClientEvent, and Listener
        /// exits only on 0.
        /// </summary>
        private WaitHandle[] _waitHandles;
        private ManualResetEvent _terminate;
        /// <summary>
        /// Set by ListenerCallback after each accepted client; it only wakes the wait loop, which
        /// resets it again.
        /// </summary>
        private ManualResetEvent _newClientEvent;

        // Port listener is listening for connections on
        private int _port;       

        /// <summary>
        /// Class holds objects that need to be passed between callbacks.
        /// </summary>
        private class ListenerState
        {
        }

        /// <summary>
        /// Create a listener object listening on the given port.
        /// </summary>
        /// <param name="port"></param>
        public ClientListener(int port)
        {
            _port = port;
            _terminate = new ManualResetEvent(false);
            _newClientEvent = new ManualResetEvent(false);
            _waitHandles = new WaitHandle[] { _terminate, _newClientEvent };
        }

        /// <summary>
        /// Get the port listener is listening on.
        /// </summary>
        public int Port
        {
            get { return _port; }
            // _port is read only when the listener thread starts, so a new value applies from the
            // next Start.
            set { _port = value; }
        }
        
        /// <summary>
        /// Start listener thread.
        /// </summary>
        public void Start()
        {
            _listenerThread = new Thread(Listener);
            _listenerThread.IsBackground = true;
            _listenerThread.Start();
        }

        /// <summary>
        /// Terminate listener thread.
        /// </summary>
        public void Stop()
        {
            if (_listenerThread != null)
            {
                _terminate.Set();
                // If the thread has not finished within ThreadTimeout it is aborted and the
                // reference is dropped.
                if (!_listenerThread.Join(ThreadTimeout))
                {
                    _listenerThread.Abort();
                    _listenerThread = null;
                }
                // The reset lets a later Start begin with an unsignalled terminate event; without
                // it the next listener thread would leave its wait loop at once.
                _terminate.Reset();
            }
        }

        /// <summary>
        /// Listen for connections on a different thread.
        /// Uses WaitAny for terminate or new connection to avoid blocking calls
        /// </summary>
        private void Listener()
        {
            // A new TcpListener is built on every run, bound to the current _port on any local
            // address.
            _listener = new TcpListener(IPAddress.Any, _port);
            try
            {
                _listener.Start();
                // Variable to store state
                ListenerState state = new ListenerState();

                // Start listening for connections
                IAsyncResult ar = _listener.BeginAcceptTcpClient(new AsyncCallback(ListenerCallback), state);

                // Accepts complete on callbacks, so this loop only blocks until terminate is
                // signalled; a new-client signal is reset and waiting resumes.
                while (true)
                {
                    // wait for either exit or accept client event
                    int index = WaitHandle.WaitAny(_waitHandles);
                    if (index == 0) break;
                    _newClientEvent.Reset();
                }
            }
            catch (SocketException)
            {
                // Ignore exceptions
            }
            finally
            {
                // Stopping the listener completes the pending accept. EndAcceptTcpClient then
                // throws, or _listener is already null, and ListenerCallback ignores both cases.
                _listener.Stop();
                _listener = null;
            }
        }

        /// <summary>
        /// Callback for accepting Tcp connections.
        /// </summary>
        /// <param name="state"></param>
        private void ListenerCallback(IAsyncResult state)
        {
            try
            {
                TcpClient client;
                // Accept the client connection.
                client = _listener.EndAcceptTcpClient(state);
                // tell event handler we have a new connection
                OnNewClient(client);
                // The handler runs on the thread that completed the accept, before the loop is
                // signalled and before the next accept is posted, so a slow handler delays later
                // accepts.
                _newClientEvent.Set();

                // Listen for another connection
                IAsyncResult ar = _listener.BeginAcceptTcpClient(new AsyncCallback(ListenerCallback), state);
            }
            catch (NullReferenceException)
            {
                // Ignore exception
            }
            catch (ObjectDisposedException)
            {
                // Ignore exception
            }
            catch (SocketException)
            {
                // Connection failed before it was accepted; keep listening
                try
                {
                    // A failed connection still re-arms the accept so that listening continues,
                    // passing along the state object that came with the failed result.
                    _listener.BeginAcceptTcpClient(new AsyncCallback(ListenerCallback), state.AsyncState);
                }
                catch (NullReferenceException)
                {
                    // Ignore exception
                }
                catch (ObjectDisposedException)
                {
                    // Ignore exception
                }
                catch (SocketException)
                {
                    // Ignore exception
                }
            }
        }

        private void OnNewClient(TcpClient client)
        {
            // With no subscribers, nothing receives the accepted client.
            if (ClientConnected != null)
            {
                ClientConnected(this, new ClientConnectedEventArgs(client));
            }
        }
    }
}
