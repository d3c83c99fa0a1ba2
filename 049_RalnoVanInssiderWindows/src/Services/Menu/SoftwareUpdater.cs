/*
 * MEF-exported part that holds an update location string, application info and the event
 * aggregator.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.Inssider.Windows.Services.Menu
{
    [Export]
    public class SoftwareUpdater
    {
        private string _updateUrlOrPath;
        private readonly IAppInfoBase _appInfoBase;
        private readonly IEventAggregator _eventAggregator;
    }
}
