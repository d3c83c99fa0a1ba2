/*
 * Centres an element over a column by computing its left Canvas offset from three double inputs.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    [ValueConversion(typeof(double), typeof(double))]
    public class ColumnWidthToCanvasLeftPositionConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The inputs are column left, column width and element width; for example, 100 + 80/2
            // - 20/2 = 130.
            return (double)(values[0]) + ((double)(values[1]) / 2) - ((double)(values[2]) / 2);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
