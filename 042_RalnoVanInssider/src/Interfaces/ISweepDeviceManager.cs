namespace RalnoVan.Inssider.Interfaces
{
    using RalnoVan.WiSpy.Configs;

    /// <summary>
    /// Access to the active device and methods to configure discoverability
    /// </summary>
    public interface ISweepDeviceManager
    {
        /// <summary>
        /// Indicates whether there is an active device
        /// </summary>
        bool HasActiveDevice();

        /// <summary>
        /// The Identifier of the <see cref="ISweepDevice"/>, null when
        /// no device is active.
        /// </summary>
        DeviceIdentifier ActiveDevice();
    }
}
