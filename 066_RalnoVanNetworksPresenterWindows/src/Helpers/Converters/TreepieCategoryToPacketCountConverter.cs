namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using Syncfusion.UI.Xaml.SunburstChart;

    /// <summary>
    /// Category to packet count converter.
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public class TreepieCategoryToPacketCountConverter : IValueConverter
    {
        /// <summary>
        /// Converts a category to a packet count using the given parameter.
        /// </summary>
        /// <param name="value">The category.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The level in the hierarchy (FrameTypeStatsViewModel.CategoryLevelExponent or FrameTypeStatsViewModel.CategoryLevelPayload).</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>Returns the packet count of the category in a useful string.</returns>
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

            var segment = value as SunburstSegment;
            if (segment == null)
            {
                return string.Empty;
            }

            var stats = ClientFrameStatsHelper.GetFrameTypeStatsFromString(segment.Depth, segment.Label as string);
            if (stats == null)
            {
                return string.Empty;
            }

            return string.Format("{0:N0}", stats.ItsPacketCount);
        }

        /// <summary>
        /// We don't support converting back (because we can't).
        /// </summary>
        /// <param name="value">The value to convert back.</param>
        /// <param name="targetType">The target type to convert back to.</param>
        /// <param name="parameter">A parameter to convert back to.</param>
        /// <param name="culture">The culture to convert back to.</param>
        /// <returns>Throws an exception and never returns.</returns>
        /// <exception cref="NotSupportedException">Always.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
