/*
 * Picks an icon brush for an ObservationPriority in WPF bindings. It uses three brushes that are
 * assigned from outside through its properties. Warning and Critical share the exclamation brush.
 * Null, the unset marker or any other priority gives a transparent brush.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using RalnoVan.WiFiAnalytics.Enums;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    [ValueConversion(typeof(string), typeof(string))]
    public class ObservationPriorityToIconColorConverter : IValueConverter
    {
        /// <summary>
        /// A brush property that is never set stays null, and Convert then returns null for that
        /// priority instead of the transparent fallback.
        /// </summary>
        public SolidColorBrush ItsKudosIconBrush { get; set; }
        public SolidColorBrush ItsInfoIconBrush { get; set; }
        public SolidColorBrush ItsExclamationIconBrush { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                if (value != DependencyProperty.UnsetValue)
                {
                    // This unboxes with no type check, so a value that is not an
                    // ObservationPriority throws here.
                    ObservationPriority loPriority = (ObservationPriority)value;
                    switch (loPriority)
                    {
                        case ObservationPriority.Kudos:
                            return ItsKudosIconBrush;
                        case ObservationPriority.Info:
                            return ItsInfoIconBrush;
                        case ObservationPriority.Warning:
                        case ObservationPriority.Critical:
                            return ItsExclamationIconBrush;
                    }
                }
            }
            return Brushes.Transparent;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
