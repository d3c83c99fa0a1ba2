using System;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.WiFi.Core.Events;

namespace RalnoVan.Winssider.Services.Menu
{
    public partial class OfficeFileMenuLoaderService
    {
        [ImportingConstructor]
        public OfficeFileMenuLoaderService(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// The File menu's loader position, as inSSIDer's File menu loader has it.
        /// </summary>
        public int ItsTopLevelPreferredPosition => 2;

        /// <summary>
        /// Puts Clear Data under File: it asks every part that holds collected data to clear it.
        /// </summary>
        public void Load()
        {
            var clearDataMenuItem = new MGMenuItem("Clear Data", 14);
            clearDataMenuItem.ItsCommand = new MGCommand(() => _eventAggregator.GetEvent<ClearAllDataRequestEvent>().Publish(EventArgs.Empty));
            _itsMenuService.AddMenuItem(clearDataMenuItem, _itsMenuService.ItsMenuFactory.FileMenuItem);
        }
    }
}
