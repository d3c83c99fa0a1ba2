namespace RalnoVan.DeviceClassification
{
    /// <summary>
    /// Contains categories for non-spectrum-analysis devices
    /// </summary>
    public enum ClassifierSignatureCategory
    {
        /// <summary>
        /// Other is the fallback category for signatures matching none of the named kinds.
        /// </summary>
        Audio,
        HID,
        Video,
        WiFi,
        Other
    }
}
