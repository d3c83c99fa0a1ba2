namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    using System.Globalization;

    public partial class IsPrimaryToFontSizeConverter
    {
        /// <summary>
        /// A primary item is set in 16, anything else in 12: the sizes of the navigation header's
        /// title and of its version line.
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool isPrimary && isPrimary ? 16d : 12d;
        }
    }
}
