/*
 * Decides whether a newly connected sweep device should replace the active one, and carries out
 * the replacement through actions the caller supplies. Configure first queries the
 * configurable-devices selector with the new device reserved. When other devices are connected,
 * IsSwapRequired then compares the selector's first pick with and without the new device. A swap
 * prepares the device's ping-pong config before the swap events and the caller's actions run.
 */
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Events;
using RalnoVan.Diagnostics;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiSpy.Interfaces;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.WiSpy.Configs;
using System;
using System.Collections.Generic;

namespace RalnoVan.Inssider.Services
{
    [Export(typeof(ISweepDeviceConfigStrategy))]
    public class SweepDeviceConfigStrategy : ISweepDeviceConfigStrategy
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IConfigurableDevicesSelector<ISweepDevice> _configurableDevicesSelector;

        [ImportingConstructor]
        public SweepDeviceConfigStrategy(IEventAggregator eventAggregator,
            IConfigurableDevicesSelector<ISweepDevice> configurableDevicesSelector)
        {
            _eventAggregator = eventAggregator;
            _configurableDevicesSelector = configurableDevicesSelector;
        }

        public void Configure(ISweepDevice device, ReadOnlyCollection<ISweepDevice> connectedSweepDevices,
            Action<ISweepDevice> activateDeviceAction, Action deactivateDeviceAction)
        {
            var reservedDevices = new List<ISweepDevice>();
            reservedDevices.Add(device);
            var hasConfigurableDevice = _configurableDevicesSelector
                .WithMultipleDevicesReserved(reservedDevices).Any();
            // If the selector returns nothing with only this device reserved, the call ends
            // without any swap or event.
            if (!hasConfigurableDevice)
            {
                Log.Info("No configurable sweep device is available.");
                return;
            }

            // With no devices connected yet, the swap check is skipped and the device is always
            // activated.
            if (connectedSweepDevices.Count > 0 && !IsSwapRequired(device, connectedSweepDevices))
            {
                Log.Info("The device does not need to be swapped.");
                return;
            }

            Log.Debug("{0} have been connected.", connectedSweepDevices.Count);
            TrySettingUpPingPongConfig(device);
            // The will-swap event goes out before the old device is deactivated, and the did-swap
            // event only after the new one is active, so subscribers can bracket the change.
            _eventAggregator.GetEvent<ActiveDeviceWillSwapEvent>().Publish(device);
            deactivateDeviceAction();
            activateDeviceAction(device);
            _eventAggregator.GetEvent<ActiveDeviceDidSwapEvent>().Publish(device);
        }

        private bool IsSwapRequired(ISweepDevice device, ReadOnlyCollection<ISweepDevice> connectedSweepDevices)
        {
            var devices = new List<ISweepDevice>();
            devices.Add(device);
            devices.AddRange(connectedSweepDevices);

            var infoOfConnectedDevice = _configurableDevicesSelector.WithMultipleDevicesReserved(connectedSweepDevices).FirstOrDefault();
            var infoOfDevice = _configurableDevicesSelector.WithMultipleDevicesReserved(devices).FirstOrDefault();

            // If either query yields nothing, no swap is made. Otherwise a swap is needed only
            // when adding the new device changes the identifier of the selector's first result.
            if (infoOfConnectedDevice == null || infoOfDevice == null) return false;
            var deviceIdentifier = infoOfDevice.DeviceIdentifier();
            return !deviceIdentifier.Equals(infoOfConnectedDevice.DeviceIdentifier());
        }

        public void TrySettingUpPingPongConfig(ISweepDevice device)
        {
            var deviceIdentifier = device.DeviceIdentifier();
            // A device that already has a ping-pong config keeps it, and no favorites request is
            // sent.
            if (device.ItsPingPongConfig != null) return;

            IDeviceConfig config;
            // Swept24GHzMonitor devices request a null config. Product IDs other than 14 and 25
            // take the resolver's default for the device, while 14 or 25 take the first app config
            // from the tablet.
            if (device.MonitorInfo.MonitorType == MonitorType.Swept24GHzMonitor)
            {
                config = null;
            }
            else if ((int)device.DeviceIdentifier().ProductId != 14 &&
                     (int)device.DeviceIdentifier().ProductId != 25)
            {
                config = _configurableDevicesSelector.ConfigResolver.GetDefaultConfigForDevice(device.DeviceIdentifier());
            }
            else
            {
                config = _configurableDevicesSelector.ConfigResolver.FirstOrDefaultAppConfigFromTablet(device.DeviceIdentifier());
            }

            device.RequestFavoritesConfig(config);
        }
    }
}
