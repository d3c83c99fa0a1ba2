/*
 * Maps a signal strength to a glyph string for a WPF binding, with one literal for each level from
 * NoSignal to FourBars. The strength can arrive as the enum itself or as text holding its integer
 * value.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.WiFi.Windows.Converters
{
    public class SignalToStrengthIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value throws here, because GetType runs before any check.
            var isEnum = value.GetType() == typeof(SignalStrengthEnum);
            // Non-enum input goes through int.Parse, so text that is not an integer throws
            // FormatException. An integer such as 9 casts without error.
            var signalStrengthEnum = isEnum ? (SignalStrengthEnum)value :
                (SignalStrengthEnum)int.Parse(value.ToString());
            // This default is returned when the cast value matches none of the cases.
            var icon = string.Empty;
            switch (signalStrengthEnum)
            {
                case SignalStrengthEnum.NoSignal:
                    icon = "";
                    break;
                case SignalStrengthEnum.OneBar:
                    icon = "";
                    break;
                case SignalStrengthEnum.TwoBars:
                    icon = "";
                    break;
                case SignalStrengthEnum.ThreeBars:
                    icon = "";
                    break;
                case SignalStrengthEnum.FourBars:
                    icon = "";
                    break;
            }
            return icon;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
