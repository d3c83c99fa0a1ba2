using System;
using System.Globalization;
using RalnoVan.Monolith.Windows.Enums;

namespace RalnoVan.Monolith.Windows.Converters
{
    public partial class AppStateToColorBrushConverter
    {
        /// <summary>
        /// Success once data comes, failure with no adapters, processing while the scanners start.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is TonicAppState))
                return ItsProcessingBrush;

            switch ((TonicAppState)value)
            {
                case TonicAppState.HasData:
                    return ItsSuccessBrush;
                case TonicAppState.NoAdapters:
                    return ItsFailureBrush;
                default:
                    return ItsProcessingBrush;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
