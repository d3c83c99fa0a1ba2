using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.inSSIDer.Common.Extensions;

namespace RalnoVan.inSSIDer.Common.Network
{
    /// <summary>
    /// The scanning side of the program. InheritedExport makes the implementing class the
    /// composition export for this contract.
    /// </summary>
    [InheritedExport(typeof(INetworkController))]
    public interface INetworkController : IDisposable
    {
        event EventHandler<AccessPointsAvailableEventArgs> AccessPointsAvailableEvent;
        event EventHandler<DeviceCountAlteredEventArgs> NetworkDeviceAddedEvent;
        event EventHandler<DeviceCountAlteredEventArgs> NetworkDeviceRemovedEvent;
        event EventHandler<SingleMessageEventArgs<ScanningState>> NetworkScanStateChangedEvent;
        event EventHandler<DeviceCountAlteredEventArgs> RunningNetworkDeviceRemovedEvent;

        ScanningState CurrentNetworkScanState { get; }
        WirelessNetworkDevice MyActiveWirelessDevice { get; }
        List<WirelessNetworkDevice> MyWirelessDevices { get; }

        void Init(IEnumerable<Lazy<INetworkDataConsumerExtension, IInssiderExtensionMetadata>> networkExtensions);
        void InitializeScan();
        void Shutdown();
        void ToggleAccessPointsVisibility(bool visible);
        void ToggleScanState(WirelessNetworkDevice device, ScanningState state);
    }
}
