using System;
using System.Globalization;
using RalnoVan.Monolith.Windows.Enums;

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
            if (!(value is TonicAppState))
                return null;

            switch ((TonicAppState)value)
            {
                case TonicAppState.HasData:
                    return _hasData;
                case TonicAppState.NoAdapters:
                    return _noAdaptors;
                default:
                    return _scanning;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
