using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// The names the converters read the Wi-Fi model by, over what it holds.
    /// </summary>
    internal static class ConverterNames
    {
        extension(WiFiEvents wifiEvent)
        {
            /// <summary>
            /// The severity the model gives an event (BaseWiFiEventMetaData): a missing access point
            /// or network is critical, a BSSID's wider channel network-severe, any other event
            /// informational.
            /// </summary>
            public WiFiEventSeverity GetSeverity()
            {
                switch (wifiEvent)
                {
                    case WiFiEvents.BssidChannelWidthHigherEvent:
                        return WiFiEventSeverity.NetworkSevere;
                    case WiFiEvents.BssidMissingEvent:
                    case WiFiEvents.EssidMissingEvent:
                        return WiFiEventSeverity.Critical;
                    default:
                        return WiFiEventSeverity.Informational;
                }
            }
        }
    }
}
