/*
 * Extensions that answer questions about a radio group by delegating to its first access point. An
 * empty group yields null for the float queries and false for the boolean checks.
 */
using System.Linq;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Extensions;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Helpers
{
    public static class RadioGroupExtensions
    {
        public static float? CenterFrequency(this RadioGroup dataGroup)
        {
            var accessPoint = dataGroup.AccessPoints.FirstOrDefault();
            return accessPoint?.CenterFrequency();
        }

        public static bool IsInValidRange(this RadioGroup group, ChannelBand channelBand)
        {
            var accessPoint = group.AccessPoints.FirstOrDefault();
            // Only the first access point's band is compared, and the other members are not
            // inspected.
            return accessPoint != null && accessPoint.ItsPhyTypeSettings.ChannelBand == channelBand;
        }

        public static float? ChannelWidth(this RadioGroup group)
        {
            var accessPoint = group.AccessPoints.FirstOrDefault();
            return accessPoint?.ChannelWidth();
        }

        public static bool IsTypeB(this RadioGroup group)
        {
            var accessPoint = group.AccessPoints.FirstOrDefault();
            return accessPoint != null && accessPoint.IsTypeB();
        }
    }
}
