namespace RalnoVan.WiFi.Core.Enums
{
    /// <summary>
    /// Whether a client is associated with a BSSID (the client list's filters read it).
    /// </summary>
    public enum ClientAssociationState
    {
        Unassociated,
        Associated
    }
}
