/*
 * A WPF converter that shows a tooltip only when its element is drawn narrower than its content
 * needs, as with truncated text. Anything that is not a FrameworkElement gives Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace RalnoVan.Helper
{
    public class ToolTipVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var element = value as FrameworkElement;
            if (element == null) return Visibility.Collapsed;

            // Measuring with unlimited space makes DesiredSize the content's natural width, which
            // is then compared with the width actually laid out.
            element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return element.ActualWidth < element.DesiredSize.Width ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
