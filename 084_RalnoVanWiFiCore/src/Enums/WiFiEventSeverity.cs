namespace RalnoVan.WiFi.Core.Enums
{
    /// <summary>
    /// Declared from least to most severe, so comparing values ranks severity as long as this order
    /// is kept.
    /// </summary>
    public enum WiFiEventSeverity
    {
        Unknown,
        Informational,
        Warning,
        Critical,

        // The network events' (a BSSID's channel grown wider) severity, after the others
        NetworkSevere,
    }
}
