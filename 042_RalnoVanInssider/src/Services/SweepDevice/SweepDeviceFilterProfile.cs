/*
 * Accepts a sweep device only when its identifier equals one of eight fixed identifiers. It is
 * exported through MEF both as an IDeviceFilter and as its own type. Each check is logged at debug
 * level.
 */
namespace RalnoVan.Inssider.Services.SweepDevice
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;

    using RalnoVan.WiSpy.Configs;
    using RalnoVan.WiSpy.Interfaces;

    [Export(typeof(IDeviceFilter))]
    [Export(typeof(SweepDeviceFilterProfile))]
    public class SweepDeviceFilterProfile : IDeviceFilter
    {
        /// <summary>
        /// Filled once in the constructor and not changed afterwards, so the accepted set is the
        /// same for every call.
        /// </summary>
        private readonly List<DeviceIdentifier> _devices;

        public SweepDeviceFilterProfile()
        {
            var devices = new List<DeviceIdentifier>();

            devices.Add(WiSpyMurataDevice.Identifier);
            devices.Add(WiPryMurataDevice.Identifier);
            devices.Add(WiPryMurataV3Device.Identifier);
            devices.Add(MurataMcDevice.Identifier);
            devices.Add(WiPrySamsungDevice.Identifier);
            devices.Add(WiPryQualcommDevice.Identifier);
            devices.Add(WiPryQualcommV3Device.Identifier);
            devices.Add(WiPryBroadcomDevice.Identifier);

            _devices = devices;
        }

        public bool CanAccept(DeviceIdentifier deviceIdentifier)
        {
            // Compares with Equals against each entry in turn. Any identifier that matches none of
            // the eight entries is rejected.
            bool accepted = _devices.Any(d => d.Equals(deviceIdentifier));

            Log.Debug("InSSIDer Device Filter Showing InSSIDer Devices? {showInssiderDevices}", accepted, deviceIdentifier);

            return accepted;
        }
    }
}
