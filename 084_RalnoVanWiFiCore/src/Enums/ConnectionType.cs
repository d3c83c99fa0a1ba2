namespace RalnoVan.WiFi.Core.Enums
{
    /// <summary>
    /// How a BSSID's data reached the collections: over the air (WLan) or from the wired side.
    /// </summary>
    public enum ConnectionType
    {
        WLan,
        Lan
    }
}
