/*
 * Derives from TwoGhzViewModel without adding behavior, forwarding every dependency to the base
 * class.
 */
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Drawing;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.NetworksPresenter.Windows.Helpers;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.NetworksPresenter.Office.Windows.ViewModels
{
    /// <summary>
    /// With no contract type given, MEF exports this under its own concrete type, so importers must
    /// request OfficeTwoGhzViewModel rather than the base type.
    /// </summary>
    [Export]
    public class OfficeTwoGhzViewModel : TwoGhzViewModel
    {
        /// <summary>
        /// MEF supplies all five parameters from the container when it composes this class.
        /// </summary>
        [ImportingConstructor]
        public OfficeTwoGhzViewModel(IEventAggregator eventAggregator, INetworkDataProvider networkDataProvider, IGroupColorProvider colorProvider,
            AxesBrushProvider axesBrushProvider, NetworkDrawingSizeInitializer networkDrawingSizeInitializer)
            : base(eventAggregator, networkDataProvider, colorProvider, axesBrushProvider, networkDrawingSizeInitializer)
        {
        }
    }
}
