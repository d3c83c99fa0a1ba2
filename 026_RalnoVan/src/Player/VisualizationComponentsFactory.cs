using RalnoVan.Controller;
using RalnoVan.Interface;
using RalnoVan.View;

namespace RalnoVan.Player
{
    /// <summary>
    /// Hands the main form the visualization parts the components store has already resolved, so
    /// the form shows the same instances the controllers draw into.
    /// </summary>
    public static class VisualizationComponentsFactory
    {
        public static PlaybackUserControl CreatePlaybackUserControl(IVisualizationComponentsStore store)
        {
            return store.ItsPlaybackControlsView;
        }

        public static DensityView CreateDensity(IVisualizationComponentsStore store)
        {
            return store.ItsActiveDensityView;
        }

        public static ActiveDensityController CreateDensityController(IVisualizationComponentsStore store)
        {
            return store.ItsActiveDensityController;
        }

        /// <summary>The primary (active) slot's waterfall.</summary>
        public static WaterfallPlaybackView CreateWaterfall(IVisualizationComponentsStore store)
        {
            return store.ItsActiveWaterfallPlaybackView;
        }

        /// <summary>The secondary (inactive) slot's waterfall.</summary>
        public static WaterfallPlaybackView CreateWaterfallPlayback(IVisualizationComponentsStore store)
        {
            return store.ItsInactiveWaterfallPlaybackView;
        }
    }
}
