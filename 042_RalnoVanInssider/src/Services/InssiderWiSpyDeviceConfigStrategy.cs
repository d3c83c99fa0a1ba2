/*
 * MEF exports this class as the IWiSpyDeviceConfigStrategy implementation; it holds an event
 * aggregator and a selector of configurable sweep devices, both fixed after construction.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Logging;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.Inssider.Services
{
    [Export(typeof(IWiSpyDeviceConfigStrategy))]
    public partial class InssiderWiSpyDeviceConfigStrategy : IWiSpyDeviceConfigStrategy
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IConfigurableDevicesSelector<ISweepDevice> _devicesSelector;
    }
}
