namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    using System.Globalization;

    public partial class WidthToUniformGridRowsConverter
    {
        /// <summary>
        /// As WidthToOrientationConverter: from the width in the parameter on, one row; below it
        /// one column (0 rows: the grid counts them from its children).
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value, culture) >= System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture) ? 1 : 0;
        }
    }
}
