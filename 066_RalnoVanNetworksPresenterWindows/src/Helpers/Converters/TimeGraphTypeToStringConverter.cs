/*
 * Declares the time graph type to string converter as one-way: converting a string back to a graph
 * type throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using RalnoVan.Inssider.Windows.Enums;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    [ValueConversion(typeof(TimeGraphsType), typeof(string))]
    public partial class TimeGraphTypeToStringConverter : IValueConverter
    {
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
