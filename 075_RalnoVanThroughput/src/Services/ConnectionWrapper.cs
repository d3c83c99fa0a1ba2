/*
 * Wraps a ClientWebSocket so callers can connect, close and send with blocking calls and receive
 * data through events. OpenConnection must succeed before anything else works: it raises
 * OnConnectionOpened and then starts a background receive loop. That loop hands each received
 * chunk to OnMessageReceived until the socket leaves the Open state or the server sends a close
 * frame. Open, send and receive failures are logged and raised through OnConnectionError rather
 * than thrown, and the open and send calls also return false. ItsCurrentConnectionState reduces
 * the socket state to three values.
 */
using System;
using System.Diagnostics;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using RalnoVan.Throughput.Enums;

namespace RalnoVan.Throughput.Services
{
    /// <summary>
    /// Helper to wrap up websocket connection create/read/write
    /// </summary>
    internal class ConnectionWrapper
    {
        public delegate void ConnectionOpenedEventHandler();
        public delegate void ConnectionClosedEventHandler();
        public delegate void ConnectionErrorEventHandler(string errorMessage);
        public delegate void MessageReceivedEventHandler(byte[] data);

        public event ConnectionOpenedEventHandler OnConnectionOpened;
        public event ConnectionClosedEventHandler OnConnectionClosed;
        public event ConnectionErrorEventHandler OnConnectionError;
        public event MessageReceivedEventHandler OnMessageReceived;

        private readonly ClientWebSocket _socket;
        private readonly string _url;
        private readonly string _protocol;
        private CancellationTokenSource _cts;

        public ConnectionState ItsCurrentConnectionState
        {
            // A missing socket maps to WebSocketState.None, which the default branch turns into
            // Closed.
            get { return WrapSocketStateToConnectionState(_socket?.State ?? WebSocketState.None); }
        }

        public ConnectionWrapper(string url, string protocol)
        {
            _url = url;
            _protocol = protocol;
            _socket = new ClientWebSocket();
            // One token source is shared by connect, send and receive; no shown code cancels it.
            _cts = new CancellationTokenSource();

            // An empty or null protocol requests no sub-protocol. The options must be set here
            // because they cannot change once ConnectAsync has started.
            if (!string.IsNullOrEmpty(protocol))
            {
                _socket.Options.AddSubProtocol(protocol);
            }
        }

        public bool OpenConnection()
        {
            try
            {
                var connectionUri = new Uri(_url);
                // Wait blocks the caller until the handshake ends. A failure arrives wrapped in an
                // AggregateException and is caught below.
                _socket.ConnectAsync(connectionUri, _cts.Token).Wait();

                if (_socket.State == WebSocketState.Open)
                {
                    // Handlers run on the caller's thread before the receive loop starts, so they
                    // can send a first message before any data is read.
                    OnConnectionOpened?.Invoke();
                    StartReceiveLoop();
                    return true;
                }

                // A connect that finishes in a state other than Open returns false without raising
                // OnConnectionError.
                return false;
            }
            catch (Exception e)
            {
                Trace.TraceWarning("Unable to open connection: {0}", e.Message);
                OnConnectionError?.Invoke(e.Message);
                return false;
            }
        }

        public void CloseConnection()
        {
            // Closed and Aborted are skipped, so repeated calls do nothing; every other state
            // attempts the close handshake.
            if (_socket.State != WebSocketState.Closed && _socket.State != WebSocketState.Aborted)
            {
                try
                {
                    _socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "Closed by client", CancellationToken.None)
                        .Wait();
                    OnConnectionClosed?.Invoke();
                }
                catch (Exception e)
                {
                    // A failed close is only logged; neither OnConnectionClosed nor
                    // OnConnectionError is raised.
                    Trace.TraceWarning("Unable to close websocket connection {0}", e.Message);
                }
            }
        }

        public bool SendData(byte[] data)
        {
            try
            {
                // The whole array goes as one binary message, and the call blocks until it is
                // sent.
                _socket.SendAsync(new ArraySegment<byte>(data), WebSocketMessageType.Binary, true, _cts.Token).Wait();
                return true;
            }
            catch (Exception e)
            {
                Trace.TraceWarning("Unable to send data: {0}", e.Message);
                OnConnectionError?.Invoke(e.Message);
                return false;
            }
        }

        public async Task<bool> SendDataAsync(byte[] data)
        {
            try
            {
                await _socket.SendAsync(new ArraySegment<byte>(data), WebSocketMessageType.Binary, true, _cts.Token);
                return true;
            }
            catch (Exception e)
            {
                Trace.TraceWarning("Unable to send data: {0}", e.Message);
                OnConnectionError?.Invoke(e.Message);
                return false;
            }
        }

        private async void StartReceiveLoop()
        {
            // The buffer is reused, so a frame longer than 8192 bytes arrives as several chunks,
            // each raised as its own event.
            var buffer = new byte[8192];

            try
            {
                while (_socket.State == WebSocketState.Open)
                {
                    var result = await _socket.ReceiveAsync(new ArraySegment<byte>(buffer), _cts.Token);

                    // A close frame from the server gets a close reply, raises OnConnectionClosed
                    // and ends the loop.
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        await _socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "Closed by server",
                            CancellationToken.None);
                        OnConnectionClosed?.Invoke();
                        return;
                    }

                    if (result.MessageType == WebSocketMessageType.Binary ||
                        result.MessageType == WebSocketMessageType.Text)
                    {
                        // Each chunk is copied so handlers keep their data after the next receive
                        // overwrites the buffer.
                        var data = new byte[result.Count];
                        Array.Copy(buffer, data, result.Count);
                        OnMessageReceived?.Invoke(data);
                    }
                }
            }
            catch (Exception e)
            {
                // Any receive failure, including cancellation or an aborted socket, ends the loop.
                OnConnectionError?.Invoke(e.Message);
            }
        }

        private ConnectionState WrapSocketStateToConnectionState(WebSocketState state)
        {
            switch (state)
            {
                case WebSocketState.Open:
                    return ConnectionState.Open;
                case WebSocketState.Connecting:
                    return ConnectionState.Connecting;
                // CloseSent and any unlisted state, such as CloseReceived or None, report as
                // Closed.
                case WebSocketState.CloseSent:
                case WebSocketState.Closed:
                case WebSocketState.Aborted:
                    return ConnectionState.Closed;
                default:
                    return ConnectionState.Closed;
            }
        }
    }
}
