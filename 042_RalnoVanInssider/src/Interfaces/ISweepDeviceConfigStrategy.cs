namespace RalnoVan.Inssider.Interfaces
{
    using System;
    using System.Collections.ObjectModel;

    using RalnoVan.Inssider.Events;
    using RalnoVan.WiFi.Core.Models;
    using RalnoVan.WiSpy;
    using RalnoVan.WiSpy.Interfaces;

    /// <summary>
    /// Provides a strategy for configuring a <see cref="ISweepDevice"/>And/Or
    /// a collection of <see cref="ISweepDevice"/>
    /// </summary>
    public interface ISweepDeviceConfigStrategy
    {
        /// <summary>
        /// Call to configure the device based on the strategy
        /// </summary>
        /// <param name="device">The device to be configured</param>
        /// <param name="connectedSweepDevices"> A collecttion of all currently connected <see cref="ISweepDevice"/></param>
        /// <param name="activateDeviceAction">The action to call when activating the device</param>
        /// <param name="disconnectAndDeactivateAllDevices">Call to close all connections and deactivate all devices</param>
        void Configure(ISweepDevice device, ReadOnlyCollection<ISweepDevice> connectedSweepDevices, Action<ISweepDevice> activateDeviceAction, Action disconnectAndDeactivateAllDevices);
        
        /// <summary>
        /// Call to try setting up the ping pong config.  The class logic will determine
        /// whether the config is setup.
        /// </summary>
        /// <param name="device">The device to configure</param>
        void TrySettingUpPingPongConfig(ISweepDevice device);
    }
}
