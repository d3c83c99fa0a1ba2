/*
 * Builds a row of icon-font glyphs for the Wi-Fi event flags set in the bound value. Each flag is
 * tested on its own, and its glyph is appended in the order of the checks. Several events
 * therefore give several glyphs side by side, and a value with no matching flag gives an empty
 * string. WiFiEventsToStringConverter produces text labels for the same flags.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    [ValueConversion(typeof(double), typeof (string))]
    public class WiFiEventsToIconStringConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string strReturn = string.Empty;

            // Null and DependencyProperty.UnsetValue skip every check and return the empty string.
            if (value != null && value != DependencyProperty.UnsetValue)
            {
                // Unboxing needs a WiFiEvents value or one of its underlying integer type; other
                // types throw.
                WiFiEvents events = (WiFiEvents) value;
                // Each test masks with the flag and compares the result to it, so a flag made of
                // several bits matches only when all of them are set.
                if ((events & WiFiEvents.Associated) == WiFiEvents.Associated)
                    strReturn += "\uE908";
                if ((events & WiFiEvents.Reassociated) == WiFiEvents.Reassociated)
                    strReturn += "\uE908 ";
                // Roamed and AssumedRoam share a glyph, so a value with both shows it twice.
                if ((events & WiFiEvents.Roamed) == WiFiEvents.Roamed)
                    strReturn += "\uE985"; // Roaming Icon

                if ((events & WiFiEvents.AssumedRoam) == WiFiEvents.AssumedRoam)
                    strReturn += "\uE985"; // Roaming Icon

                if ((events & WiFiEvents.BeamformingReport) == WiFiEvents.BeamformingReport)
                    strReturn += "\uE91A"; // Admin Icon

                if ((events & WiFiEvents.PowerReport) == WiFiEvents.PowerReport)
                    strReturn += "\uE94D"; // Log Icon

                // This glyph is reused for five more success flags below, so a value carrying all
                // six shows it six times.
                if ((events & WiFiEvents.SecurityHandshake) == WiFiEvents.SecurityHandshake)
                    strReturn += "\uE986"; // Wifi Strength Icon

                if ((events & WiFiEvents.ClientDiscovered) == WiFiEvents.ClientDiscovered)
                    strReturn += "\uE93F"; // Chat Empty Icon

                // Disassociated is checked before NeighborReport here, which decides where their
                // glyphs fall in the row.
                if ((events & WiFiEvents.Disassociated) == WiFiEvents.Disassociated)
                    strReturn += "\uE981"; // Sitemap Icon

                if ((events & WiFiEvents.NeighborReport) == WiFiEvents.NeighborReport)
                    strReturn += "\uE984"; // Unlocked Icon

                // ProbeRequest and WildcardProbeRequest also share one glyph.
                if ((events & WiFiEvents.ProbeRequest) == WiFiEvents.ProbeRequest)
                    strReturn += "\uE987"; // Wifi Full Icon

                if ((events & WiFiEvents.WildcardProbeRequest) == WiFiEvents.WildcardProbeRequest)
                    strReturn += "\uE987"; // Wifi Full Icon

                if ((events & WiFiEvents.SuccessfulWpaEnterprise) == WiFiEvents.SuccessfulWpaEnterprise)
                    strReturn += "\uE986"; // Wifi Strength Icon

                // FailedWpaEnterprise and FailedConnection both map to this glyph.
                if ((events & WiFiEvents.FailedWpaEnterprise) == WiFiEvents.FailedWpaEnterprise)
                    strReturn += "\uE98D"; // Times Circle Icon

                if ((events & WiFiEvents.SuccessfulWpa) == WiFiEvents.SuccessfulWpa)
                    strReturn += "\uE986"; // Wifi Strength Icon

                if ((events & WiFiEvents.AssumedSucessfulWPA) == WiFiEvents.AssumedSucessfulWPA)
                    strReturn += "\uE986"; // Wifi Strength Icon

                if ((events & WiFiEvents.FailedConnection) == WiFiEvents.FailedConnection)
                    strReturn += "\uE98D"; // Times Circle Icon

                if ((events & WiFiEvents.InadequateSignalStrength) == WiFiEvents.InadequateSignalStrength)
                    strReturn += "\uE93B"; // Signal Policy Icon

                if ((events & WiFiEvents.HighOtaRetransmission) == WiFiEvents.HighOtaRetransmission)
                    strReturn += "\uE977"; // Funnel Dollar Icon

                if ((events & WiFiEvents.ExcessiveRetries) == WiFiEvents.ExcessiveRetries)
                    strReturn += "\uE946"; // Ethernet

                if ((events & WiFiEvents.HighChannelOverlap) == WiFiEvents.HighChannelOverlap)
                    strReturn += "\uE929"; // Share Nodes Icon

                if ((events & WiFiEvents.HighRoamToTwoPointFour) == WiFiEvents.HighRoamToTwoPointFour)
                    strReturn += "\uE902"; // Fast Forward Icon

                if ((events & WiFiEvents.SuccessfulConnection) == WiFiEvents.SuccessfulConnection)
                    strReturn += "\uE986"; // Wifi Strength Icon

                if ((events & WiFiEvents.AssumedSuccessfulConnection) == WiFiEvents.AssumedSuccessfulConnection)
                    strReturn += "\uE986"; // Wifi Strength Icon
            }

            // The glyphs are joined with no separators, and they show as icons only if the
            // target's font supplies these private-use characters.
            return strReturn;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion // Implementation of IValueConverter
    }
}
