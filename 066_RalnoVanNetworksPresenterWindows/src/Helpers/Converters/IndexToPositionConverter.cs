/*
 * Turns a zero-based list index into a one-based position for display, so index 0 shows as 1.
 */
using System;
using System.Windows.Data;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    [ValueConversion(typeof(int), typeof(int))]
    public class IndexToPositionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
          object parameter, System.Globalization.CultureInfo culture)
        {
            // value must be a boxed Int32, and any other type or null throws on the unboxing cast.
            return (Int32)value + 1;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
