using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    /// <summary>
    /// Binding conversion from bool status values to String type Values.
    /// </summary>
    public class AdditionalCapabilitiesStatusToStringConverter : IValueConverter
    {
        #region Methods

        #region Convert

        /// <summary>
        /// Converts an additional capabilitiy status bool to a string.
        /// </summary>
        /// <param name="value">The bool value to convert.</param>
        /// <param name="targetType">The type in which to convert.</param>
        /// <param name="parameter">Converter parameter to use.</param>
        /// <param name="culture">Culture in which to use when converting.</param>
        /// <returns>An additional capability bool converted to a status string.</returns>
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return ConvertToString(value);
        }

        /// <summary>
        /// Null gives an empty string instead of "No", so an unknown status shows blank. A value
        /// that is not a bool throws InvalidCastException.
        /// </summary>
        public static String ConvertToString(Object value)
        {
            return (value == null) ? String.Empty : (((Boolean)value) ? "Supported" : "No");
        }
        #endregion


        #region ConvertBack

        /// <summary>
        /// Not implemented. 
        /// </summary>
        /// <param name="value">The object value to convert.</param>
        /// <param name="targetType">The type in which to convert.</param>
        /// <param name="parameter">Converter parameter to use.</param>
        /// <param name="culture">Culture in which to use when converting.</param>
        /// <returns>Nothing yet.</returns>
        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Used only for one-way bindings; a two-way binding would throw here.
            throw new NotImplementedException();
        }
        #endregion

        #endregion
    }
}
