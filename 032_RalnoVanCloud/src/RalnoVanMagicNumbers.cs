namespace RalnoVan.Cloud
{
    /// <summary>
    /// Numbers the cloud services share.
    /// </summary>
    public static class RalnoVanMagicNumbers
    {
        /// <summary>
        /// Clears the low nibble of a BSSID: the legacy alias file names an access point by its
        /// address with that nibble written as X (read as 0), which covers its virtual BSSIDs.
        /// </summary>
        public const long BSSIDMask = 0xFFFFFFFFFFF0;
    }
}
