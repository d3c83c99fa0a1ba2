/*
 * Declares a strategy contract for configuring one sweep device among those already connected.
 */
using System;
using System.Collections.ObjectModel;

namespace RalnoVan.WiSpy.Interfaces
{
    public interface IWiSpyDeviceConfigStrategy
    {
        void Configure(ISweepDevice device, ReadOnlyCollection<ISweepDevice> connectedWiSpyDevices, Action<ISweepDevice> activateDeviceAction, Action disconnectAndDeactivateAllDevices);
    }
}
