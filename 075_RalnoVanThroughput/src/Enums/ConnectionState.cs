namespace RalnoVan.Throughput.Enums
{
    /// <summary>
    /// Lifecycle of one websocket connection; values follow the usual websocket ready states.
    /// </summary>
    internal enum ConnectionState
    {
        Open = 0,       // The connection is ready to send and receive data.
        Connecting = 1, // The connection is not yet open.
        Closing = 2,    // The connection is in the process of closing.
        Closed = 3      // The connection is closed or couldn't be opened.
    }
}
