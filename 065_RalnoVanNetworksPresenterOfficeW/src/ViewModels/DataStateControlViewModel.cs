using System;
using System.Windows.Input;

namespace RalnoVan.NetworksPresenter.Office.Windows.ViewModels {
    using System.ComponentModel.Composition;
    using RalnoVan.Infrastructure.Events;
    using RalnoVan.Infrastructure;
    using RalnoVan.Inssider.Resources;
    using RalnoVan.WiFi.Core.Events;
    using RalnoVan.WiFi.Interfaces;
    using WiSpy.Services;

    /// <summary>
    /// view model of data state control for office windows
    /// </summary>
    [Export]
    public class DataStateControlViewModel
    {
        /// <summary> event aggregator </summary>
        private readonly IEventAggregator _itsEventAggregator;

        /// <summary> access point store for clear data command </summary>
        private readonly IAccessPointStore _itsAccessPointStore;

        /// <summary> 2.4GHz density processor for clear data command </summary>
        private readonly DensityDataProcessor _its2_4GhzDensityDataProcessor;

        /// <summary> 5GHz density processor for clear data command </summary>
        private readonly DensityDataProcessor _its5GhzDensityDataProcessor;

        /// <summary> clear data command </summary>
        private ICommand _itsClearDataCommand;

        /// <summary>
        /// The store is the one the program composes; the two density processors are those it composes, where it does.
        /// </summary>
        [ImportingConstructor]
        public DataStateControlViewModel(IEventAggregator eventAggregator,
            IAccessPointStore accessPointStore,
            [Import(InssiderMagicStrings.SettingsKey.TWO_GHZ_DENSITY_PROCESSOR, AllowDefault = true)] DensityDataProcessor twoGhzDensityDataProcessor,
            [Import(InssiderMagicStrings.SettingsKey.FIVE_GHZ_DENSITY_PROCESSOR, AllowDefault = true)] DensityDataProcessor fiveGhzDensityDataProcessor)
        {
            _itsEventAggregator = eventAggregator;
            _itsAccessPointStore = accessPointStore;
            _its2_4GhzDensityDataProcessor = twoGhzDensityDataProcessor;
            _its5GhzDensityDataProcessor = fiveGhzDensityDataProcessor;
            _itsClearDataCommand = new DelegateCommand(ClearData);
            ItsClearDataCommand = _itsClearDataCommand;
        }

        /// <summary>
        /// gets the clear data command
        /// </summary>
        public ICommand ItsClearDataCommand { get; private set; }

        /// <summary>
        /// Empties the access point store and the density processors, then asks every other holder of collected data
        /// to clear it (as File > Clear Data does).
        /// </summary>
        private void ClearData()
        {
            _itsAccessPointStore.Reset();
            _its2_4GhzDensityDataProcessor?.Reset();
            _its5GhzDensityDataProcessor?.Reset();
            _itsEventAggregator.GetEvent<ClearAllDataRequestEvent>().Publish(EventArgs.Empty);
        }
    }
}
