using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using RalnoVan.NetworksPresenter.Windows.Drawing;
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.NetworksPresenter.Windows.Services;
using RalnoVan.Infrastructure.Windows.UI;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    /// <summary>
    /// Visual converter to define values from AirTime Box Plot Data which are used to draw color scale stars in the legend and
    /// the indicator lines within the boxplot Drawing Visual.
    /// </summary>
    [ValueConversion(typeof(BoxPlotDataModel), typeof(SolidColorBrush))]
    public class AirtimeBoxPlotDataToColorConverter : IValueConverter
    {
        /// <summary>
        /// Select colors for the client details speed correlation legend initially and from there continue with the
        /// box plot draw routines.
        /// </summary>
        /// <param name="value">The object containing airtime statistics to calculate the color from.</param>
        /// <param name="targetType">The type in which to convert.</param>
        /// <param name="parameter">Converter parameter to use.</param>
        /// <param name="culture">Culture in which to use when converting.</param>
        /// <returns> Color to indicate airtime statistics.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Uses the same threshold as the box plot drawing so the legend colour matches the
            // warning lines drawn in the plot.
            const int warnSpeedMedian = MedianBoxPlotDrawingVisual.WARN_VALUE_MEDIAN;

            var boxPlotStats = value as BoxPlotDataModel;
            if (boxPlotStats == null)
            {
                // Missing or wrong-typed data is shown in the low-usage colour, not as an error.
                return StaticColorService.ItsAirtimeBoxPlotLowUsageColor.ToMediaBrush();
            }

            // The median is checked first, so high usage wins even when the upper quartile is also
            // over the threshold.
            if (boxPlotStats.ItsMedianValue > warnSpeedMedian)
            {
                return StaticColorService.ItsAirtimeBoxPlotHighUsageColor.ToMediaBrush();
            }

            // Reached only when the median is at or below the threshold; a high upper quartile
            // alone gives the middle colour.
            if (boxPlotStats.ItsUpperQuartile > warnSpeedMedian)
            {
                return StaticColorService.ItsAirtimeBoxPlotMidUsageColor.ToMediaBrush();
            }

            // Both values at or below the threshold, e.g. median 10 and upper quartile 20 with a
            // threshold of 30, give the low-usage colour.
            return StaticColorService.ItsAirtimeBoxPlotLowUsageColor.ToMediaBrush();
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        /// <param name="value">The object color to convert.</param>
        /// <param name="targetType">The type in which to convert.</param>
        /// <param name="parameter">Converter parameter to use.</param>
        /// <param name="culture">Culture in which to use when converting.</param>
        /// <returns>Nothing yet.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way conversion only; a two-way binding would throw here.
            throw new NotImplementedException();
        }
    }
}
