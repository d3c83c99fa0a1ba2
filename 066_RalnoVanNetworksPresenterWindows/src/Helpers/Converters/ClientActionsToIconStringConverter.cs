namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using RalnoVan.WiFi.Core.Enums;

    /// <summary>
    /// convert the supported client actions enum to a string with the necessary icons.
    /// </summary>
    [System.Windows.Data.ValueConversion(typeof(double), typeof(string))]
    public class ClientActionsToIconStringConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// straightforward implementation of converter.
        /// </summary>
        /// <param name="value">Value to convert, must be of type ClientActions.</param>
        /// <param name="targetType">Unimplemented.</param>
        /// <param name="parameter">Unimplemented</param>
        /// <param name="culture">Unimplemented</param>
        /// <returns>The modified state of value, as a string.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var retVal = string.Empty;

            if (value == null)
            {
                return retVal;
            }

            if (value == DependencyProperty.UnsetValue)
            {
                return retVal;
            }

            var whichActions = (ClientActions)value;

            if ((whichActions & ClientActions.Ping) == ClientActions.Ping)
            {
                retVal += "\U0001F5A7";
            }

            if ((whichActions & ClientActions.Speed) == ClientActions.Speed)
            {
                retVal += "\U0001f680";
            }

            if ((whichActions & ClientActions.Locate) == ClientActions.Locate)
            {
                retVal += "\U0001F4F1";
            }

            if ((whichActions & ClientActions.Test) == ClientActions.Test)
            {
                retVal += "\U0001F4F1";
            }

            return retVal;
        }

        /// <summary>
        /// We don't support converting back (because we can't).
        /// </summary>
        /// <param name="value">Unimplemented.</param>
        /// <param name="targetType">Unimplemented</param>
        /// <param name="parameter">Unimplemented</param>
        /// <param name="culture">Unimplemented</param>
        /// <returns>Exception, always.</returns>
        /// <exception cref="NotSupportedException">Always.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
