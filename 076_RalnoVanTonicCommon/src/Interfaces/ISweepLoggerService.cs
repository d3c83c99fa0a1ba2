/*
 * Declares a sweep logging service contract, with session setup taking a device configuration and
 * a device identifier.
 */
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.Tonic.Common.Interfaces
{
    public interface ISweepLoggerService
    {
        void InitializeNewSessionForConfig(IDeviceConfig deviceConfig, DeviceIdentifier deviceIdentifier);
        void StartSweepLogger();
        void DestroyLogger();
    }
}
