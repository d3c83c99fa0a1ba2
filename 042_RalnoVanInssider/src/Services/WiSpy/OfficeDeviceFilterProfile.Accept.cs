using System.Linq;
using RalnoVan.WiSpy.Configs;

namespace RalnoVan.Inssider.Services.WiSpy
{
    public partial class OfficeDeviceFilterProfile
    {
        /// <summary>
        /// Office takes every analyzer but the ones on its ignore list: an ignored one is a device of the same vendor and
        /// product whose serial number is the listed one.
        /// </summary>
        public bool CanAccept(DeviceIdentifier deviceIdentifier)
        {
            return !_devicesToIgnore.Any(ignored => ignored.VidPidEquals(deviceIdentifier) && ignored.ItsSerialNumber == deviceIdentifier.ItsSerialNumber);
        }
    }
}
