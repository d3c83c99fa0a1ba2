/*
 * Shows an element only when a bound integer matches the converter parameter, or equals zero when
 * no parameter is given.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    [ValueConversion(typeof(int), typeof(Visibility))]
    public class IntToVisibilityConverter : IValueConverter
    {
        #region Public Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed int; null or any other type makes this cast throw.
            int id = (int)value;
            
            if (parameter != null)
            {
                // A parameter that is not a boxed int, such as a markup string, throws here; a
                // match gives Visible, a mismatch Collapsed.
                if (id == (int)parameter)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
            else if (id != 0)
            {
                return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion // Public Methods
    }
}
