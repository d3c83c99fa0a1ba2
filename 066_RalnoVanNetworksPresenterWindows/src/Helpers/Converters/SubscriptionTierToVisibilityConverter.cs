/*
 * Shows an element only when the bound subscription tier is at least the tier given as the
 * converter parameter.
 */
using RalnoVan.WiFiAnalytics.Models;
using System;
using System.Windows;
using System.Windows.Data;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    [ValueConversion(typeof(SubscriptionTier), typeof(Visibility))]
    public class SubscriptionTierToVisibilityConverter : IValueConverter
    {
        public object Convert(
                    object value,
                    Type targetType,
                    object parameter,
                    System.Globalization.CultureInfo culture)
        {
            // Without a parameter there is no required tier, so the element stays collapsed.
            if (parameter is null)
            {
                return Visibility.Collapsed;
            }

            // A value that is not a SubscriptionTier counts as 0, and a parameter of another type
            // falls back to default(SubscriptionTier). Tiers are compared by underlying integer,
            // so value 2 against parameter 1 is Visible, while 1 against 2 is Collapsed.
            var v = value is SubscriptionTier subscriptionTier ? (int)subscriptionTier : 0;
            var st = parameter is SubscriptionTier ? (SubscriptionTier)parameter : default(SubscriptionTier);

            if (v >= (int)st)
            {
                return Visibility.Visible;
            }
            else
            {
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
