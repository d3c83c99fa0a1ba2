/*
 * Turns an integer from a WPF binding into a Visibility: it hides the element when the value
 * equals the Corrupted or Unknown member of IndicatorChannelRelativePosition and shows it for
 * every other number.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Data;

using RalnoVan.InSSIDer.AdapterProviders.Ndis;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    [SuppressMessage("Microsoft.Usage", "CA2241:ProvideCorrectArgumentsToFormattingMethods"), ValueConversion(typeof(int), typeof(Visibility))]
    public class IntToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity"), SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object returnValue;
            // The value must be a boxed int. A null or any other boxed type makes this unboxing
            // cast throw rather than return a Visibility.
            if ((int)value == (int)IndicatorChannelRelativePosition.Corrupted)
            {
                returnValue = Visibility.Hidden;
            }
            else if ((int)value != (int)IndicatorChannelRelativePosition.Unknown)
            {
                returnValue = Visibility.Visible;
            }
            else
            {
                // Reached only for Unknown. Hidden, unlike Collapsed, keeps the element's layout
                // space.
                returnValue = Visibility.Hidden;
            }
            return returnValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings can use this converter, since pushing a value back throws.
            throw new NotSupportedException();
        }

        #endregion
    }
}
