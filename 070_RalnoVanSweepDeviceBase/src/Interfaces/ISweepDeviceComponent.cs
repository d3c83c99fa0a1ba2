namespace RalnoVan.SweepDeviceBase.Interfaces
{
    /// <summary>
    /// interface for the sweep device's sub-components (e.g. DeviceManifest, FrequencyRangeManager)
    /// so that they can be turned on and off as part of TurnOn and TurnOff functions.
    /// Since this interface is used by (possibly multiple) non-derivative classes, my instinct was that this had to be an
    /// interface (because you can't multiple-inherit).
    /// </summary>
    public interface ISweepDeviceComponent
    {
        /// <summary>
        /// Called when the owning sweep device is turned on, so a component should make itself
        /// ready here.
        /// </summary>
        void TurnOn();
        /// <summary>
        /// Counterpart of TurnOn, run when the device is turned off.
        /// </summary>
        void TurnOff();
    }
}
