using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    public partial class WifiUtilizationToColorConverter
    {
        /// <summary>
        /// Picks the step of a Wi-Fi utilisation fraction, as the Mac colour factory does (bounds
        /// inclusive, bands of 0.20): up to 0.20 low, up to 0.40 medium, up to 0.60 high, above that
        /// very high.
        /// A Color target gets the colour itself, any other target a brush of it; a missing value or
        /// one that is not a number gives no value.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return DependencyProperty.UnsetValue;
            }
            double number;
            try
            {
                number = System.Convert.ToDouble(value, culture);
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
            {
                return DependencyProperty.UnsetValue;
            }
            Color color = number <= 0.20 ? lowOverheadColor
                : number <= 0.40 ? mediumOverheadColor
                : number <= 0.60 ? highOverheadColor
                : veryHighOverheadColor;
            return targetType == typeof(Color) ? (object)color : new SolidColorBrush(color);
        }

        /// <summary>
        /// A colour cannot be turned back into the value it came from.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
