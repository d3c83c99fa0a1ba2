/*
 * Flags weak signals: integer strengths at or below -70 get the supplied low-signal brush, and
 * everything else gets a transparent brush.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    public class SignalStrengthToColorConverter : IValueConverter
    {
        private SolidColorBrush itsLowSignalBrush;
        public SolidColorBrush ItsLowSignalBrush
        {
            get { return itsLowSignalBrush; }
            set { itsLowSignalBrush = value; }
        }

        public object Convert(object value, Type targetType, object parameter,
                              CultureInfo culture)
        {
            int signalStrength;
            var empty = new SolidColorBrush(new Color());
            
            // For example -75 and -70 return ItsLowSignalBrush while -69 returns empty; a value
            // like "-70.5" fails integer parsing and also returns empty, as do null and unset
            // values.
            if (value == null || value == DependencyProperty.UnsetValue ||
                !Int32.TryParse(value.ToString(), out signalStrength) ||
                signalStrength > -70) return empty;

            return ItsLowSignalBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
