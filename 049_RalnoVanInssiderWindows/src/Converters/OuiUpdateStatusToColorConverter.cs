/*
 * Turns an OUI update status into a brush for binding. Failure gives red and any other status that
 * parses gives green. A null or unparsable value gives an empty string instead of a brush, and
 * only one-way binding is supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using RalnoVan.Inssider.Windows.Enums;

namespace RalnoVan.Inssider.Windows.Converters
{
    [ValueConversion(typeof(OuiUpdateStatusEnum), typeof(SolidColorBrush))]
    public class OuiUpdateStatusToColorConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // Parsing here is case-sensitive, so a differently cased name falls into the
            // empty-string branch.
            if (value == null || !Enum.TryParse(value.ToString(), out OuiUpdateStatusEnum result))
                return String.Empty;

            return result == OuiUpdateStatusEnum.Failure
                ? ColorStyleService.Red.ToSolidColorBrush()
                : ColorStyleService.Green.ToSolidColorBrush();
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
