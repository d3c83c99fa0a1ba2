using RalnoVan.Monolith.Windows.Enums;

namespace RalnoVan.Monolith.Windows.Converters
{
    /// <summary>
    /// The app-state converters' one rule: data shown, no adapters, or (while the scanners start) scanning.
    /// </summary>
    internal static class AppStateChoice
    {
        public static object Of(object value, object hasData, object noAdapters, object scanning, object noState)
        {
            if (!(value is TonicAppState))
                return noState;

            switch ((TonicAppState)value)
            {
                case TonicAppState.HasData:
                    return hasData;
                case TonicAppState.NoAdapters:
                    return noAdapters;
                default:
                    return scanning;
            }
        }
    }
}
