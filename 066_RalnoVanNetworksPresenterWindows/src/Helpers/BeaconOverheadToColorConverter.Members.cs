using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    public partial class BeaconOverheadToColorConverter
    {
        /// <summary>
        /// Picks the step of a beacon overhead fraction, as the Mac colour factory does (bounds
        /// inclusive): up to 0.10 low, up to 0.20 medium, up to 0.50 high, above that very high.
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
            Color color = number <= 0.10 ? lowOverheadColor
                : number <= 0.20 ? mediumOverheadColor
                : number <= 0.50 ? highOverheadColor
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
