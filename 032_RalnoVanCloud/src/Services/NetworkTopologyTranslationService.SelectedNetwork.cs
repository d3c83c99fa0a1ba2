using System.Collections.Generic;

namespace RalnoVan.Cloud.Services
{
    public partial class NetworkTopologyTranslationService
    {
        /// <summary>
        /// Starts the topology from the one chosen network, as from a list of it alone.
        /// </summary>
        public void InitializeWithSelectedNetwork(string ssid)
        {
            InitializeWithNetworkList(new List<string> { ssid });
        }
    }
}
