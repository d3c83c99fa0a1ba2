using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.WiFiAnalytics.Models
{
    /// <summary>
    /// The client details view's capability flags, read from what the client announces
    /// (084 DeviceCapabilityNames).
    /// </summary>
    public static partial class ClientDetailsHelper
    {
        public static bool IsBssTransitionCapable(IClientDetails client) => client.SupportsBssTransition();

        public static bool IsNeighborReportCapable(IClientDetails client) => client.SupportsNeighborReport();

        public static bool IsFastRoamCapable(IClientDetails client) => client.SupportsFastRoaming();

        public static bool IsProtectedManagementFramesCapable(IClientDetails client) => client.SupportsProtectedManagementFrames();
    }
}
