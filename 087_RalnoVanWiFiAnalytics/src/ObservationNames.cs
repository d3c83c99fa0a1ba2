using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFiAnalytics.Enums;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.WiFiAnalytics
{
    /// <summary>
    /// The names the observation service keys a dismissed or deleted observation by.
    /// </summary>
    public static class ObservationNames
    {
        extension(Observation observation)
        {
            public ObservationType Type => observation.ItsType;

            public ChannelBand ChannelBand => observation.ItsChannelBand;

            public string ContextId => observation.ItsContextId;
        }
    }
}
