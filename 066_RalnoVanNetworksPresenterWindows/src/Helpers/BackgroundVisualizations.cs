using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    /// <summary>
    /// The channel highlight colours shared by the channel converters.
    /// </summary>
    public static class BackgroundVisualizations
    {
        /// <summary>
        /// A channel outside the standard 2.4 and 5 GHz plans: gray, as the colour service gives
        /// a BSSID or frame type outside its tables.
        /// </summary>
        public static Color ItsNonStandardChannelColor => Colors.Gray;
    }
}
