using System;
using System.Globalization;
using System.Text.RegularExpressions;
using RalnoVan.Inssider.Windows.Enums;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    public partial class TimeGraphTypeToStringConverter
    {
        /// <summary>
        /// The graph's title: the names the tooltip converter matches for the graphs it gives
        /// units to, else the type's name in words ("ClientTxRetries" reads "Client Tx Retries").
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is TimeGraphsType timeGraphType))
            {
                return string.Empty;
            }

            switch (timeGraphType)
            {
                case TimeGraphsType.NetworkSignalStrength:
                    return "Network Signal Strength";
                case TimeGraphsType.SecondaryNetworkSignalStrength:
                    return "Secondary Network Signal Strength";
                case TimeGraphsType.APSignalStrength:
                    return "AP Signal Strength";
                case TimeGraphsType.ClientSignalStrength:
                    return "Client Signal Strength";
                case TimeGraphsType.SignalNoiseRatio:
                    return "Signal to Noise Ratio";
                case TimeGraphsType.AirtimeUsage:
                    return "Airtime Usage";
                case TimeGraphsType.SpectrumUtilization:
                    return "Spectrum Utilization";
                default:
                    return Regex.Replace(timeGraphType.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
            }
        }
    }
}
