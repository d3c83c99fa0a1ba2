/*
 * Same conversion as the short variant: the bound value is turned into a string, parsed back into
 * a DateTime and handed to XAxisTimeFormatter.FormatXValue. Null yields an empty string.
 */
using RalnoVan.Inssider;
using System;
using System.Globalization;
using System.Windows.Data;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    [ValueConversion(typeof(DateTime), typeof(String))]
    public class UtcTimeToMachineFormattedLongLocalTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return "";

            DateTime dt;
            // If the text does not parse, dt stays DateTime.MinValue and is still passed on to the
            // formatter.
            DateTime.TryParse(System.Convert.ToString(value), out dt);

            return XAxisTimeFormatter.FormatXValue(dt);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
