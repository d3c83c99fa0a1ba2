namespace RalnoVan.WiFi.Core
{
    /// <summary>
    /// Rules for telling that two BSSID addresses (as 48-bit numbers) belong to one access point.
    /// </summary>
    public static class MacAddressHelper
    {
        private const ulong LocallyAdministeredBit = 0x020000000000UL;
        private const ulong LowNibbleMask = 0xFUL;

        /// <summary>
        /// Adjacent addresses differ by one in their numeric value, as the BSSIDs an access point
        /// hands out one after another for its bands or networks.
        /// </summary>
        public static bool AreAdjacent(ulong first, ulong second)
        {
            return first == second + 1 || second == first + 1;
        }

        /// <summary>
        /// Virtual variants differ only in the locally administered bit of the first octet and in
        /// the low nibble of the last octet, as the virtual BSSIDs an access point derives from its
        /// base address. Equal addresses are not variants of each other.
        /// </summary>
        public static bool AreVirtualVariants(ulong first, ulong second)
        {
            if (first == second)
            {
                return false;
            }
            ulong mask = ~(LocallyAdministeredBit | LowNibbleMask) & 0xFFFFFFFFFFFFUL;
            return (first & mask) == (second & mask);
        }
    }
}
