/*
 * Combines several bound values into one visibility: visible when every boolean among them is
 * true, otherwise hidden.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Linq;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    public class BooleanToVisibilityMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, 
                              CultureInfo culture)
        {
            // Non-bool entries are skipped, so inputs with no bools at all give Visible; Hidden
            // still reserves the element's layout space.
            return values.OfType<bool>().All(a => a) ? Visibility.Visible : Visibility.Hidden;
        }
    
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, 
                                    CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
