/*
 * Turns a bound double into a Visibility for a WPF binding. Whether a converter parameter is given
 * picks between two modes, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;


namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
  [ValueConversion(typeof(double), typeof(Visibility))]
  public class DoubleToVisibilityConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      double number = (double)value;
      // With a parameter, the element is shown only on an exact match: a value of 3.0 with
      // parameter 3.0 gives Visible, and 3.5 gives Collapsed.
      if (parameter != null)
      {
        double expected = (double)parameter;
        if (number == expected)
          return Visibility.Visible;
        return Visibility.Collapsed;
      }
      else
      {
        // Without a parameter, zero collapses and any other value, negative ones included, is
        // visible.
        if (number == 0.0)
          return Visibility.Collapsed;
        return Visibility.Visible;
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
