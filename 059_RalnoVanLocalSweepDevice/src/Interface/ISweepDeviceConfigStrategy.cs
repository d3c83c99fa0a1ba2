/*
 * Contract for configuring one sweep device, given an activation callback and a disconnect-all
 * callback.
 */
using RalnoVan.WiSpy.Interfaces;
using System;

namespace RalnoVan.Local.SweepDevice.Interface
{
    public interface ISweepDeviceConfigStrategy
    {
        void Configure(ISweepDevice device, Action<ISweepDevice> activateDeviceAction, Action disconnectAndDeactivateAllDevices);
    }
}
