/*
 * Reverse of the inverse converter for segments. Group segments ("Other", "Extended Network", or a
 * category containing the whole word "Neighbors") give Visible, and all other segments give
 * Collapsed. Non-segment input also gives Collapsed.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using Syncfusion.UI.Xaml.SunburstChart;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    [ValueConversion(typeof(string), typeof(Visibility))]
    public class RadioDetailsTreepieSegmentAPCountVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is SunburstSegment sunburstSegment))
            {
                return Visibility.Collapsed;
            }
            string _category = sunburstSegment.Category as string;
            Regex regex = new Regex("\\bNeighbors\\b");
            // The null check guards IsMatch, which throws on null input. A category that is not a
            // string becomes null through the as cast and falls through to Collapsed.
            if (_category == "Other" || _category == "Extended Network" || (_category != null && regex.IsMatch(_category)))
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
