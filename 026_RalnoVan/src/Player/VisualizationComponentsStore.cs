using RalnoVan.Controller;
using RalnoVan.Interface;
using RalnoVan.View;
using RalnoVan.Diagnostics.IoC;
using Ninject;

namespace RalnoVan.Player
{
    /// <summary>
    /// This class retrieves an injected instance of every visualization component and stores it in a public
    /// value. This class is used instead of a view resource dictionary to ensure that all of the data
    /// visualization components have time to intialize on startup tasks before they are queried for their
    /// ItsContent value.  
    /// 
    /// If a data visualization is not added to this class it will not be available in the 
    /// RalnoVan.View.ViewResourceDictionary.
    /// </summary>
    public partial class VisualizationComponentsStore : IInitializable, IVisualizationComponentsStore
    {
        public ActiveDensityController ItsActiveDensityController { get; private set; }
        public DensityView ItsActiveDensityView { get; private set; }
        public ActiveWaterfallPlaybackController ItsActiveWaterfallPlaybackController { get; set; }
        public WaterfallPlaybackView ItsActiveWaterfallPlaybackView { get; set;}
        public DeviceFinderDensityViewController ItsDeviceFinderDensityViewController { get; private set; }
        public DensityView ItsDeviceFinderDensityView { get; private set; }
        public InactiveDensityController ItsInactiveDensityController { get; private set; }
        public DensityView ItsInactiveDensityView { get; private set; }
        public InactiveWaterfallPlaybackController ItsInactiveWaterfallPlaybackController { get; set; }
        public WaterfallPlaybackView ItsInactiveWaterfallPlaybackView { get; set; }
        public PlaybackController ItsPlaybackController { get; set; }
        public PlaybackUserControl ItsPlaybackControlsView { get; set; }
        public WaterfallController ItsWaterfallController { get; set; }

        /// <summary>
        /// Views and the playback and waterfall controllers are resolved here; controllers that
        /// look up this store are resolved in Initialize instead, after construction.
        /// </summary>
        public VisualizationComponentsStore()
        {
            ItsPlaybackController = DependencyInjection.Instance.ItsKernel.Get<PlaybackController>();
            // WaterfallPlaybackView and DensityView are bound without singleton scope, so each Get
            // returns a separate instance for each slot.
            ItsActiveWaterfallPlaybackView = DependencyInjection.Instance.ItsKernel.Get<WaterfallPlaybackView>();
            ItsDeviceFinderDensityView = DependencyInjection.Instance.ItsKernel.Get<DensityView>();
            ItsInactiveWaterfallPlaybackView = DependencyInjection.Instance.ItsKernel.Get<WaterfallPlaybackView>();
            ItsInactiveDensityView = DependencyInjection.Instance.ItsKernel.Get<DensityView>();
            ItsActiveDensityView = DependencyInjection.Instance.ItsKernel.Get<DensityView>();
            ItsWaterfallController = DependencyInjection.Instance.ItsKernel.Get<WaterfallController>();
            ItsPlaybackControlsView = DependencyInjection.Instance.ItsKernel.Get<PlaybackUserControl>();
        }

        /// <summary>
        /// For anything that has a dependency on visualization store that can't go into the constructor
        /// they will be initialized here. 
        /// </summary>
        public void Initialize()
        {
            // These controllers are resolved only after the constructor has finished, so anything
            // they need from this store is already filled in.
            var activeWaterfallPlaybackController = DependencyInjection.Instance.ItsKernel.Get<ActiveWaterfallPlaybackController>();
            ItsActiveWaterfallPlaybackController = activeWaterfallPlaybackController;
            var inactiveWaterfallPlaybackController = DependencyInjection.Instance.ItsKernel.Get<InactiveWaterfallPlaybackController>();
            ItsInactiveWaterfallPlaybackController = inactiveWaterfallPlaybackController;
            ItsActiveDensityController = DependencyInjection.Instance.ItsKernel.Get<ActiveDensityController>();
            ItsDeviceFinderDensityViewController = DependencyInjection.Instance.ItsKernel.Get<DeviceFinderDensityViewController>();
            ItsInactiveDensityController = DependencyInjection.Instance.ItsKernel.Get<InactiveDensityController>();
            // Hands the playback controls view to the playback controller; both are singletons, so
            // this links the one shared pair.
            ItsPlaybackController._playbackUserControl = ItsPlaybackControlsView;
        }

        /// <summary>
        /// Releases only the per-slot views and controllers; the singleton playback and waterfall
        /// parts stay alive. Call only after Initialize, because the controllers are null before it
        /// and would throw here.
        /// </summary>
        public void DisposeNonSingletons()
        {
            ItsActiveWaterfallPlaybackView.Dispose();
            ItsInactiveWaterfallPlaybackView.Dispose();
            ItsDeviceFinderDensityView.Dispose();
            ItsDeviceFinderDensityViewController.Dispose();
            ItsInactiveDensityView.Dispose();
            ItsActiveDensityView.Dispose();
            ItsActiveWaterfallPlaybackController.Dispose();
            ItsInactiveWaterfallPlaybackController.Dispose();
            ItsActiveDensityController.Dispose();
            ItsInactiveDensityController.Dispose();
        }
    }
}
