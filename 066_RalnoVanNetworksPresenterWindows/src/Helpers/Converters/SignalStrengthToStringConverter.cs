/*
 * Shows a packet's measured power as text such as "-60 dBm", using the integer from
 * GetMeasuredPower. Null or non-packet input gives an empty string, and converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
  [ValueConversion(typeof(PacketMetaData), typeof(string))]
  public class SignalStrengthToStringConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      PacketMetaData data = value as RalnoVan.WiFi.Core.Models.PacketMetaData;

      if (data == null)
        return string.Empty;

      // The integer is appended as it is, so a negative reading keeps its minus sign.
      int dbm = data.GetMeasuredPower();

      return dbm + " dBm";
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
