/*
 * Shows a packet's duration as text such as "250 microseconds", using the number from
 * PacketMetaData.GetDurationUs. Any other input, null included, gives an empty string, and
 * converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
  [ValueConversion(typeof(PacketMetaData), typeof(string))]
  public class PacketDurationToStringConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      PacketMetaData data = value as RalnoVan.WiFi.Core.Models.PacketMetaData;

      if (data == null)
        return string.Empty;

      // The double is joined to the text with default formatting, so a fractional duration keeps
      // its decimals.
      double duration = data.GetDurationUs();

      return duration + " microseconds";
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
