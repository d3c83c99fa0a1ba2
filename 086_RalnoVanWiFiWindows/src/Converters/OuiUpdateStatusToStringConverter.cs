/*
 * Turns an OUI update status into a status message for WPF bindings. Downloading, Completed and
 * Error each get a fixed sentence, and anything else gives an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using RalnoVan.WiFi.Windows.Enums;

namespace RalnoVan.WiFi.Windows.Converters
{
    public class OuiUpdateStatusToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // Null or unparseable input returns early, so the switch only sees parsed values.
            if (value == null
                || !System.Enum.TryParse<OuiUpdateStatusEnum>(value.ToString(), out var result))
            {
                return string.Empty;
            }

            switch (result)
            {
                case OuiUpdateStatusEnum.Downloading:
                    return "Downloading OUI Data";
                case OuiUpdateStatusEnum.Completed:
                    return "OUI Data Update Completed";
                case OuiUpdateStatusEnum.Error:
                    return "OUI Data Update Failed";
                // Other named members, and numeric text with no named member, show no message.
                default:
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
