/*
 * Pulls one display value out of a PacketMetaData, chosen by a converter parameter that names a
 * PacketMetaDataValueEnum member. Only PacketDirection yields a value, which is one of two fixed
 * strings picked by IsTransmit.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using RalnoVan.NetworksPresenter.Windows.Enums;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
  /// <summary>
  /// Converts a PacketMetaData into a value pulled out of itself, based upon the parameter for PacketMetaDataValueEnum.
  /// </summary>
  [ValueConversion(typeof(PacketMetaData), typeof(object))]
  public class PacketMetaDataToValueConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      PacketMetaData data = value as PacketMetaData;

      // Without data or a parameter there is nothing to choose from, so null is returned.
      if ((data == null)
        || (parameter == null))
      {
        return null;
      }

      // The parameter is matched by its text with case ignored, so a XAML string written in any
      // case works. Text that names no member makes Enum.Parse throw.
      var enumVal = (PacketMetaDataValueEnum)System.Enum.Parse(typeof(PacketMetaDataValueEnum), parameter.ToString(), ignoreCase: true);

      switch (enumVal)
      {
        case PacketMetaDataValueEnum.PacketDirection:

          // Transmitted and received packets get two different fixed strings.
          if (data.IsTransmit())
          {
            return "\uE909\uE983\uE983\uE983\uE983\uE983\uE983\uE983\uE983\uE983\uE983\uE983\uE983 ";
          }
          else
          {
            return " \uE983\uE983\uE983\uE983\uE983\uE983\uE983\uE983\uE983\uE983\uE983\uE983\uE974";
          }

        // Every other member falls through to the null return.
        default:
          break;
      }

      return null;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
