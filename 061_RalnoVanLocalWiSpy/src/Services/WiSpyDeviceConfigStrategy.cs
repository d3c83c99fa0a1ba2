/*
 * Registers the class with MEF as the export for IWiSpyDeviceConfigStrategy and holds an event
 * aggregator and a sweep-device selector as read-only dependencies.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiSpy.Interfaces;
using System.ComponentModel.Composition;
using RalnoVan.WiSpy.Constants;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.Infrastructure.Extensions;
using RalnoVan.WiSpy;

namespace RalnoVan.Local.WiSpy.Services
{
    [Export(typeof(IWiSpyDeviceConfigStrategy))]
    public partial class WiSpyDeviceConfigStrategy : IWiSpyDeviceConfigStrategy
    {
        readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// The type argument restricts this selector to ISweepDevice instances.
        /// </summary>
        readonly IConfigurableDevicesSelector<ISweepDevice> _devicesSelector;
    }
}
