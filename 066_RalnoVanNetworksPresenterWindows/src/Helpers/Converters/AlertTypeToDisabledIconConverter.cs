/*
 * Maps an alert category to a pack URI string for a greyed-out PNG in the application's image
 * resources, for one-way bindings that show an alert icon in its disabled state.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using RalnoVan.Inssider.Enums;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    [ValueConversion(typeof(AlertCategory), typeof(string))]
    public class AlertTypeToDisabledIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value is unboxed directly, so a null value throws instead of reaching the
            // empty result.
            switch ((AlertCategory)value)
            {
                case AlertCategory.BadSecurity:
                    return string.Format("pack://application:,,,/RalnoVan.NetworksPresenter.Windows;component/Resources/Images/{0}.png", "disabledBadSecurity");
                case AlertCategory.Configuration:
                    return string.Format("pack://application:,,,/RalnoVan.NetworksPresenter.Windows;component/Resources/Images/{0}.png", "disabledConfiguration");
                case AlertCategory.LowSignal:
                    return string.Format("pack://application:,,,/RalnoVan.NetworksPresenter.Windows;component/Resources/Images/{0}.png", "disabledLowSignal");
            }
            // Any category other than the three listed gives an empty string rather than a URI.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
