using System.Windows.Input;

namespace RalnoVan.NetworksPresenter.Office.Windows.ViewModels {
    using System.ComponentModel.Composition;
    using RalnoVan.Infrastructure.Events;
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
        /// gets the clear data command
        /// </summary>
        public ICommand ItsClearDataCommand { get; private set; }
    }
}
