/*
 * Renders the Wi-Fi event flags in a value as readable text, one label per set flag, for display
 * through bindings. Convert only delegates to the static ConvertToString, which other code can
 * call without a binding to get the same text. Labels follow the order of the checks rather than
 * the numeric order of the flags. A null or unset value, or one with no matching flag, yields an
 * empty string.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    [ValueConversion(typeof(double), typeof (string))]
    public class WiFiEventsToStringConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        /// <summary>
        /// Culture, target type and parameter are ignored, so the output is always the same English
        /// text whatever ConverterParameter or culture the binding supplies.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertToString(value);
        }

        /// <summary>
        /// For Roamed | ProbeRequest this returns "Roamed\nProbe Request"; for a value with no
        /// flags set it returns an empty string.
        /// </summary>
        public static string ConvertToString(object value)
        {
            string strReturn = string.Empty;

            if (value != null && value != DependencyProperty.UnsetValue)
            {
                // The cast unboxes, so a boxed value of an unrelated type throws rather than
                // returning empty.
                WiFiEvents events = (WiFiEvents) value;
                // Associated is tested first, so no separator is needed before it.
                if ((events & WiFiEvents.Associated) == WiFiEvents.Associated)
                    strReturn += "Associated";
                if ((events & WiFiEvents.Reassociated) == WiFiEvents.Reassociated)
                    strReturn += "Reassociated";
                // From here on, each label is preceded by a newline only when text already exists.
                // Labels therefore sit one per line with no leading or trailing break, e.g.
                // Associated | Roamed gives "Associated\nRoamed".
                if ((events & WiFiEvents.Roamed) == WiFiEvents.Roamed)
                {
                    if (!String.IsNullOrEmpty(strReturn)) strReturn += "\n";
                    strReturn += "Roamed";
                }
                if ((events & WiFiEvents.AssumedRoam) == WiFiEvents.AssumedRoam)
                {
                    if (!String.IsNullOrEmpty(strReturn)) strReturn += "\n";
                    strReturn += "Assumed Roam";
                }
                if ((events & WiFiEvents.BeamformingReport) == WiFiEvents.BeamformingReport)
                {
                    if (!String.IsNullOrEmpty(strReturn)) strReturn += "\n";
                    strReturn += "Beamforming Report";
                }
                if ((events & WiFiEvents.PowerReport) == WiFiEvents.PowerReport)
                {
                    if (!String.IsNullOrEmpty(strReturn)) strReturn += "\n";
                    strReturn += "Power Report";
                }
                if ((events & WiFiEvents.SecurityHandshake) == WiFiEvents.SecurityHandshake)
                {
                    if (!String.IsNullOrEmpty(strReturn)) strReturn += "\n";
                    strReturn += "Security Handshake";
                }
                if ((events & WiFiEvents.ClientDiscovered) == WiFiEvents.ClientDiscovered)
                {
                    if (!String.IsNullOrEmpty(strReturn)) strReturn += "\n";
                    strReturn += "Client Discovered";
                }
                if ((events & WiFiEvents.NeighborReport) == WiFiEvents.NeighborReport)
                {
                    if (!String.IsNullOrEmpty(strReturn)) strReturn += "\n";
                    strReturn += "Neighbor Report";
                }
                // Here NeighborReport comes before Disassociated, while the icon converter tests
                // them the other way round.
                if ((events & WiFiEvents.Disassociated) == WiFiEvents.Disassociated)
                {
                    if (!String.IsNullOrEmpty(strReturn)) strReturn += "\n";
                    strReturn += "Disassociated";
                }
                // ProbeRequest and WildcardProbeRequest are separate flags, so a value with both
                // lists two lines.
                if ((events & WiFiEvents.ProbeRequest) == WiFiEvents.ProbeRequest)
                {
                    if (!String.IsNullOrEmpty(strReturn)) strReturn += "\n";
                    strReturn += "Probe Request";
                }
                if ((events & WiFiEvents.WildcardProbeRequest) == WiFiEvents.WildcardProbeRequest)
                {
                    if (!String.IsNullOrEmpty(strReturn)) strReturn += "\n";
                    strReturn += "Wildcard Probe Request";
                }
                // The WPA flags are labelled "WPA2/3" rather than with their flag names.
                if ((events & WiFiEvents.SuccessfulWpaEnterprise) == WiFiEvents.SuccessfulWpaEnterprise)
                {
                    if (!String.IsNullOrEmpty(strReturn)) strReturn += "\n";
                    strReturn += "Successful WPA2/3 Enterprise";
                }
                if ((events & WiFiEvents.FailedWpaEnterprise) == WiFiEvents.FailedWpaEnterprise)
                {
                    if (!String.IsNullOrEmpty(strReturn)) strReturn += "\n";
                    strReturn += "Failed WPA2/3 Enterprise";
                }
                if ((events & WiFiEvents.SuccessfulWpa) == WiFiEvents.SuccessfulWpa)
                {
                    if (!String.IsNullOrEmpty(strReturn)) strReturn += "\n";
                    strReturn += "Successful WPA2/3";
                }
                if ((events & WiFiEvents.AssumedSucessfulWPA) == WiFiEvents.AssumedSucessfulWPA)
                {
                    if (!String.IsNullOrEmpty(strReturn)) strReturn += "\n";
                    strReturn += "Assumed Successful WPA2/3";
                }
                // FailedConnection is tested after the WPA outcomes, so its line follows any WPA
                // line for the same value.
                if ((events & WiFiEvents.FailedConnection) == WiFiEvents.FailedConnection)
                {
                    if (!String.IsNullOrEmpty(strReturn)) strReturn += "\n";
                    strReturn += "Failed Connection";
                }
                if ((events & WiFiEvents.InadequateSignalStrength) == WiFiEvents.InadequateSignalStrength)
                {
                    if (!String.IsNullOrEmpty(strReturn)) strReturn += "\n";
                    strReturn += "Inadequate Signal Strength Coverage";
                }
                // This flag's label speaks of channel airtime, not retransmissions, so search by
                // label text when tracing a displayed line back to its flag.
                if ((events & WiFiEvents.HighOtaRetransmission) == WiFiEvents.HighOtaRetransmission)
                {
                    if (!String.IsNullOrEmpty(strReturn)) strReturn += "\n";
                    strReturn += "Channel Airtime Exceeds Threshold";
                }
                if ((events & WiFiEvents.ExcessiveRetries) == WiFiEvents.ExcessiveRetries)
                {
                    if (!String.IsNullOrEmpty(strReturn)) strReturn += "\n";
                    strReturn += "Excessive AP Retries";
                }
                if ((events & WiFiEvents.HighChannelOverlap) == WiFiEvents.HighChannelOverlap)
                {
                    if (!String.IsNullOrEmpty(strReturn)) strReturn += "\n";
                    strReturn += "High Channel Overlap";
                }
                // HighRoamToTwoPointFour is shown as "Clients roaming to 2.4 GHz".
                if ((events & WiFiEvents.HighRoamToTwoPointFour) == WiFiEvents.HighRoamToTwoPointFour)
                {
                    if (!String.IsNullOrEmpty(strReturn)) strReturn += "\n";
                    strReturn += "Clients roaming to 2.4 GHz";
                }
                if ((events & WiFiEvents.SuccessfulConnection) == WiFiEvents.SuccessfulConnection)
                {
                    if (!String.IsNullOrEmpty(strReturn)) strReturn += "\n";
                    strReturn += "Successful Connection";
                }
                // AssumedSuccessfulConnection is tested last, so when it is set its label is
                // always the final line.
                if ((events & WiFiEvents.AssumedSuccessfulConnection) == WiFiEvents.AssumedSuccessfulConnection)
                {
                    if (!String.IsNullOrEmpty(strReturn)) strReturn += "\n";
                    strReturn += "Assumed Successful Connection";
                }
            }
            // Lines are separated by a bare "\n", not Environment.NewLine.
            return strReturn;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Text can't be parsed back into flags, so two-way bindings throw here.
            throw new NotSupportedException();
        }

        #endregion // Implementation of IValueConverter
    }
}
