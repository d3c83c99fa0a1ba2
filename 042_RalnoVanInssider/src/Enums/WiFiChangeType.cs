namespace RalnoVan.Inssider.Enums
{
    /// <summary>
    /// What a Wi-Fi event changed, as the view-state event filter (TonicViewStateWiFiEventsProvider) tells them
    /// apart: a device first heard, a client's association, a count, or a device's details.
    /// </summary>
    public enum WiFiChangeType
    {
        FoundNew,
        ChangeAssociation,
        Count,
        Device
    }
}
