using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Services
{
    public static partial class HarmonyStateHelper
    {
        /// <summary>
        /// The access point's phy settings under the name the comparisons read them by.
        /// </summary>
        public static PhyTypeSettings GetPhySettings(this IAccessPoint accessPoint)
        {
            return accessPoint.ItsPhyTypeSettings;
        }
    }
}
