/*
 * Picks an icon glyph string for a sunburst segment in the radio details chart. A depth-0 "Other"
 * segment gets a fixed glyph. Other segments are resolved to a client through TreepieHelper, and
 * the client's DeviceCategory is mapped by DeviceCategoryToIconStringConverter. Invalid input, or
 * no matching client, gives an empty string, so no icon is drawn.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using RalnoVan.WiFi.Core.Interfaces;
using Syncfusion.UI.Xaml.SunburstChart;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    [ValueConversion(typeof(double), typeof(string))]
    public class RadioDetailsTreepieDeviceCategoryToIconConverter : IValueConverter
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
            // This check runs before the client lookup, so a root "Other" segment never reaches
            // TreepieHelper. An "Other" segment below depth 0 still goes through the lookup.
            if (sunburstSegment.Depth == 0 && sunburstSegment.Category as string == "Other")
            {
                return "\uE98C";
            }
            IClientDetails radioDetailsTreepieClientFromClientCollection = TreepieHelper.GetRadioDetailsTreepieClientFromClientCollection(sunburstSegment);
            if (radioDetailsTreepieClientFromClientCollection != null)
            {
                return DeviceCategoryToIconStringConverter.ConvertToIconString(radioDetailsTreepieClientFromClientCollection.DeviceCategory);
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
