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
            // Accepts either the enum itself or anything whose text is its integer value, such as
            // "3".
            var flag = value.GetType() == typeof(SignalStrengthEnum);
            // int.Parse throws on non-numeric text. A null value throws at GetType above.
            var signalStrengthEnum = flag ? (SignalStrengthEnum)value :
                (SignalStrengthEnum)int.Parse(value.ToString());
            // Levels outside the five cases below return an empty string.
            var empty = string.Empty;
            switch (signalStrengthEnum)
            {
                case SignalStrengthEnum.NoSignal:
                    empty = "";
                    break;
                case SignalStrengthEnum.OneBar:
                    empty = "";
                    break;
                case SignalStrengthEnum.TwoBars:
                    empty = "";
                    break;
                case SignalStrengthEnum.ThreeBars:
                    empty = "";
                    break;
                case SignalStrengthEnum.FourBars:
                    empty = "";
                    break;
            }
            return empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
