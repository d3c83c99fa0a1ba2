/*
 * Supplies the 5 GHz spectrum graph view model by passing its injected services to the spectrum
 * base class with the band fixed to FiveGHz, and adds one bindable Y axis visibility flag that
 * starts false.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Drawing;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using System.ComponentModel.Composition;
using RalnoVan.WiFiAnalytics.Models;
namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    /// <summary>
    /// With the Shared creation policy, MEF gives every importer from the same container one
    /// instance, so they all see the same flag.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class FiveGhzGraphViewModel :BaseSpectrumGraphViewModel
    {
        private bool _itsYAxisVisibilityFlag;
        public bool ItsYAxisVisibilityFlag
        {
            get
            {
                return _itsYAxisVisibilityFlag;
            }
            set
            {
                // The equality check means setting the same value raises no change notification.
                if (_itsYAxisVisibilityFlag != value)
                {
                    _itsYAxisVisibilityFlag = value;
                    RaisePropertyChanged<bool>(() => ItsYAxisVisibilityFlag);
 
                }
            }
        }
        
        [ImportingConstructor]
        public FiveGhzGraphViewModel(IEventAggregator eventAggregator, NetworkDrawingSizeInitializer networkDrawingSizeInitializer, IWiFiCollectionsService wiFiCollections, ScanningStateModel scanningStateModel)
            : base(eventAggregator, networkDrawingSizeInitializer, wiFiCollections, ChannelBand.FiveGHz, scanningStateModel)
        {
            // The field already defaults to false, so this goes through the setter but raises no
            // notification.
            this.ItsYAxisVisibilityFlag = false;
        }
    }
}
