using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Inssider.ViewModels
{
    // The Clear Data menu item's command: empties the access point store the tables read from and
    // asks every other holder of collected data to clear it.
    [Export]
    public class ClearDataMenuViewModel : NotificationObject
    {
        private readonly IEventAggregator _itsEventAggregator;

        private readonly IAccessPointStore _itsAccessPointStore;

        [ImportingConstructor]
        public ClearDataMenuViewModel(IEventAggregator eventAggregator, IAccessPointStore accessPointStore)
        {
            _itsEventAggregator = eventAggregator;
            _itsAccessPointStore = accessPointStore;
            ItsClearDataCommand = new DelegateCommand(ClearData);
        }

        public ICommand ItsClearDataCommand { get; private set; }

        private void ClearData()
        {
            _itsAccessPointStore.Reset();
            _itsEventAggregator.GetEvent<ClearAllDataRequestEvent>().Publish(EventArgs.Empty);
        }
    }
}
