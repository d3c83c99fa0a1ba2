/*
 * Maps a bool binding value to one of two brushes set as properties. Null and anything that cannot
 * be cast to bool both fall back to the false brush, so the binding always gets one of the two
 * configured values.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using RalnoVan.WiFiAnalytics.Core.Diag;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    [ValueConversion(typeof(bool), typeof(SolidColorBrush))]
    public class BoolToBrushConverter : IValueConverter
    {
        /// <summary>
        /// Either brush stays null until it is set, so the converter may return null to the
        /// binding.
        /// </summary>
        public SolidColorBrush ItsTrueValueBrush { get; set; }
        public SolidColorBrush ItsFalseValueBrush { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return ItsFalseValueBrush;
            }
            // A value that is not a boolean throws InvalidCastException on the cast; it is logged
            // and shown as false.
            try
            {
                return (bool)(value) ? ItsTrueValueBrush : ItsFalseValueBrush;
            }
            catch (Exception ex)
            {
                MGLogger.Error("Exception in BoolToBrushConverter: " + ex);
                return ItsFalseValueBrush;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
