using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFiAnalytics.Services
{
    /// <summary>
    /// Makes MAC addresses for frames the program writes itself.
    /// </summary>
    public static class MacAddressFactory
    {
        /// <summary>
        /// A new, all-zero address.
        /// </summary>
        public static IMacAddress NewMacAddress()
        {
            return new MacAddress(new byte[6]);
        }
    }
}
