namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Converter that determines the font size value based however you see fit.
    /// </summary>
    public partial class IsPrimaryToFontSizeConverter : IValueConverter
    {
        /// <summary>
        /// We don't support converting back (because we can't).
        /// </summary>
        /// <param name="value">The value to convert back.</param>
        /// <param name="targetType">The target type to convert back to.</param>
        /// <param name="parameter">A parameter to convert back to.</param>
        /// <param name="culture">The culture to convert back to.</param>
        /// <returns>Throws an exception and never returns.</returns>
        /// <exception cref="NotSupportedException">Always.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
