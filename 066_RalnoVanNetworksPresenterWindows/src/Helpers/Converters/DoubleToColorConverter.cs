/*
 * Picks one of two brushes by comparing a bound number against a threshold taken from the
 * converter parameter, with a transparent brush for input that cannot be read.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    public class DoubleToColorConverter : IValueConverter
    {
        private SolidColorBrush itsLessThanBrush;
        private SolidColorBrush itsGreaterThanBrush;
        public SolidColorBrush ItsLessThanBrush
        {
            get { return itsLessThanBrush; }
            set { itsLessThanBrush = value; }
        }
        
        public SolidColorBrush ItsGreaterThanBrush
        {
            get { return itsGreaterThanBrush; }
            set { itsGreaterThanBrush = value; }
        }

        public object Convert(object value, Type targetType, object parameter,
                              CultureInfo culture)
        {
            var empty = new SolidColorBrush(Colors.Transparent);
            
            if (value == null) return empty;

            // A null or unset parameter leaves the threshold at 0; a parameter that fails to parse
            // returns the transparent brush.
            double threshold = 0;

            if (parameter != null && parameter != DependencyProperty.UnsetValue &&
                !Double.TryParse(parameter.ToString(), out threshold)) return empty;

            // An unset value is compared as 0. Values equal to the threshold take the greater-than
            // brush: value "5" with parameter "5" is not less, so ItsGreaterThanBrush.
            double number = 0;
            
            if (value != DependencyProperty.UnsetValue &&
                !Double.TryParse(value.ToString(), out number)) return empty;

            return number < threshold ? ItsLessThanBrush : ItsGreaterThanBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
