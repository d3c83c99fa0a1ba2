using System.Linq;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Helpers
{
    public static class NetworkDataGroupExtensions
    {
        /// <summary>
        /// True when any member reports the band (its PhyTypeSettings.ChannelBand, set by the
        /// scanner from the centre frequency), so a group spanning several bands is in each of them.
        /// </summary>
        public static bool IsInChannelBand(this INetworkDataGroup group, ChannelBand band) =>
            group.ItsMembers.Any(accessPoint => accessPoint.ItsPhyTypeSettings != null && accessPoint.ItsPhyTypeSettings.ChannelBand == band);
    }
}
