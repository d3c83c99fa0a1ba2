using RalnoVan.View;

namespace RalnoVan.Controller
{
    /// <summary>
    /// The playback waterfall the oldest playback unit hands the controller (and takes back, null,
    /// when it lets the controller go).
    /// </summary>
    public partial class WaterfallController
    {
        public PlaybackWaterfallView MyPlaybackWaterfallView { get; set; }
    }
}
