using System.Windows.Forms;
using RalnoVan.Controller;

namespace RalnoVan.Player
{
    /// <summary>
    /// The slots the main form works with: the primary slot is the active session's waterfall (left
    /// panel, beside the playback controls), the secondary slot the inactive session's waterfall.
    /// </summary>
    public partial class VisualizationComponentsStore
    {
        public AbstractWaterfallPlaybackController PrimaryWaterfall
        {
            get { return ItsActiveWaterfallPlaybackController; }
        }

        public AbstractWaterfallPlaybackController SecondaryWaterfall
        {
            get { return ItsInactiveWaterfallPlaybackController; }
        }

        public IVisualizationComponent PrimaryComponent
        {
            get { return new VisualizationComponent(ItsActiveWaterfallPlaybackView); }
        }

        public IVisualizationComponent SecondaryComponent
        {
            get { return new VisualizationComponent(ItsInactiveWaterfallPlaybackView); }
        }

        /// <summary>
        /// Releases the per-slot views and controllers when the main form closes; the singletons
        /// stay alive.
        /// </summary>
        public void Reset()
        {
            DisposeNonSingletons();
        }

        private sealed class VisualizationComponent : IVisualizationComponent
        {
            public VisualizationComponent(Control view)
            {
                View = view;
            }

            public Control View { get; private set; }
        }
    }
}
