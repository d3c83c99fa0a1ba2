namespace RalnoVan.WiFi.Core.Enums
{
    /// <summary>
    /// Unknown is 0 and so is the default value of this type.
    /// </summary>
    public enum WiFiConnectionState
    {
        Unknown,                        // no connection state available
        Connected,                      // initial connection to AP
        Disconnected,                   // disconnected from AP
        ConnectionFailed,               // a connection failed
        Roamed,
    }

    /// <summary>
    /// NotConnectedToAdapter is 0, so an unset status reads as no adapter.
    /// </summary>
    public enum WiFiConnectionStatus
    {
        NotConnectedToAdapter,
        AdapterNotConnectedToAp,    // connected to an adapter but the adapter is not connected to an AP
        Ok,
        Error,                      // connection not ok for some other reason
    }
}
