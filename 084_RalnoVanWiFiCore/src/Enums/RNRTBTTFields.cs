namespace RalnoVan.WiFi.Core.Enums
{
    public enum RNRTBTTFields
    {
        /// <summary>
        /// Later members count up from Offset in declared order, so inserting one shifts every
        /// value after it.
        /// </summary>
        Offset = 0, // first field with valid data
        Bssid,
        ShortSsid,
        BssParameters,
        PSD,
        MLD
    }
}
