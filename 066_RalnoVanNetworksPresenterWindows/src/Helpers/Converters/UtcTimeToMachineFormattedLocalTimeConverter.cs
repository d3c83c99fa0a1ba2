/*
 * Turns a bound time value into axis-style text by round-tripping it through its current-culture
 * string form and passing the parsed DateTime to XAxisTimeFormatter.FormatXValue. Null gives an
 * empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using RalnoVan.Inssider;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    [ValueConversion(typeof(DateTime), typeof(String))]
    public class UtcTimeToMachineFormattedLocalTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return "";

            DateTime dt;
            // When parsing fails, dt holds DateTime.MinValue, and that value is what gets
            // formatted.
            DateTime.TryParse(System.Convert.ToString(value), out dt);

            return XAxisTimeFormatter.FormatXValue(dt);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
