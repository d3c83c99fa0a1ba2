using System;
using System.Globalization;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    public partial class WifiUtilizationToColorConverter
    {
        /// <summary>
        /// The step of a Wi-Fi utilisation fraction (bands of 0.20): up to 0.20 low, up to 0.40 medium, up to 0.60 high, above that very high (see <see cref="StepColor"/>).
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return StepColor.Convert(value, targetType, culture, new[] { 0.20, 0.40, 0.60 },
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
