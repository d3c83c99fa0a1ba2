/*
 * Maps a DeviceCategories value to a one-character string from the Unicode private-use range,
 * shown as an icon glyph through WPF bindings. Convert only forwards to the static
 * ConvertToIconString, so code outside a binding can use the same mapping. Null, the unset marker
 * and any category without a case all give an empty string. Converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    [ValueConversion(typeof(double), typeof(string))]
    public class DeviceCategoryToIconStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ConvertToIconString(value);
        }

        /// <summary>
        /// Static, so callers can reuse the mapping without creating a converter instance. Each of
        /// the ten listed categories returns its own distinct code point.
        /// </summary>
        public static string ConvertToIconString(object value)
        {
            if (value != null)
            {
                if (value != DependencyProperty.UnsetValue)
                {
                    // This unboxes with no type check, so a bound value of an incompatible type
                    // throws here instead of reaching the empty-string fallback.
                    DeviceCategories loDeviceCategory = (DeviceCategories)value;
                    switch (loDeviceCategory)
                    {
                        case DeviceCategories.Computer:
                            return "\uE92C";
                        case DeviceCategories.Phone:
                            return "\uE93D";
                        case DeviceCategories.Printer:
                            return "\uE941";
                        case DeviceCategories.MediaStreaming:
                            return "\uE958";
                        case DeviceCategories.Iot:
                            return "\uE925";
                        case DeviceCategories.NetworkStorage:
                            return "\uE98A";
                        case DeviceCategories.NetworkInfrastructure:
                            return "\uE91F";
                        case DeviceCategories.Security:
                            return "\uE90D";
                        case DeviceCategories.BroadcastClient:
                            return "\uE97E";
                        case DeviceCategories.GenericDevice:
                            return "\uE98C";
                    }
                }
            }
            // Reached for null, DependencyProperty.UnsetValue, or any enum value outside the ten
            // cases, such as a number cast to DeviceCategories.
            return string.Empty;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
