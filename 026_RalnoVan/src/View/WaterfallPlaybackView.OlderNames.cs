using Ninject;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Markers;

namespace RalnoVan.View {
    /// <summary>
    /// The parameterless form 082's WaterfallPlaybackUserControl makes a view with in the designer: the view over
    /// the application kernel's event aggregator and marker controller.
    /// </summary>
    public partial class WaterfallPlaybackView {
        public WaterfallPlaybackView()
            : this(DependencyInjection.Instance.ItsKernel.Get<IEventAggregator>(), DependencyInjection.Instance.ItsKernel.Get<MarkerController>()) {
        }
    }
}
