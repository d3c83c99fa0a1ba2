/*
 * Formats a tooltip value by graph name, taking the value from index 0 and the name from index 1.
 * Signal strength graphs get a dBm suffix, signal to noise gets dB, and the three usage graphs
 * become whole percentages. Other names, and a second value that is not a string, pass the value
 * through unchanged.
 */
using RalnoVan.Inssider.Windows.Enums;
using System;
using System.Globalization;
using System.Windows.Data;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    [ValueConversion(typeof(string), typeof(string))]
    public class TimeGraphTypeToTooltipStringConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var value = values[0];
            var stringVal = values[1] as string;

            switch (stringVal)
            {
                case "Network Signal Strength":
                case "Secondary Network Signal Strength":
                case "AP Signal Strength":
                case "Client Signal Strength":
                    // A null value yields only the suffix with its leading space; a value of -67
                    // gives "-67 dBm".
                    return (value == null ? null : System.Convert.ToString(value)) + " dBm";
                case "Signal to Noise Ratio":
                    return (value == null ? null : System.Convert.ToString(value)) + " dB";
                case "Retries":
                case "Airtime Usage":
                case "Spectrum Utilization":
                    double val;
                    var toReturn = "";
                    // Parses with the current culture and formats with P0, which multiplies by
                    // 100, so 0.25 becomes "25%" under en-US. A null or unparseable value returns
                    // the empty string set above.
                    if (Double.TryParse(System.Convert.ToString(value), out val))
                    {
                        toReturn = String.Format("{0:P0}", val);
                    }
                    return toReturn;
                default:
                    return value;
            }
            
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
