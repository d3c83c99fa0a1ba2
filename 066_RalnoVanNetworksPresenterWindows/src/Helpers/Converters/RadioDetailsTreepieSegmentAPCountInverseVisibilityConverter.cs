/*
 * Shows the AP-count element everywhere except on group segments. It returns Collapsed for the
 * categories "Other" and "Extended Network", and for any category that contains the whole word
 * "Neighbors". Every other input gives Visible, including values that are not a SunburstSegment.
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
    public class RadioDetailsTreepieSegmentAPCountInverseVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is SunburstSegment sunburstSegment))
            {
                return Visibility.Visible;
            }
            string _category = sunburstSegment.Category as string;
            // The \b word boundaries match "5 GHz Neighbors" but not "MyNeighbors". The match is
            // case-sensitive, and a new Regex is built on every call.
            Regex regex = new Regex("\\bNeighbors\\b");
            if (_category == "Other" || _category == "Extended Network" || (_category != null && regex.IsMatch(_category)))
            {
                return Visibility.Collapsed;
            }
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
