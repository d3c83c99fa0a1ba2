namespace RalnoVan.View {
    using System.Drawing;

    /// <summary>
    ///   Keys the views read that the generated class lacks. Their .resx is not in this code base:
    ///   an image is a blank placeholder, a string returns an opaque key of its own (its name).
    /// </summary>
    internal sealed partial class Resources {

        private static Bitmap Blank() {
            return new Bitmap(1, 1);
        }

        internal static Bitmap ExclamIcon => Blank();

        internal static Bitmap LongGripOff => Blank();

        internal static Bitmap longGripOn => Blank();

        internal static Bitmap Overflow_Button => Blank();

        /// <summary>The time-span buttons' images (082 WaterfallPlaybackUserControl), as 004 holds them.</summary>
        internal static Image Plus16On => RalnoVan.Settings.Resources.Plus16On;

        internal static Image Minus16On => RalnoVan.Settings.Resources.Minus16On;

        /// <summary>The Wi-Fi toolstrip's start and stop images, as 004 holds them.</summary>
        internal static Image WifiPlay => RalnoVan.Settings.Resources.WifiPlay;

        internal static Image WifiStop => RalnoVan.Settings.Resources.WifiStop;

        internal static Bitmap SortAscending => Blank();

        internal static Bitmap SortDescending => Blank();

        internal static Bitmap warning => Blank();

        internal static string NotesTooltipBack => nameof(NotesTooltipBack);

        internal static string NotesTooltipDelete => nameof(NotesTooltipDelete);

        internal static string NotesTooltipEdit => nameof(NotesTooltipEdit);

        internal static string NotesTooltipJumpTo => nameof(NotesTooltipJumpTo);

        internal static string NotesTooltipNext => nameof(NotesTooltipNext);

        internal static string NotesTooltipSend => nameof(NotesTooltipSend);

        internal static string SessionManager_delete_confirm => nameof(SessionManager_delete_confirm);

        internal static string Pressed => nameof(Pressed);

        internal static string NotPressed => nameof(NotPressed);

        internal static string RecentCurrentTraceColors => nameof(RecentCurrentTraceColors);

        internal static string RecentAverageTraceColors => nameof(RecentAverageTraceColors);

        internal static string RecentMaxTraceColors => nameof(RecentMaxTraceColors);

        internal static string WaterfallDisplayName => nameof(WaterfallDisplayName);
    }
}
