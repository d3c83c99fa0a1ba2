/*
 * Maps a bound overhead value to one of four brushes supplied through its properties, choosing by
 * fixed fractional bands; conversion runs one way only, as ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    public class BeaconOverheadToColorConverter : IValueConverter
    {
        private SolidColorBrush itsLowOverheadBrush, itsMediumOverheadBrush, 
                                itsHighOverheadBrush, itsVeryHighOverheadBrush;
        public SolidColorBrush ItsLowOverheadBrush
        {
            get { return itsLowOverheadBrush; }
            set { itsLowOverheadBrush = value; }
        }
        
        public SolidColorBrush ItsMediumOverheadBrush
        {
            get { return itsMediumOverheadBrush; }
            set { itsMediumOverheadBrush = value; }
        }
        
        public SolidColorBrush ItsHighOverheadBrush
        {
            get { return itsHighOverheadBrush; }
            set { itsHighOverheadBrush = value; }
        }
        
        public SolidColorBrush ItsVeryHighOverheadBrush
        {
            get { return itsVeryHighOverheadBrush; }
            set { itsVeryHighOverheadBrush = value; }
        }

        public object Convert(object value, Type targetType, object parameter,
                              CultureInfo culture)
        {
            double beaconOverheadPercentage;
            // A default Color has all channels zero, so this brush is fully transparent; it is
            // returned when the value is null, unset or not parseable as a double under the
            // current culture rather than the culture argument.
            var empty = new SolidColorBrush(new Color());
            
            if (value == null || value == DependencyProperty.UnsetValue ||
                !Double.TryParse(value.ToString(), out beaconOverheadPercentage)) return empty;

            // calculate color
            if (beaconOverheadPercentage <= 0.1) return ItsLowOverheadBrush;

            // Each band's upper bound is inclusive and checked in rising order: 0.15 falls here as
            // medium, 0.5 gives high, 0.51 very high, and anything at or below 0.1, negatives
            // included, is low.
            if (beaconOverheadPercentage <= 0.2) return ItsMediumOverheadBrush;

            return beaconOverheadPercentage <= 0.5 ? ItsHighOverheadBrush : ItsVeryHighOverheadBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
