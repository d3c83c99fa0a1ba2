using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Helper
{
    public static class AccessPointExtensions
    {
        /// <summary>
        /// The alias the user gave the access point, or null when it has none.
        /// </summary>
        public static string FetchAlias(this IAccessPoint accessPoint)
        {
            return accessPoint.ItsAlias;
        }
    }
}
