/*
 * Turns a channel number into a border thickness string, giving selected channels a top, bottom or
 * vertical edge and every other input no border.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    public class ChannelToBorderThicknessConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                              CultureInfo culture)
        {
            int channel;
            // Stays "0" when the value is null, unset or not an integer, so such inputs draw no
            // border.
            string thickness = "0";

            if (value != null &&
                value != DependencyProperty.UnsetValue &&
                Int32.TryParse(value.ToString(), out channel))
            {
                // Strings follow WPF thickness syntax: two numbers set horizontal then vertical
                // widths, four set left, top, right, bottom. For example, 48 gives "0 0 0 2", a
                // 2-wide bottom edge, and 36 gives "0 2 0 0", a 2-wide top edge.
                switch (channel)
                {
                    case 1:
                    case 6:
                    case 11:
                        // Vertical width 1 draws equal top and bottom edges with no sides.
                        thickness = "0 1";
                        break;
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 14:
                    case 44:
                    case 60:
                    case 108:
                    case 124:
                    case 140:
                    case 157:
                        // These listed channels get the same result as the default branch.
                        thickness = "0";
                        break;
                    case 40:
                    case 56:
                    case 104:
                    case 120:
                    case 136:
                    case 153:
                        // Only a thin bottom edge of 0.5.
                        thickness = "0 0 0 0.5";
                        break;
                    case 48:
                    case 64:
                    case 112:
                    case 128:
                    case 144:
                    case 161:
                        thickness = "0 0 0 2";
                        break;
                    case 36:
                    case 52:
                    case 100:
                    case 116:
                    case 132:
                    case 149:
                    case 165:
                        thickness = "0 2 0 0";
                        break;
                    default:
                        thickness = "0";
                        break;
                }
            }

            // The result is a string, not a Thickness object.
            return thickness;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
