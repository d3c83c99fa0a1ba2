using System;
using System.Globalization;

namespace RalnoVan.Monolith.Windows.Converters
{
    public partial class AppStateToColorBrushConverter
    {
        /// <summary>
        /// Success once data comes, failure with no adapters, processing while the scanners start.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return AppStateChoice.Of(value, ItsSuccessBrush, ItsFailureBrush, ItsProcessingBrush, ItsProcessingBrush);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
