/*
 * Maps a bound utilization value to one of four brushes supplied through its properties, using
 * fixed fractional bands; ConvertBack throws, so it only converts one way.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    public class UtilizationToColorConverter : IValueConverter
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
            double utilizationPercentage;
            // A default Color has all channels zero, making this brush fully transparent; it comes
            // back for null, unset, or text that does not parse as a double in the current culture
            // rather than the culture argument.
            var empty = new SolidColorBrush(new Color());
            
            if (value == null || value == DependencyProperty.UnsetValue ||
                !Double.TryParse(value.ToString(), out utilizationPercentage)) return empty;

            // calculate color
            if (utilizationPercentage <= 0.2) return ItsLowOverheadBrush;

            // Upper bounds are inclusive and checked in rising order: 0.3 is medium, 0.6 high,
            // 0.61 very high, and 0.2 or below, negatives included, low. Unset brush properties
            // make the result null.
            if (utilizationPercentage <= 0.4) return ItsMediumOverheadBrush;

            return utilizationPercentage <= 0.6 ? ItsHighOverheadBrush : ItsVeryHighOverheadBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
