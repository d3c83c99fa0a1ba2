/*
 * Declares how callers check for an active sweep device, get its identifier and pass it a timeout
 * flag.
 */
namespace RalnoVan.Local.WiSpy.Interfaces
{
    using RalnoVan.WiSpy.Configs;

    public interface IWiSpySweepDeviceManager
    {
        bool HasActiveDevice();
        DeviceIdentifier ActiveDevice();
        void UpdateWiSpyTimeoutFlag(bool timeoutFlag);
    }
}
