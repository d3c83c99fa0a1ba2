using System;
using System.Globalization;

namespace RalnoVan.Monolith.Windows.Converters
{
    public partial class AppStateToIconConverter
    {
        /// <summary>
        /// The icon of each state is held as an opaque key of its own (the field's name).
        /// </summary>
        public AppStateToIconConverter()
        {
            _hasData = nameof(_hasData);
            _noAdaptors = nameof(_noAdaptors);
            _scanning = nameof(_scanning);
        }

        /// <summary>
        /// Data shown, no adapters, or (while the scanners start) scanning; anything that is no app state shows nothing.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return AppStateChoice.Of(value, _hasData, _noAdaptors, _scanning, null);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
