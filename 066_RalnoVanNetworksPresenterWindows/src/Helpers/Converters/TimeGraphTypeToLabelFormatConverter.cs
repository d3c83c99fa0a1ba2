/*
 * Picks the numeric format string for a time graph's y-axis labels from the graph type. Three
 * percentage graphs get a percent format; every other type, and null, get the general format.
 */
using RalnoVan.Inssider.Windows.Enums;
using System;
using System.Globalization;
using System.Windows.Data;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    [ValueConversion(typeof(TimeGraphsType), typeof(string))]
    public class TimeGraphTypeToLabelFormatConverter : IValueConverter
    {
        /// <summary>
        /// Custom format that multiplies by 100 and adds a percent sign, so 0.5 is shown as 50%.
        /// </summary>
        private const string percentLabelFormat = "0%";
        private const string defaultLabelFormat = "g";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-null value that is not a TimeGraphsType makes the cast below throw
            // InvalidCastException.
            if (value == null) return defaultLabelFormat;

            //Add applicable units to the y-axis
            var timeGraphValue = ((TimeGraphsType)value);
            switch (timeGraphValue)
            {
                    //% used 20s-10min data-- NO UNITS
                case TimeGraphsType.AirtimeUsage:
                case TimeGraphsType.SpectrumUtilization:
                case TimeGraphsType.Retries:
                    return percentLabelFormat;
            }
            return defaultLabelFormat;
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
