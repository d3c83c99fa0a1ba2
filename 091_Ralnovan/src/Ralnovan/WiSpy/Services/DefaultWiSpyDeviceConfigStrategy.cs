/*
 * Decides whether one sweep device should be activated. The device is wrapped in a one-item list
 * and passed to the injected selector. If the selector keeps it, the activation callback runs and
 * the device path is logged; otherwise a not-found message is logged.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using RalnoVan.Infrastructure.Services;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.WiSpy.Services
{
    public class DefaultWiSpyDeviceConfigStrategy : IWiSpyDeviceConfigStrategy
    {
        private readonly IConfigurableDevicesSelector<ISweepDevice> _configurableDevicesSelector;

        public DefaultWiSpyDeviceConfigStrategy(IConfigurableDevicesSelector<ISweepDevice> configurableDevicesSelector)
        {
            _configurableDevicesSelector = configurableDevicesSelector;
        }

        public void Configure(ISweepDevice device,
            ReadOnlyCollection<ISweepDevice> connectedWiSpyDevices,
            System.Action<ISweepDevice> activateDeviceAction,
            System.Action deactivateDeviceAction)
        {
            // Any surviving entry can only be the device passed in, since the list holds nothing
            // else.
            if (_configurableDevicesSelector.FilterConfigurableDevices(new List<ISweepDevice> { device }).Any())
            {
                activateDeviceAction(device);
                TraceLogger.TraceLogThis("{0}", device.ItsDeviceIdentifier.ItsPath);
            }
            else
            {
                TraceLogger.TraceLogThis("Device not found!");
            }
        }
    }
}
