namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    using System.Globalization;
    using System.Windows.Controls;

    public partial class WidthToOrientationConverter
    {
        /// <summary>
        /// Horizontal once the width reaches the parameter (the width the tray needs in one row),
        /// Vertical below it.
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value, culture) >= System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture)
                ? Orientation.Horizontal : Orientation.Vertical;
        }
    }
}
