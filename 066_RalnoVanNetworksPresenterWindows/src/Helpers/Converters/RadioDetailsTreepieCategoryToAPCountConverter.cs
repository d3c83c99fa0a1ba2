/*
 * Produces the access-point count text for a Syncfusion sunburst segment. Null,
 * DependencyProperty.UnsetValue and non-segment values all give an empty string. So does a segment
 * for which TreepieHelper returns no count.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Syncfusion.UI.Xaml.SunburstChart;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    [ValueConversion(typeof(string), typeof(string))]
    public class RadioDetailsTreepieCategoryToAPCountConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }
            if (value == DependencyProperty.UnsetValue)
            {
                return string.Empty;
            }
            if (!(value is SunburstSegment sunburstSegment))
            {
                return string.Empty;
            }
            int? redioDetailsFrameTypeAPCountFromString = TreepieHelper.GetRedioDetailsFrameTypeAPCountFromString(sunburstSegment);
            if (redioDetailsFrameTypeAPCountFromString.HasValue)
            {
                // The nullable int is known to have a value here, so it formats as plain digits,
                // for example 3 gives "3".
                return string.Format("{0}", redioDetailsFrameTypeAPCountFromString);
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
