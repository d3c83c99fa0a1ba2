/*
 * Turns an OUI update status into a brush for WPF bindings. An Error status gives a red brush, and
 * any other parsed status gives a green one.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using RalnoVan.WiFi.Windows.Enums;

namespace RalnoVan.WiFi.Windows.Converters
{
    public class OuiUpdateStatusToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (value != null
                && System.Enum.TryParse<OuiUpdateStatusEnum>(value.ToString(), out var updateStatusEnum))
            {
                switch (updateStatusEnum)
                {
                    case OuiUpdateStatusEnum.Error:
                        return new SolidColorBrush(Colors.Red);
                    default:
                        return new SolidColorBrush(Colors.Green);
                }
            }
            else
            {
                // A null value or text that does not parse gives an empty string instead of a
                // brush. Enum.TryParse also accepts numeric text, so a number with no named member
                // still reaches the switch and gets green.
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
