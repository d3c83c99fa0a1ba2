namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    using System.Globalization;

    public partial class WidthToUniformGridColumnsConverter
    {
        /// <summary>
        /// As WidthToOrientationConverter: from the width in the parameter on, the items stand in
        /// one row (0 columns: the grid counts them from its children); below it in one column.
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value, culture) >= System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture) ? 0 : 1;
        }
    }
}
