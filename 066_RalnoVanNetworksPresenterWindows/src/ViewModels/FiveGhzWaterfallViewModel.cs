/*
 * Provides the 5 GHz waterfall view model, one instance shared by every importer in the container.
 * It passes its imported services to BaseWaterfallViewModel with ChannelBand.FiveGhz. The only
 * thing it adds is a change-notifying flag for showing the y axis, which starts as false.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Drawing;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFiAnalytics.Models;
using System.ComponentModel.Composition;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class FiveGhzWaterfallViewModel : BaseWaterfallViewModel
    {
        #region member fields

        private bool _isYAxisVisible;

        #endregion

        /// <summary>
        /// Bound views get a change notification only when the value actually changes.
        /// </summary>
        public bool ItsYAxisVisibilityFlag
        {
            get { return _isYAxisVisible; }
            set
            {
                if (_isYAxisVisible == value)
                    return;

                _isYAxisVisible = value;
                RaisePropertyChanged(() => ItsYAxisVisibilityFlag);
            }
        }

        [ImportingConstructor]
        public FiveGhzWaterfallViewModel(IEventAggregator eventAggregator, NetworkDrawingSizeInitializer networkDrawingSizeInitializer, ScanningStateModel scanningStateModel,
            ICaptureNavigationWindowService captureNavigationWindowService)
            : base(eventAggregator, networkDrawingSizeInitializer, ChannelBand.FiveGhz, scanningStateModel, captureNavigationWindowService)
        {
            // Starts false, and because that matches the field's default, no notification is
            // raised here.
            ItsYAxisVisibilityFlag = false;
        }
    }
}
