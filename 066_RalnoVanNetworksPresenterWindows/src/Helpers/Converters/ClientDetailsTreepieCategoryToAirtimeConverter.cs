using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Syncfusion.UI.Xaml.SunburstChart;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    /// <summary>
    /// Despite the declared types, the value is a SunburstSegment; anything else gives an empty
    /// string.
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public class ClientDetailsTreepieCategoryToAirtimeConverter : IValueConverter
    {
        #region Methods
        #region Convert

        /// <summary>
        /// Converts a sunburst segment (category) to a client details frame airtime string.
        /// </summary>
        /// <param name="value">The sunburst segment to convert.</param>
        /// <param name="targetType">The type in which to convert.</param>
        /// <param name="parameter">
        ///  An optional bool flag, as a string, that is passed on to the
        ///  airtime lookup for the segment.
        /// </param>
        /// <param name="culture">Culture in which to use when converting.</param>
        /// <returns>A formatted string representing the client details frame airtime.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            if (value == DependencyProperty.UnsetValue)
            {
                return string.Empty;
            }

            // A parameter missing or unparseable leaves the flag false; for example "True" or
            // "true" gives true.
            bool tryParse = false;
            if (parameter != null)
            {
                if (parameter != DependencyProperty.UnsetValue)
                {
                    bool.TryParse(parameter.ToString(), out tryParse);
                }
            }
            var segment = value as SunburstSegment;
            if (segment == null)
            {
                return string.Empty;
            }
            // A null result means there is no airtime for this segment and gives blank text, not
            // "0 msec".
            double? airtime = TreepieHelper.GetClientDetailsFrameTypeAirTimeFromString(segment, tryParse);
            if (airtime == null)
            {
                return string.Empty;
            }
            else
            {
                // N0 rounds to a whole number and adds group separators in the current thread
                // culture (the culture argument is not used), e.g. 1234.6 gives "1,235 msec".
                return string.Format("{0:N0} msec", airtime);
            }
        }
        #endregion
        #region ConvertBack
        /// <summary>
        /// Not yet implemented.
        /// </summary>
        /// <param name="value">The object value to convert.</param>
        /// <param name="targetType">The type in which to convert.</param>
        /// <param name="parameter">Converter parameter to use.</param>
        /// <param name="culture">Culture in which to use when converting.</param>
        /// <returns>Nothing yet.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
        #endregion
    }
}
