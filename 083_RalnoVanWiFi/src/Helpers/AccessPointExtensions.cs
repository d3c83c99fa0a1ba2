/*
 * Extension methods that read an access point's PHY type settings to derive its channel, alias,
 * center frequency, width and B/ERP flag, plus a display SSID. Only DeterminePrimaryChannel guards
 * against missing settings.
 */
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Extensions;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Helpers
{
    public static partial class AccessPointExtensions
    {
        /// <summary>
        /// Missing settings give channel 0. EHT settings report PrimaryChannel, and any other PHY
        /// type reports ChannelFarCenter.
        /// </summary>
        public static uint DeterminePrimaryChannel(this IAccessPoint accessPoint) =>
            accessPoint.PhyTypeSettings == null
                ? 0
                : accessPoint.PhyTypeSettings.IsEht()
                    ? accessPoint.PhyTypeSettings.PrimaryChannel
                    : accessPoint.PhyTypeSettings.ChannelFarCenter;

        public static string GetAlias(this IAccessPoint accessPoint)
        {
            var currentAlias = accessPoint.CurrentAlias;
            var originalAlias = accessPoint.PhyTypeSettings.OriginalAlias;
            // A null or empty current alias falls back to the original alias stored in the
            // settings.
            return !string.IsNullOrEmpty(currentAlias) ? currentAlias : originalAlias;
        }

        public static float CenterFrequency(this IAccessPoint accessPoint) => accessPoint.PhyTypeSettings.CenterFrequency;

        public static bool IsTypeB(this IAccessPoint accessPoint) =>
            accessPoint.PhyTypeSettings.Value == PhyTypeEnum.B || accessPoint.PhyTypeSettings.Value == PhyTypeEnum.Erp;

        public static float? ChannelWidth(this IAccessPoint accessPoint) => accessPoint.PhyTypeSettings.ChanWidth;

        /// <summary>
        /// When there is no raw SSID, the formatted MAC wrapped in angle brackets is used as the
        /// name.
        /// </summary>
        public static string CanonicalSsid(this IAccessPoint accessPoint) =>
            !string.IsNullOrEmpty(accessPoint.RawSsid) ? accessPoint.RawSsid : $"<{accessPoint.Mac.FormatMac()}>";
    }
}
