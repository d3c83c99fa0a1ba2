/*
 * Colours a last-seen age using two brushes that are set as properties. A TimeSpan older than two
 * minutes gets the inactive brush and anything else gets the active brush. If the chosen brush was
 * never set, the result is null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
  [ValueConversion(typeof(TimeSpan), typeof(SolidColorBrush))]
  public class LastSeenTimeSpanToColorConverter : IValueConverter
  {
    private SolidColorBrush itsActiveBrush;

    private SolidColorBrush itsInactiveBrush;

    public SolidColorBrush ItsActiveBrush
    {
      get { return itsActiveBrush; }
      set { itsActiveBrush = value; }
    }

    public SolidColorBrush ItsInactiveBrush
    {
      get { return itsInactiveBrush; }
      set { itsInactiveBrush = value; }
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // The value goes through its string form and TimeSpan.TryParse, so anything whose text
      // parses as a TimeSpan works. Null, UnsetValue or text that won't parse return UnsetValue,
      // so the binding falls back.
      if (value == null || value == DependencyProperty.UnsetValue || !TimeSpan.TryParse(value.ToString(), out TimeSpan time))
      {
        return DependencyProperty.UnsetValue;
      }

      // The comparison is strict: exactly 00:02:00 stays active, and 00:02:01 is inactive.
      if (time > TimeSpan.FromMinutes(2))
        return this.ItsInactiveBrush;

      return this.ItsActiveBrush;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
