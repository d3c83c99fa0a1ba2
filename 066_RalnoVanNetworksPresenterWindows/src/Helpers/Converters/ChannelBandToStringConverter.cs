/*
 * Turns a ChannelBand value into its display label, such as "5 GHz" for FIVE_GHZ, for use in
 * bindings.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    [ValueConversion(typeof(System.Enum), typeof(string))]
    public class ChannelBandToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An unset binding value skips the cast and returns an empty label.
            if (value != DependencyProperty.UnsetValue)
            {
                switch (((ChannelBand)value))
                {
                    case ChannelBand.TWO_GHZ:
                        return "2.4 GHz";

                    case ChannelBand.FIVE_GHZ:
                        return "5 GHz";

                    case ChannelBand.SIX_GHZ:
                        return "6 GHz";
                }
            }
            // Any band other than the three matched above also ends up as an empty string.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
