using System.Collections.Generic;
using RalnoVan.WiPry.Configs;
using RalnoVan.WiSpy.Configs;

namespace RalnoVan.Local.SweepDevice.Models
{
    public partial class SweepDeviceFilter
    {
        /// <summary>
        /// The predefined identifiers are this code base's default filter list (the one 061
        /// TonicWiSpyDeviceFilterProfile holds): the WiPry Lucid and Clarity and six Wi-Spy models, whose
        /// numbers are hidden lookups (opaque numbers here).
        /// </summary>
        public SweepDeviceFilter()
        {
            _DeviceIdentifierCache = new List<DeviceIdentifier>
            {
                WiPryDeviceIdentifierStore.Lucid(),
                WiPryDeviceIdentifierStore.Clarity(),
                DeviceIdentifierStore.DBx(),
                DeviceIdentifierStore.DBx2(),
                DeviceIdentifierStore.DBx3(),
                DeviceIdentifierStore.TwoFourX(),
                DeviceIdentifierStore.TwoFourX2(),
                DeviceIdentifierStore.Mini()
            };
        }

        /// <summary>
        /// The device filter's question, answered by <see cref="IsKnownDevice"/>.
        /// </summary>
        public bool CanAccept(DeviceIdentifier deviceIdentifier)
        {
            return IsKnownDevice(deviceIdentifier);
        }
    }
}
