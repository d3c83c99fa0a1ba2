/*
 * Shows a packet's retry state as "Yes" or "No" from PacketMetaData.IsRetry. Null or non-packet
 * input gives an empty string, so the cell stays blank, and converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
  [ValueConversion(typeof(PacketMetaData), typeof(string))]
  public class RetryFlagToStringConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      PacketMetaData data = value as PacketMetaData;

      if (data == null)
        return string.Empty;

      if (data.IsRetry())
        return "Yes";

      return "No";
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
