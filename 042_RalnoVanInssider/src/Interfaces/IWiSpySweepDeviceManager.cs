using RalnoVan.WiSpy.Configs;
namespace RalnoVan.Inssider.Interfaces
{
    /// <summary>
    /// Interface into Spectrum specific device management.  This is necessary to be
    /// referenced from the App.xaml.cs class for Inssider's shutdown process.
    /// </summary>
    public interface IWiSpySweepDeviceManager
    {
        /// <summary>
        /// Callers should check this before calling ActiveDevice.
        /// </summary>
        bool HasActiveDevice();

        DeviceIdentifier ActiveDevice();
    }
}
