using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    /// <summary>
    /// Converter to convert a boolean value into either a
    /// "visible" or "hidden" value (no "collapsed" since this
    /// conversion does not need to remove space from the gui).
    /// </summary>
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class BooleanToHiddenVisibilityConverter : IValueConverter
    {
        #region Methods

        #region Convert

        /// <summary>
        /// Converts a bool into a "visible" or "hidden" value.
        /// </summary>
        /// <param name="value">The bool value to convert.</param>
        /// <param name="targetType">The type in which to convert.</param>
        /// <param name="parameter">Converter parameter to use.</param>
        /// <param name="culture">Culture in which to use when converting.</param>
        /// <returns>A visibility Enum.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null counts as false. Hidden keeps the element's layout space, unlike Collapsed. A
            // non-bool value throws InvalidCastException.
            return (value != null) ? (((bool)(value)) ? Visibility.Visible : Visibility.Hidden) : Visibility.Hidden;
        }
        #endregion
        #region Convert Back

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
            // One-way conversion only; a two-way binding would throw here.
            throw new NotImplementedException();
        }
        #endregion
        #endregion
    }
}
