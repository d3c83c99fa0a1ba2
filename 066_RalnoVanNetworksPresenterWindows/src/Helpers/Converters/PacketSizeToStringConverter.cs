/*
 * Shows a packet's size as text such as "60 bytes". Null or non-packet input gives an empty
 * string, and converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
  [ValueConversion(typeof(PacketMetaData), typeof(string))]
  public class PacketSizeToStringConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      PacketMetaData data = value as PacketMetaData;

      if (data == null)
        return string.Empty;

      // The size is the Length of whatever GetPhysicalLayerSize returns.
      int size = data.GetPhysicalLayerSize().Length;

      return size + " bytes";
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
