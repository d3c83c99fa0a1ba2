/*
 * A device config strategy, exported through MEF under its interface, that keeps an event
 * aggregator and a selector of configurable sweep devices.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Scanning;

namespace RalnoVan.Local.WiSpy.Services
{
    /// <summary>
    /// MEF exposes this class only under the interface contract.
    /// </summary>
    [Export(typeof(IWiSpyDeviceConfigStrategy))]
    public class InssiderWiSpyDeviceConfigStrategy : IWiSpyDeviceConfigStrategy
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IConfigurableDevicesSelector<ISweepDevice> _configurableDeviceSelector;
    }
}
