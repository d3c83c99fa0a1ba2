/*
 * Reports whether a bound value equals the converter parameter once both are turned into text,
 * ignoring case under the current culture.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    [ValueConversion(typeof(int), typeof(System.Windows.Visibility))]
    public class MatchedValueToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Value and parameter must both be non-null, since ToString is called on each; 5 and
            // "5" compare equal.
            var valueToMatch = value.ToString();
            var matchingValue = parameter.ToString();
            return String.Equals(valueToMatch, matchingValue, StringComparison.CurrentCultureIgnoreCase);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
