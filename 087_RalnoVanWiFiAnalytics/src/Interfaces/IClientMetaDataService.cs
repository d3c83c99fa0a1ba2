using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.WiFiAnalytics.Interfaces
{
    /// <summary>
    /// Keeps what the user and the program know about clients (alias, make, device, OS) by address.
    /// </summary>
    public interface IClientMetaDataService
    {
        void AddOrUpdateMetaData(ClientMetaData newMetaData);
        ClientMetaData GetMetaData(IMacAddress macAddress);
    }
}
