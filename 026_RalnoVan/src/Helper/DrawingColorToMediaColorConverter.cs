/*
 * A one-way WPF binding converter that turns a view-model Color into a media color through the
 * ToColor extension. ConvertBack throws, so it only suits bindings that never write back to the
 * source.
 */
using System;
using System.Windows.Data;
using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.Infrastructure.Drawing;

namespace RalnoVan.Helper
{
    /// <summary>
    /// in view xmal:
    /// Use to convert a color from a View Model to a format readable by a View. Must be applied as a converter in a xaml document
    /// This converter reads a RalnoVan Drawing Color and ouputs a media color.
    /// </summary>
    sealed class DrawingColorToMediaColorConverter : IValueConverter
    {
        /// <summary>
        /// Converts color from a Drawing type to Media type.
        /// </summary>
        /// <param name="value">Color in Drawing type.</param>
        /// <param name="targetType">Desired color type, not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>Color in Media type.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not the Color type brought in by the imported namespaces makes
            // this cast throw, and the binding then fails for that value.
            return ((Color)value).ToColor();
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A TwoWay binding or OneWayToSource binding would hit this exception whenever the
            // target changes.
            throw new NotImplementedException();
        }
    }

}
