using RalnoVan.Tonic.Common.Enums;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.Tonic.SweepDevice.Interfaces
{
    /// <summary>
    /// The sweep device the program captures with: whether there is one, whether it scans, and the
    /// radio band it sweeps.
    /// </summary>
    public interface ISweepDeviceManager
    {
        ISweepDevice ItsCurrentSweepDevice { get; }

        bool ItsConfigureCaptureShouldWaitFlag { get; set; }

        bool IsCaptureDevicePresent { get; }

        bool IsActivelyScanning { get; set; }

        SweepDeviceRadioBand CurrentRadioBand { get; set; }

        bool HasActiveDevice();

        void SetDeviceRadioBand(SweepDeviceRadioBand radioBand);

        void ResetSweepData();
    }
}
