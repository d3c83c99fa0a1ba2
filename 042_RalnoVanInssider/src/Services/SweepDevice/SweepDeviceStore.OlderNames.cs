using System.Collections.Concurrent;
using System.Collections.Generic;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.Inssider.Services.SweepDevice
{
    /// <summary>
    /// The older names <see cref="SweepDeviceStore"/> calls the sweep model by, each joined to the built member
    /// that does the same: a monitor starts and stops listening, a device starts and stops sweeping into the
    /// store's collection and its config is its current one, a payload is the device, the selector sorts the
    /// available devices to its pick, and the config strategy configures a device (with the connected ones) or
    /// sets up its ping-pong config again after its config changed.
    /// </summary>
    internal static class SweepDeviceStoreOlderNames
    {
        extension(IDeviceMonitor<ISweepDevice> monitor)
        {
            public void BeginListeningForConnect(IDeviceFilter deviceFilter, Dictionary<string, object> config) => monitor.Start(deviceFilter, config);

            public void StopListeningForConnect() => monitor.Stop();
        }

        extension(ISweepDevice device)
        {
            public DeviceIdentifier DeviceIdentifier => device.ItsDeviceIdentifier;

            public IDeviceConfig Config
            {
                get { return device.ItsDeviceConfig; }
                set { device.ItsDeviceConfig = value; }
            }

            public void StartSweeping(BlockingCollection<SweepDataEventArgs> sweepCollection, bool forceStart) =>
                device.StartScanningAsync(sweepCollection, forceStart);

            public void StopSweeping() => device.StopScanning();
        }

        extension(EventPayload<ISweepDevice> payload)
        {
            public ISweepDevice Payload => payload.ItsPayload;
        }

        extension(IConfigurableDevicesSelector<ISweepDevice> selector)
        {
            public IList<ISweepDevice> GetSortedAvailableDevices(List<ISweepDevice> availableDevices) =>
                selector.FilterConfigurableDevices(availableDevices);
        }

        extension(ISweepDeviceConfigStrategy strategy)
        {
            public void ConfigureSweepDevice(ISweepDevice device) => strategy.TrySettingUpPingPongConfig(device);

            public void ConfigureSweepDevice(ISweepDevice device, List<ISweepDevice> connectedSweepDevices,
                System.Action<ISweepDevice> activateDeviceAction, System.Action deactivateConnectedDevices) =>
                strategy.Configure(device, connectedSweepDevices.AsReadOnly(), activateDeviceAction, deactivateConnectedDevices);
        }
    }
}
