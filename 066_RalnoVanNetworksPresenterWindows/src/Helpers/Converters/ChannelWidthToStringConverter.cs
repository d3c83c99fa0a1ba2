/*
 * Turns a channel width enum into a bandwidth label with a " MHz" suffix for display, one way
 * only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    [ValueConversion(typeof(string), typeof (string))]
    public class ChannelWidthToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string converted = string.Empty;
            // A null value returns an empty string before the suffix is added.
            if (value == null)
                return converted;
            if (value != DependencyProperty.UnsetValue)
            {
                // A boxed value of an unrelated type throws InvalidCastException here.
                ChannelWidth width = (ChannelWidth)value;
                switch (width)
                {
                    case ChannelWidth.Twenty:
                        converted = "20";
                        break;
                    case ChannelWidth.Forty:
                        converted = "40";
                        break;
                    case ChannelWidth.Eighty:
                        converted = "80";
                        break;
                    case ChannelWidth.OneSixty:
                        converted = "160";
                        break;
                    // The final result for this case reads "80+80 MHz".
                    case ChannelWidth.EightyPlus:
                        converted = "80+80";
                        break;
                    case ChannelWidth.ThreeTwenty:
                        converted = "320";
                        break;
                }
            }
            // Every non-null path ends here, e.g. ChannelWidth.Forty gives "40 MHz". A width with
            // no case, and an unset value, leave converted empty and yield " MHz".
            return converted + " MHz";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
