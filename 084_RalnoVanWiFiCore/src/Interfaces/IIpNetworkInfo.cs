/*
 * Holds whether an address is dynamically assigned, plus a two-level string map of services.
 */
using System.Collections.Generic;

namespace RalnoVan.WiFi.Core.Interfaces
{
    public interface IIpNetworkInfo
    {
        bool ItsHasDynamicAddressFlag { get; set; }
        Dictionary<string, Dictionary<string, string>> ItsServices { get; set; }
    }
}
