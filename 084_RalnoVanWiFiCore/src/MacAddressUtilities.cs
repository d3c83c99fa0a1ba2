namespace RalnoVan.WiFi.Core
{
    /// <summary>
    /// The network group's name for the rule that two BSSID addresses belong to one access point.
    /// </summary>
    public static class MacAddressUtilities
    {
        /// <summary>
        /// Adjacent addresses or virtual variants of one base address (see MacAddressHelper).
        /// </summary>
        public static bool IsSameAccessPoint(ulong first, ulong second)
        {
            return MacAddressHelper.AreAdjacent(first, second) || MacAddressHelper.AreVirtualVariants(first, second);
        }
    }
}
