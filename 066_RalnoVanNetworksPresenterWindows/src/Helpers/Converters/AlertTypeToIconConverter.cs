/*
 * Maps an alert category to a pack URI string for its normal PNG icon, using the same URI template
 * as the disabled-icon converter but different image names.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using RalnoVan.Inssider.Enums;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    [ValueConversion(typeof(AlertCategory), typeof(string))]
    public class AlertTypeToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Each case fills the shared URI template with an image name, e.g. LowSignal yields a
            // URI ending in Resources/Images/lowSignal.png.
            switch ((AlertCategory)value)
            {
                case AlertCategory.BadSecurity:
                    return string.Format("pack://application:,,,/RalnoVan.NetworksPresenter.Windows;component/Resources/Images/{0}.png", "badSecurity");
                case AlertCategory.Configuration:
                    return string.Format("pack://application:,,,/RalnoVan.NetworksPresenter.Windows;component/Resources/Images/{0}.png", "configuration");
                case AlertCategory.LowSignal:
                    return string.Format("pack://application:,,,/RalnoVan.NetworksPresenter.Windows;component/Resources/Images/{0}.png", "lowSignal");
            }
            // Unlisted categories produce an empty string instead of a URI.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported, so converting back throws.
            throw new NotSupportedException();
        }
    }
}
