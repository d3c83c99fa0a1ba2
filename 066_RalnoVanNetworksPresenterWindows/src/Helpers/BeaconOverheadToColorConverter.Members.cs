using System;
using System.Globalization;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    public partial class BeaconOverheadToColorConverter
    {
        /// <summary>
        /// The step of a beacon overhead fraction: up to 0.10 low, up to 0.20 medium, up to 0.50 high, above that very high (see <see cref="StepColor"/>).
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return StepColor.Convert(value, targetType, culture, new[] { 0.10, 0.20, 0.50 },
                new[] { lowOverheadColor, mediumOverheadColor, highOverheadColor, veryHighOverheadColor });
        }

        /// <summary>
        /// A colour cannot be turned back into the value it came from.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
