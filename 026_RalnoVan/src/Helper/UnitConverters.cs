/*
 * Holds two one-way WPF display converters. Both have a ConvertBack that throws, so neither suits
 * TwoWay or OneWayToSource bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace RalnoVan.Helper
{
    public class LineBreakConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        public object Convert(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            string stringValue = value as string;
            // A value that is not a string gives an empty string. Example: "a\r\nb" on Windows
            // becomes "a\nb".
            return (stringValue == null) ? string.Empty : stringValue.Replace(Environment.NewLine, "\n");
        }

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }

    /// <summary>
    /// This converter turns its value into display text. Null shows as "-". The binding's
    /// ConverterParameter picks a unit suffix: "freq" gives "2412 MHz", "power" gives "-60 dBm",
    /// and any other parameter, or none, gives plain ToString.
    /// </summary>
    [ValueConversion(typeof(RalnoVan.Markers.Marker), typeof(float))]
    public class NullableValueConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        public object Convert(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return "-";

            // A ConverterParameter that is not a string makes this cast throw. A missing parameter
            // is null, which matches neither unit and falls through to ToString.
            var arg = (string)parameter;

            if (arg == "freq")
                return string.Format("{0} MHz", value);

            if (arg == "power")
                return string.Format("{0} dBm", value);

            return value.ToString();
        }

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }

}
