/*
 * Picks a brush for a WiFiEvents value from the severity its GetSeverity call returns.
 * Informational, warning and critical each map to their own settable brush, and everything else
 * gets the default brush. The four brushes are plain properties with no change notification, so
 * they need to be set before the converter is first used; one left unset makes its case return
 * null. Converting back throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
  public class WiFiEventsToColoredIconConverter : IValueConverter
  {
    private SolidColorBrush _itsInformationalColorBrush;
    private SolidColorBrush _itsWarningColorBrush;
    private SolidColorBrush _itsCriticalColorBrush;
    private SolidColorBrush _itsDefaultColorBrush;

    public SolidColorBrush ItsInformationalColorBrush
    {
      get { return _itsInformationalColorBrush; }
      set { _itsInformationalColorBrush = value; }
    }

    public SolidColorBrush ItsWarningColorBrush
    {
      get { return _itsWarningColorBrush; }
      set { _itsWarningColorBrush = value; }
    }

    public SolidColorBrush ItsCriticalColorBrush
    {
      get { return _itsCriticalColorBrush; }
      set { _itsCriticalColorBrush = value; }
    }

    public SolidColorBrush ItsDefaultColorBrush
    {
      get { return _itsDefaultColorBrush; }
      set { _itsDefaultColorBrush = value; }
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Starting from the default brush covers null, UnsetValue and any severity that has no case
      // of its own.
      SolidColorBrush returnValue = ItsDefaultColorBrush;

      if (value != null && value != DependencyProperty.UnsetValue)
      {
        // The value must be a boxed WiFiEvents; any other type fails the cast.
        var eventSeverity = ((WiFiEvents)value).GetSeverity();

        switch (eventSeverity)
        {
          case WiFiEventSeverity.Informational:
            returnValue = ItsInformationalColorBrush;
            break;
          case WiFiEventSeverity.Warning:
            returnValue = ItsWarningColorBrush;
            break;
          case WiFiEventSeverity.Critical:
            returnValue = ItsCriticalColorBrush;
            break;
          default:
            break;
        }
      }

      return returnValue;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
