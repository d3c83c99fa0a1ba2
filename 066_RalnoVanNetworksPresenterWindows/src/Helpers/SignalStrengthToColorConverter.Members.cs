using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    public partial class SignalStrengthToColorConverter
    {
        /// <summary>
        /// Picks the step of a signal level in dBm, as the Mac colour factory does: -60 and above
        /// great, from -70 good, from -80 medium, anything lower low. A Color target gets the colour
        /// itself, any other target a brush of it; a missing value or one that is not a number gives
        /// no value.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return DependencyProperty.UnsetValue;
            }
            double signal;
            try
            {
                signal = System.Convert.ToDouble(value, culture);
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
            {
                return DependencyProperty.UnsetValue;
            }
            Color color = signal >= -60 ? greatSignalColor
                : signal >= -70 ? goodSignalColor
                : signal >= -80 ? medSignalColor
                : lowSignalColor;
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
